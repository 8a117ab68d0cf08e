// Stand-in for UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D and Collision2D: world-space shapes with rotation ignored.
namespace UnityEngine
{
	public partial class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		public Bounds bounds { get { return new Bounds(WorldCenter, (Vector3)(WorldHalfSize * 2f)); } }

		public bool OverlapPoint(Vector2 point)
		{
			Vector2 d = point - (Vector2)WorldCenter, h = WorldHalfSize;
			if (IsCircle) return d.sqrMagnitude <= h.x * h.x;
			return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y;
		}

		internal Vector3 WorldCenter
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.lossyScale, p = t.position;
				return new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
			}
		}

		// Half extents of the world box; for a circle both are its world radius.
		internal virtual Vector2 WorldHalfSize { get { return Vector2.zero; } }
		internal virtual bool IsCircle { get { return false; } }
		// Moment of inertia per unit mass about the shape's centre.
		internal virtual float UnitInertia() { Vector2 h = WorldHalfSize; return (h.x * h.x + h.y * h.y) / 3f; }
	}

	public partial class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 WorldHalfSize
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f; }
		}
	}

	public partial class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 WorldHalfSize
		{
			get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Vector2(r, r); }
		}
		internal override bool IsCircle { get { return true; } }
		internal override float UnitInertia() { float r = WorldHalfSize.x; return r * r * 0.5f; }
	}

	public partial class Collision2D
	{
		public Collider2D collider;
		public Collider2D otherCollider;
		public Rigidbody2D rigidbody;
		public Rigidbody2D otherRigidbody;
		public Vector2 relativeVelocity;
		public bool enabled = true;

		// A collider destroyed mid-contact still names its GameObject in the exit message.
		public GameObject gameObject { get { return (object)rigidbody != null ? rigidbody.gameObject : ((object)collider != null ? collider.gameObject : null); } }
		public Transform transform { get { GameObject g = gameObject; return (object)g != null ? g.transform : null; } }
	}
}
