/*
 * While the player stays inside the trigger, pushes it each physics step with force along the
 * direction chosen by direcForce.
 */
using UnityEngine;

public class ObstracleForce : MonoBehaviour
{
	public DirectionForce direcForce;
	public float force = 10f;
	
	private Vector2 direc;

	void Start () 
	{
		switch (direcForce)
		{
			case DirectionForce.Down : direc = -Vector2.up; break;
			case DirectionForce.Up : direc = Vector2.up; break;
			case DirectionForce.Left : direc = -Vector2.right; break;
			case DirectionForce.Right : direc = Vector2.right; break;
		}
	}
	
	void OnTriggerStay2D (Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			// The force is added on every stay callback, so the total push grows with how long the
			// player stays inside.
			other.rigidbody2D.AddForce(direc * force);
		}
	}
	
	public enum DirectionForce
	{
		Up,
		Down,
		Left,
		Right,
	}
}
