/*
 * Drives every registered IJalnovexUpdate from one Update call, in the order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JalnovexUpdate : MonoBehaviour {
	int index;
	readonly List<IJalnovexUpdate> list = new List<IJalnovexUpdate> ();

	void Awake () {
		Singleton<JalnovexUpdate>.Instance = this;
	}

	void Update () {
		index = 0;

		while (index < list.Count) {
			list [index].JalnovexUpdate ();
			index ++;
		}
	}

	/// <summary>
	/// Adding an object twice has no effect; each object runs once per frame.
	/// </summary>
	public void Add (IJalnovexUpdate obj) {
		if (!list.Contains (obj)) {
			list.Add (obj);
		}
	}

	public void Remove (IJalnovexUpdate obj) {
		int i = list.IndexOf (obj);
		if (i >= 0) {
			list.RemoveAt (i);
			if (i <= index) {
				index --;
			}
		}
	}
}
