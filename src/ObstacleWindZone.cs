/*
 * Pushes the player with a constant force while it stays inside the trigger, skipping invulnerable
 * or crashed planes. The plane and its rigidbody are cached on first entry, and OnTriggerStay2D
 * depends on that cache.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Wind Zone")]
[RequireComponent(typeof(Collider2D))]
public class ObstacleWindZone : ObstacleAttribute {
    [SerializeField] private ParticleSystem particle;
    public Vector2 direc;

    private Rigidbody2D rigid2D;
    private NewPlaneController plane;

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            if (!plane) {
                plane = other.transform.parent.GetComponent<NewPlaneController>();
                rigid2D = plane.rigidbody2D;
            }
            if (!plane.IsCrashed) {
                // The sound plays on every entry unless the plane has crashed.
                SoundManager.PlaySFX("WindZone");
            }
        }
    }

	void OnTriggerStay2D(Collider2D other) {
		if (other.CompareTag("Player") && !plane.IsInvulnerable && !plane.IsCrashed) {
			// Example: direc (4, 0) applies a force of (2, 0) on each physics step spent inside.
			rigid2D.AddForce(direc * 0.5f);
		}
	}
}
