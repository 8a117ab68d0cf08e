/*
 * On player contact, plays a sound, adds one point through NewGameManager and deactivates itself.
 */
using UnityEngine;

public class ObstaclePoint : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
 			SoundManager.PlaySFX("Accept");
			
			Singleton<NewGameManager>.Instance.CollectPoint();
			
			gameObject.SetActive (false);
		}
	}	
}
