/*
 * Moves the object in a loop through movePoints, lerping from each point to the next over the time
 * stored on the starting point and wrapping from the last back to the first.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Move")]
public class ObstacleMove : ObstacleAttribute
{
	public ObstacleMovePoint[] movePoints = new ObstacleMovePoint[0];

	private int indexFrom;
	private int indexTo;
	private Vector2 positionFrom;
	private Vector2 positionTo;
	private float time;
	private float timeFactor;
	private float timeMax;

	public override void ResetObstacle()
	{
		indexFrom = 0;
		indexTo = 0;
		SetIndex();
		base.ResetObstacle();
	}

	public void Start()
	{
		ResetObstacle();
	}

	/// <summary>
	/// Advances one segment: with 3 points the pairs are 0→1, 1→2, then 2→0. ResetObstacle zeroes
	/// indexTo first, so the cycle restarts at point 0.
	/// </summary>
	private void SetIndex()
	{
		indexFrom = Repeat(indexTo, movePoints.Length);
		indexTo = Repeat(indexFrom + 1, movePoints.Length);
		time = 0f;
		timeMax = movePoints[indexFrom].time;
		positionFrom = movePoints[indexFrom].position;
		positionTo = movePoints[indexTo].position;
	}

	private void Update()
	{
		// The switch happens at the start of the frame after timeFactor passes 1, by which point
		// Lerp has already clamped the position to positionTo.
		if ((timeFactor > 1f))
		{
			SetIndex();
		}
		time += Time.deltaTime;
		timeFactor = time / timeMax;
		transform.localPosition = Vector2.Lerp(positionFrom, positionTo, timeFactor);
	}

	private int Repeat(int t, int length)
	{
		return t % length;
	}
}
