/*
 * Alternates a charge phase, where the trigger is off and the scale grows from inactiveScale to
 * activeScale over timeDelay, with a fire phase, where the ray and trigger are on and the scale
 * shrinks back over timeShoot. Update runs whichever phase delegate is current.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Laser")]
[RequireComponent(typeof(Collider2D))]
public class ObstacleLaser : ObstacleAttribute
{
	private delegate void UpdateAction();
	public GameObject ray;
	public GameObject charge;
	public Collider2D trigger;
	public float timeDelay;
	public float timeShoot;
	public Vector3 activeScale;
	public Vector3 inactiveScale;
	public AudioSource shootSound;
	public bool isActiveAtFirst = true;

	private float time;
	private UpdateAction updateAction;

	private void Start()
	{
		ResetObstacle();
	}

	/// <summary>
	/// If neither duration is positive the component disables itself and updateAction stays unset;
	/// otherwise the timer restarts in the phase chosen by isActiveAtFirst.
	/// </summary>
	public override void ResetObstacle()
	{
		if (!(timeDelay > 0f) && !(timeShoot > 0f))
		{
			base.enabled = false;
			return;
		}
		time = 0f;
		if (isActiveAtFirst)
		{
			UpdateStateFire();
		}
		else
		{
			UpdateStateCharge();
		}
		base.ResetObstacle();
	}

	private void Update()
	{
		time += Time.deltaTime;
		updateAction();
	}

	private void Fire()
	{
		if (time < timeShoot)
		{
			// Example: with timeShoot 2, at 0.5 seconds the scale is a quarter of the way from
			// activeScale to inactiveScale.
			transform.localScale = Vector3.Lerp(activeScale, inactiveScale, Mathf.Clamp01(time / timeShoot));
		}
		else
		{
			time = 0f;
			UpdateStateCharge();
		}
	}

	private void Charge()
	{
		if (time < timeDelay)
		{
			transform.localScale = Vector3.Lerp(inactiveScale, activeScale, Mathf.Clamp01(time / timeDelay));
		}
		else
		{
			time = 0f;
			UpdateStateFire();
		}
	}

	private void UpdateStateFire()
	{
		updateAction = Fire;
		trigger.enabled = true;
		ray.SetActive(true);
		charge.SetActive(false);
		// The shot sound plays on each entry to the fire phase, but only when a clip is assigned.
		if (shootSound.clip != null)
		{
			shootSound.Play();
		}
	}

	private void UpdateStateCharge()
	{
		updateAction = Charge;
		trigger.enabled = false;
		ray.SetActive(false);
		charge.SetActive(true);
	}
}
