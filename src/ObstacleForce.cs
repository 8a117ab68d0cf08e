/*
 * Trigger that sets a Player's plane velocity to a fixed vector on entry.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Force")]
[RequireComponent(typeof(Collider2D))]
public class ObstacleForce : ObstacleAttribute
{
	[SerializeField]
	private Vector2 direction;
	[SerializeField]
	private float controlDelay;

	private NewPlaneController plane;

	public override void ResetObstacle()
	{
		base.ResetObstacle();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			// The controller is read from the collider's parent; a positive controlDelay blocks
			// control for that many seconds, otherwise control is granted at once.
			plane = other.transform.parent.GetComponent<NewPlaneController>();
			if (plane != null)
			{
				plane.rigidbody2D.velocity = direction;
				if (controlDelay > 0f)
				{
					plane.BlockControlTime(controlDelay);
				}
				else
				{
					plane.IsOnControl = true;
				}
			}
		}
	}
}
