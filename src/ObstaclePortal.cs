/*
 * Teleports the player between paired portals. When the player enters this trigger and is not
 * invulnerable, its parent object is moved to the destination portal's position plus a one-unit
 * offset chosen by portalDirection, and a sound plays. A coroutine disables the destination's
 * collider for half a second of real time, so the arriving player is not sent straight back.
 * ResetObstacle stops that coroutine and re-enables this portal's collider.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Portal")]
[RequireComponent(typeof(Collider2D))]
public class ObstaclePortal : ObstacleAttribute {

	private const float COOLDOWN_DURATION = 0.5f;
	private const float PORTAL_SIZE = 1.0f;

	public Collider2D portalCollider;
	public ObstacleDirection portalDirection;
	public ObstaclePortal portalDestination;

	private Coroutine portalColldown;
	private float delay;

	public override void ResetObstacle() {
		base.ResetObstacle();
		if (portalColldown != null) {
			StopCoroutine(portalColldown);
		}
		this.portalCollider.enabled = true;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Player")) {
			var plane = other.gameObject.GetComponentInParent<NewPlaneController>();
			if (plane.IsInvulnerable) {
				return;
			}
			if (portalColldown != null) {
				StopCoroutine(portalColldown);
			}
			// Any running cooldown is stopped first, so only one timer at a time controls the
			// destination collider.
			portalColldown = StartCoroutine(PortalCoolDown(COOLDOWN_DURATION));
			// Example: a destination at (10, 2, 0) with direction Right places the plane at (11,
			// 2, 0).
			other.transform.parent.position = portalDestination.transform.position + GetDirection();
			SoundManager.PlaySFX("Portal");
		}
	}

	IEnumerator PortalCoolDown(float duration) {
		if (duration > 0) {
			portalDestination.portalCollider.enabled = false;
			delay = duration;
			while (delay > 0) {
				// Unscaled time keeps the cooldown counting down even when Time.timeScale is zero
				// or changed.
				delay -= Time.unscaledDeltaTime;
				yield return null;
			}
		}
		portalDestination.portalCollider.enabled = true;
		yield break;
	}

	private Vector3 GetDirection() {
		switch (portalDirection) {
			case ObstacleDirection.Top: return new Vector3(0, PORTAL_SIZE, 0);
			case ObstacleDirection.Bottom: return new Vector3(0, -PORTAL_SIZE, 0);
			case ObstacleDirection.Left: return new Vector3(-PORTAL_SIZE, 0, 0);
			case ObstacleDirection.Right: return new Vector3(PORTAL_SIZE, 0, 0);
			// Any other direction adds no offset, so the plane lands on the destination's centre.
			default: return Vector3.zero;
		}
	}

}
