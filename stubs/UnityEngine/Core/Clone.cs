// Stand-in for the engine's Instantiate: a deep copy of a GameObject tree (or an asset) by the engine's serialization rules.
#pragma warning disable SYSLIB0050 // the engine's serialization rules follow [Serializable]/[NonSerialized]
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Clone
	{
		static readonly Assembly stubs = typeof(Object).Assembly;

		internal static Object Copy(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (src == null)
			{
				Object asset = (Object)New(original.GetType());
				map[original] = asset;
				CopyFields(original, asset, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject root;
			EngineHost.buildDepth++;
			try
			{
				root = CopyTree(src, map);
				foreach (var kv in new List<KeyValuePair<object, object>>(map))
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
				root.name = src.name + "(Clone)";
				Transform t = root.transform, s = src.transform;
				if (s._parent != null) { t.localPosition = s.position; t.localRotation = s.rotation; t.localScale = s.lossyScale; }
				if (parent != null) t.SetParent(parent, worldSpace && position == null);
				if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
			}
			finally { EngineHost.buildDepth--; }
			if (EngineHost.started && EngineHost.buildDepth == 0) EngineHost.FlushAwake();
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.activeSelfField = src.activeSelfField;
			Transform t = dst.transform, s = src.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component nc = dst.AddNew(c.GetType());
				map[c] = nc;
			}
			foreach (Transform child in s.children)
				if (!child.gameObject.destroyed) CopyTree(child.gameObject, map).transform.SetParentRaw(t);
			return dst;
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object);
		}

		// The fields the engine would serialize: public or [SerializeField], not static/readonly/[NonSerialized].
		// The stand-ins keep their state in private fields, so theirs are all copied.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
			for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				bool all = t.Assembly == stubs;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsInitOnly && !all) || f.IsNotSerialized) continue;
					if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (CopyValue(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
				}
			}
		}

		static bool Plain(Type t)
		{
			string a = t.Assembly.GetName().Name;
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
				&& !a.StartsWith("System") && a != "mscorlib" && a != "netstandard" && !a.StartsWith("Newtonsoft") && a != "LitJson";
		}

		// False when the engine would not serialize the value (the copy keeps what its constructor made).
		static bool CopyValue(object v, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			if (v == null || v is string) return true;
			Type t = v.GetType();
			if (t.IsValueType) return true;
			if (v is Object o) { if (map.TryGetValue(o, out object m)) copy = m; return true; }
			if (map.TryGetValue(v, out object seen)) { copy = seen; return true; }
			if (v is Array arr)
			{
				Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) a.SetValue(Element(arr.GetValue(i), map), i);
				copy = a;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Element(e, map));
				copy = list;
				return true;
			}
			if (!Plain(t)) return false;
			object n = New(t);
			map[v] = n;
			CopyFields(v, n, map);
			copy = n;
			return true;
		}

		static object Element(object e, Dictionary<object, object> map) { return CopyValue(e, map, out object c) ? c : e; }
	}
}
