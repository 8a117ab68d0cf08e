/*
 * A laser that alternates between a firing phase and a charging phase, with updateAction holding
 * the current phase. Fire enables the trigger at full alpha and shrinks x scale to 0 over
 * timeShoot. Charge disables the trigger, dims to alpha 0.1 and grows back over timeDelay.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class ObstracleLaser : MonoBehaviour
{
	public float timeDelay;
	public float timeShoot;

	private float time;
	
	private bool shoot;
	
	private Collider2D trigger;
	private SpriteRenderer sprite;

	
	private Vector3 oldScale;
	private Vector3 newScale;
	
	private Color oldColor;
	private Color newColor;

	private delegate void UpdateAction ();
	
	private UpdateAction updateAction;
	
	void Start () 
	{
		// With both times 0 the laser stays static. If only one is 0, that phase ends on its first
		// frame, e.g. a timeShoot of 0 switches straight to Charge.
		if (timeDelay == 0 && timeShoot == 0)
		{
			enabled = false;
			return;
		}
	
		trigger = GetComponent<Collider2D>();
		
		sprite = GetComponent<SpriteRenderer>();
		
		time = 0;
		
		oldScale = transform.localScale;
		// The collapsed state keeps height and depth and sets only the width to 0.
		newScale = new Vector3(0, oldScale.y, oldScale.z);
		
		// Both colors keep the sprite's RGB and differ only in alpha.
		oldColor = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1f);
		newColor = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0.1f);
		
		updateAction = new UpdateAction(Fire);
	}
	
	
	
	void Update () 
	{
		time += Time.deltaTime;
		
		updateAction();
	}
	
	private void Fire ()
	{
		sprite.color = oldColor;
		trigger.enabled = true;
		
		if (time < timeShoot)
		{
			float timeFactor = Mathf.Clamp01(time / timeShoot);
			
			transform.localScale = Vector3.Lerp(oldScale, newScale, timeFactor);
		}
		else
		{
			// Resetting time on each switch starts the next phase at 0 and discards that frame's
			// overshoot.
			time = 0;
			updateAction = new UpdateAction (Charge);
		}
	}
	
	private void Charge ()
	{
		sprite.color = newColor;
		trigger.enabled = false;
		
		if (time < timeDelay)
		{
			float timeFactor = Mathf.Clamp01(time / timeDelay);
			
			transform.localScale = Vector3.Lerp(newScale, oldScale, timeFactor);
		}
		else
		{
			time = 0;
			updateAction = new UpdateAction (Fire);
		}
	}
}
