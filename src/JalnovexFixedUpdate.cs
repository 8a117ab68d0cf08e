/*
 * Calls JalnovexFixedUpdate on every registered object from a single FixedUpdate, in registration
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JalnovexFixedUpdate : MonoBehaviour {
	int index;
	readonly List<IJalnovexFixedUpdate> list = new List<IJalnovexFixedUpdate> ();

	void Awake () {
		Singleton<JalnovexFixedUpdate>.Instance = this;
	}

	void FixedUpdate () {
		index = 0;

		// Count is read on each pass, so an object added during the loop still runs in this step.
		while (index < list.Count) {
			list [index].JalnovexFixedUpdate ();
			index ++;
		}
	}

	public void Add (IJalnovexFixedUpdate obj) {
		if (!list.Contains (obj)) {
			list.Add (obj);
		}
	}

	public void Remove (IJalnovexFixedUpdate obj) {
		int i = list.IndexOf (obj);
		if (i >= 0) {
			list.RemoveAt (i);
			if (i <= index) {
				index --;
			}
		}
	}
}
