/*
 * Runs every registered object's JalnovexLateUpdate from one LateUpdate, in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JalnovexLateUpdate : MonoBehaviour {
	int index;
	readonly List<IJalnovexLateUpdate> list = new List<IJalnovexLateUpdate> ();

	void Awake () {
		Singleton<JalnovexLateUpdate>.Instance = this;
	}

	void LateUpdate () {
		index = 0;

		while (index < list.Count) {
			list [index].JalnovexLateUpdate ();
			index ++;
		}
	}

	/// <summary>
	/// Duplicates are ignored, so each object is called at most once per frame.
	/// </summary>
	public void Add (IJalnovexLateUpdate obj) {
		if (!list.Contains (obj)) {
			list.Add (obj);
		}
	}

	public void Remove (IJalnovexLateUpdate obj) {
		int i = list.IndexOf (obj);
		if (i >= 0) {
			list.RemoveAt (i);
			if (i <= index) {
				index --;
			}
		}
	}
}
