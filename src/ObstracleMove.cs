/*
 * Moves back and forth between the starting local position and that position plus toPosition,
 * taking speed seconds per leg.
 */
using UnityEngine;

public class ObstracleMove : MonoBehaviour
{
	public Vector2 toPosition;
	public float speed = 1f;

	float time;
	float timeFactor;
	
    Vector2 curPosition;

	bool reverse;

	// Use this for initialization
	void Start () 
	{
        // curPosition is a Vector2, so writing it back to localPosition sets z to 0.
        curPosition = transform.localPosition;
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!reverse)
		{
			time += Time.deltaTime;
			timeFactor = Mathf.Clamp01(time / speed);
			
			transform.localPosition = Vector2.Lerp(curPosition, curPosition + toPosition, timeFactor);
			
			if (timeFactor == 1f)
			{
				// time may overshoot speed. The return leg counts down from that value, so the
				// object holds at the end until time drops below speed.
				reverse = true;
			}
		}
		else
		{
			time -= Time.deltaTime;
			timeFactor = Mathf.Clamp01(time / speed);
			
			transform.localPosition = Vector2.Lerp(curPosition, curPosition + toPosition, timeFactor);
			
			if (timeFactor == 0f)
			{
				reverse = false;
			}
		}
	}

}
