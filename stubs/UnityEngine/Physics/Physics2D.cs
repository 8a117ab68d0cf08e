// Stand-in for UnityEngine.Physics2D: the fixed-step world (bodies, box/circle contacts, trigger and collision messages) and its queries.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		const float Skin = 0.02f;

		public static Vector2 gravity = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers = true;

		sealed class Contact
		{
			public Collider2D a, b;
			public bool trigger;
		}

		sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
		{
			public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q)
			{
				return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
			}
			public int GetHashCode((Collider2D, Collider2D) p) { return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2); }
		}

		static Dictionary<(Collider2D, Collider2D), Contact> contacts = new Dictionary<(Collider2D, Collider2D), Contact>(new PairComparer());

		static Physics2D() { EngineHost.OnReset += () => { contacts.Clear(); gravity = new Vector2(0f, -9.81f); queriesHitTriggers = true; }; }

		static bool Live(Collider2D c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		static bool Dynamic(Rigidbody2D rb) { return rb != null && rb.IsDynamic; }

		public static bool Simulate(float step)
		{
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
				if (rb.gameObject.activeInHierarchy) rb.Step(step);

			List<Collider2D> all = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (Live(c)) all.Add(c);
			Rigidbody2D[] bodies = new Rigidbody2D[all.Count];
			for (int i = 0; i < all.Count; i++) { Rigidbody2D rb = all[i].attachedRigidbody; bodies[i] = rb != null && rb.simulated ? rb : null; }

			var touching = new Dictionary<(Collider2D, Collider2D), Contact>(new PairComparer());
			for (int i = 0; i < all.Count; i++)
			{
				if (!Dynamic(bodies[i])) continue;
				for (int j = 0; j < all.Count; j++)
				{
					if (i == j || ReferenceEquals(bodies[i], bodies[j]) || (Dynamic(bodies[j]) && j < i)) continue;
					Collider2D a = all[i], b = all[j];
					bool trigger = a.isTrigger || b.isTrigger;
					Vector2 push;
					float depth = Penetration(a, b, out push);
					if (trigger ? depth <= 0f : depth <= -Skin) continue;
					if (!trigger && depth > 0f) PushApart(bodies[i], bodies[j], push * depth);
					touching[(a, b)] = new Contact { a = a, b = b, trigger = trigger };
				}
			}

			var events = new List<(Contact, string)>();
			foreach (var kv in contacts)
			{
				Contact now;
				if (!touching.TryGetValue(kv.Key, out now) || now.trigger != kv.Value.trigger) events.Add((kv.Value, "Exit"));
			}
			foreach (var kv in touching)
			{
				Contact old;
				events.Add((kv.Value, contacts.TryGetValue(kv.Key, out old) && old.trigger == kv.Value.trigger ? "Stay" : "Enter"));
			}
			contacts = touching;

			foreach (var (c, phase) in events)
			{
				if (c.trigger)
				{
					Send(c.a, "OnTrigger" + phase + "2D", c.b);
					Send(c.b, "OnTrigger" + phase + "2D", c.a);
				}
				else
				{
					Send(c.a, "OnCollision" + phase + "2D", MakeCollision(c.a, c.b));
					Send(c.b, "OnCollision" + phase + "2D", MakeCollision(c.b, c.a));
				}
			}
			return true;
		}

		static Collision2D MakeCollision(Collider2D self, Collider2D other)
		{
			Rigidbody2D rs = self != null ? self.attachedRigidbody : null, ro = other != null ? other.attachedRigidbody : null;
			Vector2 vs = rs != null ? rs.velocity : Vector2.zero, vo = ro != null ? ro.velocity : Vector2.zero;
			return new Collision2D { collider = other, otherCollider = self, rigidbody = ro, otherRigidbody = rs, relativeVelocity = vo - vs };
		}

		// Delivers a message to the collider's GameObject and, when the body sits on another GameObject, to that one too.
		static void Send(Collider2D self, string message, object arg)
		{
			if (self == null) return;
			GameObject go = self.gameObject;
			Rigidbody2D rb = go.activeInHierarchy ? self.attachedRigidbody : null;
			Deliver(go, message, arg);
			if (rb != null && rb.gameObject != go) Deliver(rb.gameObject, message, arg);
		}

		static void Deliver(GameObject go, string message, object arg)
		{
			if (go == null || !go.activeInHierarchy) return;
			try { go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver); }
			catch (Exception e) { Debug.LogException(e); }
		}

		// Depth of overlap (negative: gap) and the unit direction that moves a out of b.
		static float Penetration(Collider2D a, Collider2D b, out Vector2 dir)
		{
			Vector2 ca = a.WorldCenter, cb = b.WorldCenter, ha = a.WorldHalfSize, hb = b.WorldHalfSize;
			Vector2 d = ca - cb;
			if (a.IsCircle && b.IsCircle)
			{
				float m = d.magnitude;
				dir = m > 1e-6f ? d / m : Vector2.up;
				return ha.x + hb.x - m;
			}
			if (a.IsCircle || b.IsCircle)
			{
				bool aCircle = a.IsCircle;
				Vector2 cc = aCircle ? ca : cb, bc = aCircle ? cb : ca, bh = aCircle ? hb : ha;
				float r = aCircle ? ha.x : hb.x;
				Vector2 rel = cc - bc;
				Vector2 closest = new Vector2(Mathf.Clamp(rel.x, -bh.x, bh.x), Mathf.Clamp(rel.y, -bh.y, bh.y));
				Vector2 off = rel - closest;
				float dist = off.magnitude, depth;
				Vector2 n;
				if (dist > 1e-6f) { n = off / dist; depth = r - dist; }
				else
				{
					float px = bh.x - Mathf.Abs(rel.x), py = bh.y - Mathf.Abs(rel.y);
					if (px < py) { n = new Vector2(rel.x < 0f ? -1f : 1f, 0f); depth = r + px; }
					else { n = new Vector2(0f, rel.y < 0f ? -1f : 1f); depth = r + py; }
				}
				dir = aCircle ? n : -n;
				return depth;
			}
			float ox = ha.x + hb.x - Mathf.Abs(d.x), oy = ha.y + hb.y - Mathf.Abs(d.y);
			dir = ox < oy ? new Vector2(d.x < 0f ? -1f : 1f, 0f) : new Vector2(0f, d.y < 0f ? -1f : 1f);
			return Mathf.Min(ox, oy);
		}

		// Moves the dynamic body (or both, half each) out along the push and stops its motion into the other.
		static void PushApart(Rigidbody2D a, Rigidbody2D b, Vector2 push)
		{
			bool both = Dynamic(b);
			Vector2 pa = both ? push * 0.5f : push;
			Move(a, pa);
			if (both) Move(b, -pa);
		}

		static void Move(Rigidbody2D rb, Vector2 push)
		{
			Transform t = rb.transform;
			Vector3 p = t.position;
			t.position = new Vector3(p.x + push.x, p.y + push.y, p.z);
			if (push.x != 0f && rb.velocity.x * push.x < 0f) rb.velocity.x = 0f;
			if (push.y != 0f && rb.velocity.y * push.y < 0f) rb.velocity.y = 0f;
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = DefaultRaycastLayers)
		{
			int n = 0;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				if (n >= results.Length) break;
				if (!Live(c) || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers)) continue;
				Vector2 rel = point - (Vector2)c.WorldCenter, h = c.WorldHalfSize;
				Vector2 off = c.IsCircle ? rel : rel - new Vector2(Mathf.Clamp(rel.x, -h.x, h.x), Mathf.Clamp(rel.y, -h.y, h.y));
				float reach = c.IsCircle ? radius + h.x : radius;
				if (off.sqrMagnitude <= reach * reach) results[n++] = c;
			}
			return n;
		}
	}
}
