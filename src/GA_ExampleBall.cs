/*
 * Launches the ball downward with a small random sideways drift, then renormalises its speed to
 * Speed every frame.
 */
using UnityEngine;

public class GA_ExampleBall : MonoBehaviour
{
	public float Speed = 1f;

	void Start ()
	{
		rigidbody.velocity = new Vector3 ((Random.value * 0.2f) - 0.1f, -1, 0) * Speed;
	}

	void Update ()
	{
		rigidbody.AddForce (Vector3.down * 0.0001f);
		rigidbody.velocity = rigidbody.velocity.normalized * Speed;
	}
}
