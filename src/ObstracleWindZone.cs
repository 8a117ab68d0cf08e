/*
 * Plays a wind sound when the player enters, then adds the constant force direc every physics step
 * the player stays inside, unless the player is in respawn invincibility.
 */
using UnityEngine;

public class ObstracleWindZone : MonoBehaviour
{

	public Vector2 direc;
	Rigidbody2D playerRigi;
	PlaneControl player;

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("Player")) {

			SoundManager.PlaySFX("WindZone");
			
			// The player and its rigidbody are cached once, from the first player to enter.
			if (!player) {
				player = other.GetComponent<PlaneControl> ();
				playerRigi = other.gameObject.rigidbody2D;
			}
		}
	}

	void OnTriggerStay2D (Collider2D other)
	{

		if (player && !player.deadInvisible) {
			if (other.CompareTag ("Player")) {
				playerRigi.AddForce (direc);
			}
		}
	}
}
