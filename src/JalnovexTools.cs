// The game's own helpers for delayed actions, child instantiation and random picks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalteBex
{
	public static class JalnovexTools
	{
		public static IEnumerator DelayAction(float time, Action action)
		{
			yield return new WaitForSecondsRealtime(time);
			if (action != null) action();
		}

		public static IEnumerator DelayActionScaleDeltaTime(float time, Action action)
		{
			yield return new WaitForSeconds(time);
			if (action != null) action();
		}

		public static GameObject InstantiateAsChildLocal(GameObject original, Transform parent)
		{
			GameObject obj = UnityEngine.Object.Instantiate(original);
			obj.transform.SetParent(parent, false);
			obj.transform.localPosition = original.transform.localPosition;
			obj.transform.localRotation = original.transform.localRotation;
			obj.transform.localScale = original.transform.localScale;
			return obj;
		}

		public static T InstantiateAsChildLocal<T>(this T original, Transform parent) where T : Component
		{
			return InstantiateAsChildLocal(original, parent, original.transform.localPosition, original.transform.localRotation, original.transform.localScale);
		}

		public static T InstantiateAsChildLocal<T>(this T original, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale) where T : Component
		{
			T obj = UnityEngine.Object.Instantiate(original);
			obj.transform.SetParent(parent, false);
			obj.transform.localPosition = localPosition;
			obj.transform.localRotation = localRotation;
			obj.transform.localScale = localScale;
			return obj;
		}

		public static void DestroyChild(this Transform parent)
		{
			for (int i = parent.childCount - 1; i >= 0; i--)
				UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
		}

		public static T RandomObject<T>(IList<T> list)
		{
			return list[UnityEngine.Random.Range(0, list.Count)];
		}
	}
}

namespace JalnovexKunG
{
	public static class JalnovexTools
	{
		public static IEnumerator DelayAction(float time, Action action)
		{
			return TalteBex.JalnovexTools.DelayAction(time, action);
		}
	}
}
