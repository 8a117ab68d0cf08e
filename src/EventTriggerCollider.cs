/*
 * Relays the 3D trigger enter, stay and exit callbacks on this object to the matching delegates on
 * mEvent, skipping a call when mEvent or that delegate is null.
 */
using UnityEngine;

public class EventTriggerCollider : MonoBehaviour
{
	public EventTrigger mEvent;
	
	void OnTriggerEnter(Collider collision)
	{
		if(mEvent != null && mEvent.triggerEnter != null)
		{
			mEvent.triggerEnter(collision);
		}
	}
	void OnTriggerStay(Collider collision)
	{
		if(mEvent != null && mEvent.triggerStay != null)
		{
			mEvent.triggerStay(collision);
		}
	}
	void OnTriggerExit(Collider collision)
	{
		if(mEvent != null && mEvent.triggerExit != null)
		{
			mEvent.triggerExit(collision);
		}
	}
}
