/*
 * Trigger zone that freezes the plane on entry unless it is invulnerable, and unfreezes it on
 * exit.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Freeze Zone")]
[RequireComponent(typeof(Collider2D))]
public class ObstacleFreezeZone : ObstacleAttribute
{
	private NewPlaneController player;

	public override void ResetObstacle()
	{
		base.ResetObstacle();
		player = null;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			// The parent's controller is cached until ResetObstacle clears it; exit always
			// unfreezes, even if the freeze on entry was skipped.
			if (!player)
			{
				player = other.transform.parent.GetComponent<NewPlaneController>();
			}
			if (!player.IsInvulnerable)
			{
				SoundManager.PlaySFX("Freeze");
				player.IsFreeze = true;
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			if (!player)
			{
				player = other.transform.parent.GetComponent<NewPlaneController>();
			}
			player.IsFreeze = false;
		}
	}
}
