/*
 * Spins the object about its local z axis at speed full turns per second, and restores the
 * identity rotation on reset.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Rotate")]
public class ObstacleRotator: ObstacleAttribute {

	public float speed = 1;
	private float angle;

	public override void ResetObstacle () {
		transform.localRotation = Quaternion.identity;
		base.ResetObstacle ();
	}

	void Update () {
		// Example: speed 1 at 60 frames per second gives 6 degrees per frame; a negative speed
		// turns the other way.
		angle = Time.deltaTime * speed * 360;
		transform.localRotation *= Quaternion.Euler(Vector3.forward * angle);
	}

}
