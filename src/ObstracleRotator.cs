/*
 * Spins the object around its local z axis at speed full turns per second.
 */
using UnityEngine;

public class ObstracleRotator : MonoBehaviour 
{
	public float speed = 1f;

	// Update is called once per frame
	void Update () 
	{
		// For example, a speed of 0.5 turns it 180 degrees per second.
		float value = Time.deltaTime * speed * 360;

		transform.localRotation *= Quaternion.Euler(Vector3.forward * value);
	}
}
