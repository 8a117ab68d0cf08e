/*
 * Parses the assigned JSON text asset, an array of objects, into levelDataList during Start,
 * dropping each object's "googlefuid" key. Awake makes the most recently awakened component the
 * shared instance.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSONDecode;

public class ValueReader : MonoBehaviour {

	public static ValueReader instance;
	
	public TextAsset dataFile;
	
	public List<Dictionary<string, object>> levelDataList;
	
	void Awake () {
		instance = this;
	}
	
	void Start () {
		ConvertJsonFile();
	}
	
	void ConvertJsonFile()
	{
		levelDataList = new List<Dictionary<string, object>>();
		var entries = Json.Deserialize(dataFile.text) as List<object>;
		Dictionary<string, object> entry = new Dictionary<string, object>();
		foreach (object o in entries) {
			entry = o as Dictionary<string, object>;
			entry.Remove ("googlefuid");
			levelDataList.Add (entry);
		}
	}
}
