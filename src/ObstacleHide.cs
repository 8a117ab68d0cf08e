/*
 * Fades its sprites between the normal and hide colours every speed seconds, disabling each
 * sprite's Collider2D while hidden so it cannot be hit.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Hide")]
public class ObstacleHide : ObstacleAttribute
{
	public float speed = 1f;
	public bool isActiveFirst;
	public SpriteRenderer[] gameobj;

	[SerializeField]
	private Color32 normal = new Color32(255, 255, 255, 255);
	[SerializeField]
	private Color32 hide = new Color32(255, 255, 255, 128);

	private bool IsVisible;
	private float time;
	private float timeFactor;

	/// <summary>
	/// With isActiveFirst, IsVisible is set true and Toggle then flips it, so the sprites start
	/// hidden; the timer is not reset here.
	/// </summary>
	public override void ResetObstacle()
	{
		if (isActiveFirst)
		{
			IsVisible = true;
		}
		else
		{
			IsVisible = false;
		}
		if (isActiveFirst) {
			Toggle();
		}
		base.ResetObstacle();
	}

	private void Update()
	{
		time += Time.deltaTime;
		// Clamp01 holds timeFactor at 1 once time reaches speed, so the flip happens on the first
		// frame with time >= speed.
		timeFactor = Mathf.Clamp01(time / speed);
		if ((timeFactor >= 1f))
		{
			Toggle();
			time = 0f;
		}
	}

	private void Toggle()
	{
		IsVisible = !IsVisible;
		if (IsVisible)
		{
			for (int i = 0; i < gameobj.Length; i++)
			{
				gameobj[i].color = normal;
				gameobj [i].GetComponent<Collider2D> ().enabled = true;
			}
		}
		else
		{
			for (int i = 0; i < gameobj.Length; i++)
			{
				gameobj[i].color = hide;
				gameobj [i].GetComponent<Collider2D> ().enabled = false;
			}
		}
	}
}
