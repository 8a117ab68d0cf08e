/*
 * When the player enters the trigger, plays a sound, adds one coin through NewGameManager, then
 * deactivates itself.
 */
using UnityEngine;

public class ObstacleCoin : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
 			SoundManager.PlaySFX("Accept");
            
            Singleton<NewGameManager>.Instance.CollectCoin();
			
			gameObject.SetActive (false);
        }
    }
}
