/*
 * On player entry, calls the method named key on target; a target without that method is skipped.
 */
using UnityEngine;

public class ObstracleTrigger : MonoBehaviour
{

	public GameObject target;
	public string key;
	
	void OnTriggerEnter2D (Collider2D collider)
	{
		if (collider.CompareTag ("Player")) {
			target.SendMessage(key, SendMessageOptions.DontRequireReceiver);
		}
	}

}
