/*
 * Serializable pairs: an object with a flag, and a timed 2D point.
 */
using UnityEngine;

[System.Serializable]
public struct ObstacleTriggerState
{
	public GameObject obj;
	public bool state;
}

[System.Serializable]
public struct ObstacleMovePoint
{
	public Vector2 position;
	public float time;
}
