/*
 * Serializable stage record edited in the inspector: id, world, goals, point and distance targets,
 * difficulty percentages limited to 0–1 by Range, and successor and mode flags.
 */
using UnityEngine;

[System.Serializable]
public class StageProperty
{
	public int levelID;
	public int usingWorldID;
	public string itemKey;
	public int goalPoint1;
	public int goalPoint2;
	public int goalPoint3;
	public int maxPoint;
	public int distance;
	[Range(0, 1)]
	public float easyPercentage;
	[Range(0, 1)]
	public float normalPercentage;
	[Range(0, 1)]
	public float hardPercentage;
	public int nextLevelID;
	public bool isEndlessMode;
	public bool isEventStage;
	public string stageName;
}
