/*
 * Tells the GameManager the player finished when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            Singleton<GameManager>.Instance.OnPlayerTouchFinish();
        }
    }
}
