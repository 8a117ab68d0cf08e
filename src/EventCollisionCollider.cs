/*
 * Relays the 3D collision enter, stay and exit callbacks that Unity sends to this object to the
 * matching delegates on mEvent, doing nothing when mEvent or that delegate is null.
 */
using UnityEngine;

public class EventCollisionCollider : MonoBehaviour
{
	public EventCollision mEvent;

	void OnCollisionEnter(Collision collision)
	{
		if(mEvent != null && mEvent.collisionEnter != null)
		{
			mEvent.collisionEnter(collision);
		}
	}
	void OnCollisionStay(Collision collision)
	{
		if(mEvent != null && mEvent.collisionStay != null)
		{
			mEvent.collisionStay(collision);
		}
	}
	void OnCollisionExit(Collision collision)
	{
		if(mEvent != null && mEvent.collisionExit != null)
		{
			mEvent.collisionExit(collision);
		}
	}
}
