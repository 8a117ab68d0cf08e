/*
 * Relays the 2D trigger enter, stay and exit callbacks on this object to the matching delegates on
 * mEvent, skipping any call when mEvent or that delegate is null.
 */
using UnityEngine;

public class EventTriggerCollider2D : MonoBehaviour
{
	public EventTrigger2D mEvent;
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(mEvent != null && mEvent.trigger2DEnter != null)
		{
			mEvent.trigger2DEnter(collision);
		}
	}

	void OnTriggerStay2D(Collider2D collision)
	{
		if(mEvent != null && mEvent.trigger2DStay != null)
		{
			mEvent.trigger2DStay(collision);
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		if(mEvent != null && mEvent.trigger2DExit != null)
		{
			mEvent.trigger2DExit(collision);
		}
	}
}
