/*
 * Moves this object to topPos while the on-screen keyboard is visible and back to bottomPos when
 * it hides, acting only on frames where visibility changes.
 */
using UnityEngine;

public class ScoreboardNameInput : MonoBehaviour 
{
	bool isShowing = false;
	[SerializeField] private Vector3 topPos = new Vector3();
	[SerializeField] private Vector3 bottomPos = new Vector3();

	void LateUpdate()
	{
		if (TouchScreenKeyboard.visible)
		{
			if (!isShowing)
			{
				OnInputOpen ();
				isShowing = true;
			}
		}
		else
		{
			if (isShowing) 
			{
				OnInputClose();
				isShowing = false;
			}
		}
	}
	
	void OnInputOpen ()
	{
		transform.localPosition = topPos;
	}
	
	void OnInputClose ()
	{
		transform.localPosition = bottomPos;
	}
}
