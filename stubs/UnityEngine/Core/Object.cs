// Stand-in for UnityEngine.Object: names, null-equality of destroyed objects, Instantiate (deep copy), Destroy, DontDestroyOnLoad, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		string _name;
		internal bool destroyed;
		readonly int instanceId = ++nextId;

		public string name
		{
			get { return this is Component c ? (c.gameObject is GameObject g ? g._name : null) : _name; }
			set { if (this is Component c) c.gameObject._name = value; else _name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// ---- Instantiate ----

		public static Object Instantiate(Object original) { return Clone.Copy(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone.Copy(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone.Copy(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone.Copy(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone.Copy(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		// ---- Destroy ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.QueueDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.LiveObjects(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineHost.LiveObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(EngineHost.LiveObjects(type)).ToArray(); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
