/*
 * Steers the body toward the Horizontal axis times Speed. Each frame the velocity change is
 * applied at once, capped at MaxVelocityChange.
 */
using UnityEngine;

public class GA_ExampleController : MonoBehaviour
{
	public float Speed = 1f;
	public float MaxVelocityChange = 10.0f;

	void Update ()
	{
		Vector3 targetVelocity = new Vector3 (Input.GetAxis ("Horizontal"), 0f, 0f);
		targetVelocity *= Speed;

		Vector3 velocity = rigidbody.velocity;
		Vector3 velocityChange = (targetVelocity - velocity);
		velocityChange.x = Mathf.Clamp (velocityChange.x, -MaxVelocityChange, MaxVelocityChange);
		// Only x is corrected, so gravity and collisions still govern y and z.
		velocityChange.y = 0;
		velocityChange.z = 0;
		
		rigidbody.AddForce (velocityChange, ForceMode.VelocityChange);
	}
}
