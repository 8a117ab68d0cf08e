/*
 * Toggles every object in gameobj on or off each speed seconds. Start forces them on only when
 * isActiveFirst is set; otherwise IsVisible starts false and their scene state is left alone.
 */
using UnityEngine;

public class ObstracleBlink : MonoBehaviour {
	
    public bool isActiveFirst;
    public float speed = 1f;
	
	public GameObject[] gameobj;

    bool IsVisible;
    float time;
    float timeFactor;
	
	void Start () 
	{
		if (isActiveFirst)
		{
			IsVisible = true;
		}
		else
		{
			IsVisible = false;
		}
		
		if (isActiveFirst)
		{
            foreach (GameObject gobj in gameobj)
            {
                gobj.SetActive(IsVisible);
            }
		}
	}
	
	void Update () 
	{
		time += Time.deltaTime;
		
		timeFactor = Mathf.Clamp01(time/ speed);
		
		// Clamp01 reaches exactly 1 once time >= speed. Resetting time to 0 drops the frame's
		// overshoot, so each period runs slightly past speed.
		if (timeFactor == 1f)
		{
			IsVisible = !IsVisible;
			
            foreach (GameObject gobj in gameobj)
            {
                gobj.SetActive(IsVisible);
            }

            time = 0f;
		}
	}
}
