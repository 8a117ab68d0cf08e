/*
 * Relays the 2D collision enter, stay and exit callbacks that Unity sends to this object to the
 * matching delegates on mEvent, skipping any call when mEvent or that delegate is null.
 */
using UnityEngine;

public class EventCollisionCollider2D : MonoBehaviour
{
	public EventCollision2D mEvent;
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		if(mEvent != null && mEvent.collision2DEnter != null)
		{
			mEvent.collision2DEnter(collision);
		}
	}
	void OnCollisionStay2D(Collision2D collision)
	{
		if(mEvent != null && mEvent.collision2DStay != null)
		{
			mEvent.collision2DStay(collision);
		}
	}
	void OnCollisionExit2D(Collision2D collision)
	{
		if(mEvent != null && mEvent.collision2DExit != null)
		{
			mEvent.collision2DExit(collision);
		}
	}
}
