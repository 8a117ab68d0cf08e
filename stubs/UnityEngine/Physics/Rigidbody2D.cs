// Stand-in for UnityEngine.Rigidbody2D and ForceMode2D: a point body integrated in the fixed step, writing its Transform.
namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public partial class Rigidbody2D : Component
	{
		const float MaxTranslation = 2f, MaxRotation = 90f;

		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float gravityScale = 1f;
		public bool isKinematic;
		public bool simulated = true;

		Vector2 force;
		float torque;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation
		{
			get { return transform.rotation.eulerAngles.z; }
			set { Vector3 e = transform.rotation.eulerAngles; transform.rotation = Quaternion.Euler(e.x, e.y, value); }
		}

		// Rotational inertia from the attached circle and box colliders (as the engine derives it from the shapes), scaled to mass.
		public float inertia
		{
			get
			{
				float sum = 0f; int n = 0;
				foreach (Collider2D c in GetComponentsInChildren<Collider2D>())
				{
					if (c.attachedRigidbody != this) continue;
					Vector2 d = (Vector2)c.WorldCenter - position;
					sum += c.UnitInertia() + d.sqrMagnitude; n++;
				}
				return n == 0 || sum <= 0f ? mass : mass * sum / n;
			}
		}

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Force) force += f; else if (mass > 0f) velocity += f / mass;
		}

		public void AddTorque(float t, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Force) torque += t;
			else { float i = inertia; if (i > 0f) angularVelocity += t / i * Mathf.Rad2Deg; }
		}

		public bool IsDynamic { get { return simulated && !isKinematic; } }

		internal void Step(float dt)
		{
			if (!simulated) { force = Vector2.zero; torque = 0f; return; }
			if (!isKinematic)
			{
				float m = mass > 0f ? mass : 1f;
				velocity += (Physics2D.gravity * gravityScale + force / m) * dt;
				velocity *= 1f / (1f + dt * drag);
				if (torque != 0f) { float i = inertia; if (i > 0f) angularVelocity += torque / i * Mathf.Rad2Deg * dt; }
				angularVelocity *= 1f / (1f + dt * angularDrag);
			}
			force = Vector2.zero; torque = 0f;

			Vector2 move = velocity * dt;
			if (move.sqrMagnitude > MaxTranslation * MaxTranslation) { velocity *= MaxTranslation / move.magnitude; move = velocity * dt; }
			float turn = angularVelocity * dt;
			if (Mathf.Abs(turn) > MaxRotation) { angularVelocity *= MaxRotation / Mathf.Abs(turn); turn = angularVelocity * dt; }

			Transform t = transform;
			if (move.x != 0f || move.y != 0f)
			{
				Vector3 p = t.position;
				t.position = new Vector3(p.x + move.x, p.y + move.y, p.z);
			}
			if (turn != 0f)
			{
				Vector3 e = t.rotation.eulerAngles;
				t.rotation = Quaternion.Euler(e.x, e.y, e.z + turn);
			}
		}
	}
}
