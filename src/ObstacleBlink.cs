/*
 * Switches every object in gameobj on or off each time more than speed seconds have passed.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Blink")]
public class ObstacleBlink : ObstacleAttribute
{
	public float speed = 1f;
	public bool isActiveFirst;
	public GameObject[] gameobj;

	private bool IsVisible;
	private float time;
	private float timeFactor;

	/// <summary>
	/// Restarts the timer; objects are only set active at once when isActiveFirst, otherwise they
	/// keep their state until the first flip makes them visible.
	/// </summary>
	public override void ResetObstacle()
	{
		time = 0f;
		if (isActiveFirst)
		{
			IsVisible = true;
		}
		else
		{
			IsVisible = false;
		}
		if (isActiveFirst)
		{
			foreach(var data in gameobj)
				data.SetActive(IsVisible);
		}
	}

	private void Update()
	{
		time += Time.deltaTime;
		timeFactor = time / speed;
		if ((timeFactor > 1f))
		{
			IsVisible = !IsVisible;
			foreach(var data in gameobj)
				data.SetActive(IsVisible);
			time = 0f;
		}
	}
}
