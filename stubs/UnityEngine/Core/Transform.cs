// Stand-in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public partial class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		internal Transform() { }

		// ---- hierarchy ----

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			if (p != null && (p == this || p.IsChildOf(this))) { Debug.LogError("Cannot make " + name + " a child of its own child"); return; }
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			EngineHost.ChangeActive(gameObject, () => SetParentRaw(p));
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
		}

		internal void SetParentRaw(Transform p)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t._parent) if (ReferenceEquals(t, p)) return true;
			return false;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void DetachChildren()
		{
			foreach (Transform c in new List<Transform>(children)) c.SetParent(null, true);
		}

		public int GetSiblingIndex() { return _parent != null ? _parent.children.IndexOf(this) : 0; }
		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			List<Transform> list = _parent.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// ---- local values ----

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		// ---- world values ----

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Turn(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Turn(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// The rotation about z that turns axis (right or up) to point along v, as 2D code uses it.
		static Quaternion Turn(Vector3 axis, Vector3 v)
		{
			float a = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg - Mathf.Atan2(axis.y, axis.x) * Mathf.Rad2Deg;
			return Quaternion.Euler(0f, 0f, a);
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) _localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
