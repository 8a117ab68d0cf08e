/*
 * Drives the player plane each physics step: while the mouse button is held, Fly clears the
 * velocity and pushes along the nose with a ramping dash force plus a nose-up torque; otherwise
 * Fall adds accumulating gravity and turns the nose toward the velocity. Initialize must run
 * before use, since it fetches the game manager, options and camera edges that the fixed step
 * reads. Ground hits and leaving the vertical bounds both go through Dead and then notify the game
 * manager. Invulnerability, control blocks and the post-autopilot fall are timed by coroutines,
 * and autopilot replaces physics with a sine path.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using TalteBex;
using System;

public class NewPlaneController : JalnovexBehavior, IJalnovexFixedUpdate, IJalnovexLateUpdate
{

	public const float	FORCE_PULL				= 0.8f;
	public const float	FORCE_PULLAUTOPILOT				= 0.35f;
	/// <summary>
	/// Added to gravityLerp on each Fall step, so the downward force grows linearly while coasting:
	/// 0.1, 0.2, 0.3 on the first three steps.
	/// </summary>
	public const float	FORCE_GRAVITY			= 0.1f;
	/// <summary>
	/// Scales the sideways push from the nose angle in Fall; FallAfterAutoPilot uses smoothFall *
	/// AIRFORCE instead.
	/// </summary>
	public const float	FORCE_AIR				= 0.8f;

	public const string	ANIM_FLYING				= "Flying";
	public const string TAG_GROUND				= "Ground";
	public const string TAG_RUNWAY				= "Runway";

	/// <summary>
	/// Half-height margin for IsPlayerOffscreen, so the plane only counts as off screen once its
	/// centre is 0.5 past an edge.
	/// </summary>
	private const float playerSize				= 0.5f;
	/// <summary>
	/// Cap for dashLerp; Initialize overwrites this and PLANE_SPEED from DataList.
	/// </summary>
	public	float		FORCE_DASH				= 128f;
	public	float		PLANE_SPEED				= 4f;
	/// <summary>
	/// Added to lagTime on each Fall step, so the nose blends 0.02, 0.04, ... of the way toward the
	/// velocity until Fly resets it.
	/// </summary>
	private const float lagTimeIncreament		= 0.02f;

	[SerializeField]
	private UnityToolbag.SpriteFrameAnimator anim;
	[SerializeField]
	private EventTrigger2D groundTrigger;
	[SerializeField]
	private EventCollision2D runwayCollider;
	[SerializeField]
	private PlaneParticle smoke;
	[SerializeField]
	private PlaneParticle explosion;
	[SerializeField]
	private SpriteRenderer topLayer;
	[SerializeField]
	private SpriteRenderer planeLayer;
	[SerializeField]
	private SpriteRenderer bottomLayer;

	[SerializeField]
	private AudioSource crashSound;
	[SerializeField]
	private AudioSource planeSound;

	/// <summary>
	/// Sampled by SetInvulnerable with the remaining-time fraction, from 1 down to 0, to pick the
	/// blend between normalColor and invincibleColor.
	/// </summary>
	[SerializeField]
	private AnimationCurve blink				= new AnimationCurve();

	[SerializeField]
	private Color normalColor					= new Color32(255, 255, 255, 255);
	[SerializeField]
	private Color invincibleColor				= new Color32(255, 255, 255, 128);

	[HideInInspector]
	public bool IsInvulnerable;
	[HideInInspector]
	public bool IsFinishInvulnerable;
	[HideInInspector]
	public bool IsCrashed;
	[HideInInspector]
	public bool IsOnControl;
	[HideInInspector]
	public bool IsAutoPilot;
	public bool isConsumeFuel;
	public float fuelTankAmount { get; private set; }
	public float fuelAmount { get; private set; }

	private bool isOnRunway;
	/// <summary>
	/// The setter stops the smoke when true and plays it when false, so every assignment from the
	/// collision callbacks also drives the effect.
	/// </summary>
	public bool IsOnRunway
	{
		get { return isOnRunway; }
		set
		{
			isOnRunway = value;
			if (value)
			{
				smoke.StopParticle();
			}
			else
			{
				smoke.PlayParticle();
			}
		}
	}

	private bool isResurrected;
	public bool IsResurrected
	{
		get { return isResurrected; }
		set
		{
			isResurrected = value;
		}
	}

	private bool isFreeze;
	private bool isPressQueued;
	/// <summary>
	/// Freezing shows the first spritesState sprite on the top layer and tints the plane cyan;
	/// unfreezing clears both. While set, UpdatePlayerControl only lets the plane fall.
	/// </summary>
	public bool IsFreeze
	{
		get { return isFreeze; }
		set
		{
			isFreeze = value;
			if (value)
			{
				topLayer.sprite = spritesState[0];
				planeLayer.color = new Color(0f, 0.75f, 1f, 1f);
			}
			else
			{
				topLayer.sprite = null;
				planeLayer.color = Color.white;
			}
		}
	}

	/// <summary>
	/// The edges are plus and minus the orthographic size cached in Initialize, so they are
	/// measured around world y = 0.
	/// </summary>
	private bool IsPlayerOffscreen { get { return transform.position.y - playerSize > screenTopEdge || transform.position.y + playerSize < screenBottomEdge; } }
	public Vector2 crashPos { get; private set; }
	public string crashBlockName { get; private set; }
	public Sprite[] spritesState = new Sprite[1];

	private Coroutine invulnerableCoroutine;
	private Coroutine blockControlCoroutine;
	private Quaternion velocityQuaternion;
	private GameManager gameManager;
	private GameOption.GameOptionProperty optionProperty;
	private float velocityDegree;
	private float aeroDrag;
	private float gravityLerp;
	private float lagTime;
	private float dashLerp;
	private float screenTopEdge;
	private float screenBottomEdge;
	/// <summary>
	/// Negative, so FallAfterAutoPilot pushes the opposite way to Fall: -sin(angle) * 1.3 * -1.3
	/// gives +1.69 * sin(angle).
	/// </summary>
	private float AIRFORCE = -1.3f;

	private float smoothFall = 1.3f;
	/// <summary>
	/// Subtracted from FORCE_GRAVITY in FallAfterAutoPilot, so gravity grows by 0.05 per step in
	/// that phase.
	/// </summary>
	private float gravFall = 0.05f;
	/// <summary>
	/// True from AddForceAfterAutoPilot until its delayed callback; selects FallAfterAutoPilot over
	/// Fall.
	/// </summary>
	private bool autoPilotFall;
	private float fuelEfficiency;


	//Coin Style
	private float curSwing;
	private float spawnHeight;
	[Header("CoinStyle Sine Move")]
	private int minHeight = -2;
	private int maxHeight = 1;


	private float autoPilotSpeed = 3f;
	private float rotSpeed = 1.3f;
	private Vector3 curPos;
	private Quaternion curRot;
	private Vector3 startR = new Vector3(0,0,45f);
	private Quaternion minRot = new Quaternion(0f, 0f,0.46f,0.6f);
	private Quaternion maxRot = new Quaternion (0f, 0f, -0.46f,0.6f);
	private Quaternion startRot = new Quaternion(0f, 0f,0.25f,0.5f);
	/// <summary>
	/// Set by Launch and consumed by the next fixed step that gets past the guards, which runs a
	/// single Fly and nothing else.
	/// </summary>
	private bool toggleLaunch;
	public bool OnStartRot { get; set; }

	void Awake()
	{
		groundTrigger.trigger2DEnter = TriggerGround;
		runwayCollider.collision2DEnter = RunwayEnter;
		runwayCollider.collision2DExit = RunwayExit;
	}

	/// <summary>
	/// Registers with the JalnovexFixedUpdate and JalnovexLateUpdate singletons only while enabled,
	/// so the physics and pause callbacks stop when the object is disabled.
	/// </summary>
	void OnEnable()
	{
		Singleton<JalnovexFixedUpdate>.Instance.Add(this);
		Singleton<JalnovexLateUpdate>.Instance.Add(this);
	}

	void OnDisable()
	{
		Singleton<JalnovexFixedUpdate>.Instance.Remove(this);
		Singleton<JalnovexLateUpdate>.Instance.Remove(this);
	}

	/// <summary>
	/// Resets flags and physics for a fresh run. IsOnControl starts false, so the plane ignores
	/// input until something sets it true, such as a finished control block or ObstacleForce.
	/// </summary>
	public void Initialize(NewPlaneProperty property, float fuelEff)
	{
		FORCE_DASH = DataList.ForceDash;
		PLANE_SPEED = DataList.PlaneSpeed;
		gameManager = Singleton<GameManager>.Instance;
		optionProperty = Singleton<GameOption>.Instance.optionProperty;
		IsInvulnerable = false;
		IsFinishInvulnerable = false;
		IsCrashed = false;
		IsOnControl = false;
		// Goes through the IsFreeze setter, so the top sprite and tint are cleared too.
		IsFreeze = false;
		IsAutoPilot = false;
		rigidbody2D.angularVelocity = 0f;
		rigidbody2D.velocity = Vector2.zero;
		transform.rotation = Quaternion.identity;
		anim.Setup(property.skinAnimations);
		anim.Play(ANIM_FLYING);
		// Replaces the smoke and explosion references with new children made from the property's
		// prefabs, placed at the prefabs' own local offsets.
		smoke = JalnovexTools.InstantiateAsChildLocal<PlaneParticle>(property.smokeParticle, transform, property.smokeParticle.transform.localPosition, Quaternion.identity, Vector3.one);
		explosion = JalnovexTools.InstantiateAsChildLocal<PlaneParticle>(property.explosionParticle, transform, property.explosionParticle.transform.localPosition, Quaternion.identity, Vector3.one);
		planeSound.loop = property.isEngineSoundLoop;
		planeSound.clip = property.engineSound;
		crashSound.clip = property.explodeSound;
		fuelEfficiency = fuelEff;
		screenTopEdge = Camera.main.orthographicSize;
		screenBottomEdge = -Camera.main.orthographicSize;
	}

	public void SetupFuel(bool isUseFuel , float amount)
	{
		isConsumeFuel = isUseFuel;
		fuelTankAmount = amount;
		fuelAmount = amount;
	}

	public void AddFuel(float amount)
	{
		// Clamped to 0..fuelTankAmount: with a tank of 100 and 90 left, AddFuel(25) gives 100 and
		// AddFuel(-120) gives 0.
		fuelAmount = Mathf.Clamp(fuelAmount + amount, 0f, fuelTankAmount);
	}

	public float GetFuelPercentage()
	{
		return fuelAmount / fuelTankAmount;
	}

	/// <summary>
	/// A running blink is stopped first; a non-positive duration then ends invulnerability at once
	/// and restores the colour, or does nothing if none was running.
	/// </summary>
	public void InvulnerableTime(float duration)
	{
		if (invulnerableCoroutine != null)
		{
			StopCoroutine(invulnerableCoroutine);
			if (duration <= 0)
			{
				IsInvulnerable = false;
				planeLayer.color = normalColor;
			}
		}
		if (duration > 0)
		{
			invulnerableCoroutine = StartCoroutine(SetInvulnerable(duration));
		}
	}

	IEnumerator SetInvulnerable(float duration)
	{
		// Waits out a pause before counting, so invulnerability starts only once play resumes.
		while ((Singleton<GameManager>.Instance).IsPaused)
		{
			yield return null;
		}
		float sec = duration;
		IsInvulnerable = true;
		while (sec > 0f)
		{
			sec -= Time.deltaTime;
			// Example: 1 second left of a 4-second window samples blink at 0.25.
			planeLayer.color = Color.Lerp(normalColor, invincibleColor, blink.Evaluate(sec / duration));
			yield return null;
		}
		IsInvulnerable = false;
		planeLayer.color = normalColor;
	}

	/// <summary>
	/// Stops any running block first; a non-positive duration then leaves IsOnControl false if a
	/// block was in progress.
	/// </summary>
	public void BlockControlTime(float duration)
	{
		if (blockControlCoroutine != null)
		{
			StopCoroutine(blockControlCoroutine);
		}
		if (duration > 0)
		{
			blockControlCoroutine = StartCoroutine(SetBlockControl(duration));
		}
	}

	IEnumerator SetBlockControl(float duration)
	{
		float sec = duration;
		IsOnControl = false;
		while (sec > 0f)
		{
			sec -= Time.deltaTime;
			yield return null;
		}
		IsOnControl = true;
	}

	public Vector2 Velocity
	{
		get { return rigidbody2D.velocity; }
		set { rigidbody2D.velocity = value; }
	}

	public float AngleVelocity
	{
		get { return rigidbody2D.angularVelocity; }
		set { rigidbody2D.angularVelocity = value; }
	}

	private void TriggerGround(Collider2D other)
	{
		if (IsCrashed || IsInvulnerable || IsFinishInvulnerable)
		{
			return;
		}
		if (other.CompareTag(TAG_GROUND))
		{
			// Stores the obstacle's local position, not its world position, along with the name of
			// its enclosing PatternBlock.
			crashPos = new Vector2(other.transform.localPosition.x, other.transform.localPosition.y);
			crashBlockName = GetCurrentPatternName(other.transform);
			OnPlayerCrash();
		}
	}

	/// <summary>
	/// Walks up from the hit transform looking for a PatternBlock, stopping at the root or after 16
	/// levels, and returns "Unknow" if none is found.
	/// </summary>
	private string GetCurrentPatternName(Transform hit)
	{
		PatternBlock block = null;
		Transform current = hit;
		int steps = 0;
		do
		{
			block = current.GetComponentInParent<PatternBlock>();
			current = current.transform.parent;
			steps++;
		} while (block == null && current != null && steps < 16);
		if (block != null)
		{
			return block.name;
		}
		return "Unknow";
	}

	private void RunwayEnter(Collision2D other)
	{
		// Only a Runway-tagged contact sets the flag on enter or clears it on exit, but every
		// contact runs the setter, which restarts or stops the smoke to match the current state.
		IsOnRunway |= other.gameObject.CompareTag(TAG_RUNWAY);
	}

	private void RunwayExit(Collision2D other)
	{
		IsOnRunway &= !other.gameObject.CompareTag(TAG_RUNWAY);
	}

	/// <summary>
	/// The IsCrashed guard keeps a second hit from reporting twice; Dead sets the flag before the
	/// game manager is told.
	/// </summary>
	private void OnPlayerCrash()
	{
		if (IsCrashed)
		{
			return;
		}
		StopPlaneSound();
		smoke.StopParticle();
		Dead();
		gameManager.OnPlayerCrash();
	}

	private void OnPlayerFallDeath()
	{
		if (IsCrashed)
		{
			return;
		}
		StopPlaneSound();
		smoke.StopParticle();
		Dead();
		gameManager.OnPlayerFallDead();
	}

	/// <summary>
	/// Zeroes the body, hides all three sprite layers and plays the explosion; with IsOnControl
	/// false both update callbacks stop steering.
	/// </summary>
	private void Dead()
	{
		IsCrashed = true;
		IsOnControl = false;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.angularVelocity = 0f;
		planeLayer.enabled = false;
		topLayer.enabled = false;
		bottomLayer.enabled = false;
		anim.Stop(0);
		explosion.ResetAndPlayParticle();
		if (optionProperty.OptionSFX)
		{
			crashSound.Play();
		}
	}

	/// <summary>
	/// The press is latched here because GetMouseButtonDown is per rendered frame and a fixed step
	/// could miss it; UpdatePlayerControl clears it.
	/// </summary>
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isPressQueued = true;
		}
	}

	public void JalnovexLateUpdate()
	{
		if (IsCrashed || !IsOnControl)
		{
			return;
		}

		// Only stops a playing engine sound while paused; it restarts through the thrust path in
		// UpdatePlayerControl.
		if (gameManager.IsPaused)
		{
			if (planeSound.isPlaying)
			{
				StopPlaneSound();
			}
		}
	}

	public void JalnovexFixedUpdate()
	{
		if (IsCrashed || !IsOnControl || gameManager.IsPaused || gameManager.IsGameOver)
		{
			return;
		}
		if (toggleLaunch.Equals(true))
		{
			toggleLaunch = false;
			Fly();
			return;
		}

		// Checked before steering; either invulnerability flag also prevents this death.
		if (IsPlayerOffscreen && !IsInvulnerable && !IsFinishInvulnerable)
		{
			crashPos = new Vector2(0f, transform.position.y);
			crashBlockName = "FallOff";
			OnPlayerFallDeath();
			return;
		}

		if (IsAutoPilot)
		{
			UpdateAutoPilot();
		}
		else
		{
			UpdatePlayerControl();
		}
	}

	/// <summary>
	/// dashLerp grows by PLANE_SPEED per thrust step and drops back to FORCE_DASH once above it:
	/// with cap 128 and speed 4 from 0, it goes 4, 8, ..., 128, 132, then alternates 128 and 132.
	/// It is not reset while falling. Clearing the velocity first makes each step's force replace
	/// the motion rather than add to it.
	/// </summary>
	private void Fly()
	{
		lagTime = 0f;
		gravityLerp = 0f;
		if (dashLerp > FORCE_DASH)
		{
			dashLerp = FORCE_DASH;
		}
		else
		{
			dashLerp += PLANE_SPEED;
		}

		// The runway value overrides the ramp, and resurrection, checked last, overrides both and
		// clears its flag.
		if (IsOnRunway)
		{
			dashLerp = FORCE_DASH / 2f;
		}

		if (IsResurrected)
		{
			dashLerp = FORCE_DASH / 6f;
			IsResurrected = false;
		}
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.AddForce(transform.right * dashLerp);
		if (!IsAutoPilot)
		{
			rigidbody2D.AddTorque(FORCE_PULL);
		}
		else
		{
			rigidbody2D.AddTorque(FORCE_PULLAUTOPILOT);
		}
		
	}

	/// <summary>
	/// Runs each fixed step without thrust. lagTime and gravityLerp accumulate until the next Fly
	/// zeroes them, so the longer the plane coasts, the harder it falls and the faster the nose
	/// follows the velocity.
	/// </summary>
	private void Fall()
	{
		lagTime += lagTimeIncreament;
		gravityLerp += Mathf.Clamp(FORCE_GRAVITY, 0f, FORCE_GRAVITY);
		velocityDegree = Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg;
		velocityQuaternion = Quaternion.AngleAxis(velocityDegree, Vector3.forward);
		// RotateTowards with 360 degrees always reaches the target, so this is a Lerp toward the
		// velocity direction by lagTime; from the 50th step lagTime reaches 1 and the nose aligns
		// fully.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.RotateTowards(transform.rotation, velocityQuaternion, 360f), lagTime);
		rigidbody2D.AddForce(-Vector2.up * gravityLerp);

		// On the runway, velocity loses 20% per step, the nose-angle push is weaker and fuel
		// refills at 20 units per second, clamped to the tank.
		if (IsOnRunway)
		{
			rigidbody2D.velocity *= 0.8f;
			// Nose angles from 0 to 180 degrees give a positive sine, which pushes left; nose down
			// pushes right.
			aeroDrag = Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad);
			rigidbody2D.AddForce(Vector2.right * -aeroDrag * 0.4f);
			fuelAmount = Mathf.Clamp(fuelAmount + 5f * Time.deltaTime * 4f, 0f, fuelTankAmount);
		}
		else
		{
			aeroDrag = Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad);
			rigidbody2D.AddForce(Vector2.right * -aeroDrag * FORCE_AIR);
		}
	}

	private void FallAfterAutoPilot()
	{
		lagTime += lagTimeIncreament;
		gravityLerp += Mathf.Clamp(FORCE_GRAVITY - gravFall, 0f, FORCE_GRAVITY - gravFall);
		velocityDegree = Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg;
		velocityQuaternion = Quaternion.AngleAxis(velocityDegree, Vector3.forward);
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.RotateTowards(transform.rotation, velocityQuaternion, 360f), lagTime);
		rigidbody2D.AddForce(-Vector2.up * gravityLerp);

		if (IsOnRunway)
		{
			rigidbody2D.velocity *= 0.8f;
			aeroDrag = Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad);
			rigidbody2D.AddForce(Vector2.right * -aeroDrag * 0.4f);
			fuelAmount = Mathf.Clamp(fuelAmount + 5f * Time.deltaTime * 4f, 0f, fuelTankAmount);
		}
		else
		{
			aeroDrag = Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad);
			rigidbody2D.AddForce(Vector2.right * -aeroDrag * smoothFall * AIRFORCE);
		}
	}

	/// <summary>
	/// Kicks the plane with 1.1 times FORCE_DASH and 1.15 times the pull torque, then starts the
	/// timer that ends the post-autopilot fall.
	/// </summary>
	public void AddForceAfterAutoPilot(float autoPilotFallTime)
	{
		dashLerp = FORCE_DASH * 1.1f;
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.AddForce(transform.right * dashLerp);
		rigidbody2D.AddTorque(FORCE_PULL * 1.15f);
		IsResurrected = false;
		autoPilotFall = true;
		AutoPilotFallTime(autoPilotFallTime);
	}


	private void AutoPilotFallTime(float autoPilotFallTime)
	{
		StartCoroutine(JalnovexTools.DelayActionScaleDeltaTime(autoPilotFallTime, delegate
		{
			autoPilotFall = false;
		}));
	}

	/// <summary>
	/// The latched press is cleared every step, even when unused, so a click made while frozen or
	/// empty is not replayed later.
	/// </summary>
	private void UpdatePlayerControl()
	{
		bool isNewPress = isPressQueued;
		isPressQueued = false;
		// While frozen there is no thrust whatever the input; a looping engine sound stops, but a
		// one-shot clip plays out.
		if (isFreeze)
		{
			if (autoPilotFall)
			{
				FallAfterAutoPilot();
			}
			else
			{
				Fall();
			}

			if (planeSound.isPlaying && planeSound.loop)
			{
				StopPlaneSound();
			}
			return;
		}

		if (isConsumeFuel && fuelAmount <= 0)
		{
			if (autoPilotFall)
			{
				FallAfterAutoPilot();
			}
			else
			{
				Fall();
			}

			if (planeSound.isPlaying && planeSound.loop)
			{
				StopPlaneSound();
			}
			return;
		}

		// Holding the button thrusts every fixed step. Fuel drops by the rate divided by
		// efficiency per second, so efficiency 2 halves consumption.
		if ((Input.GetMouseButton(0)))
		{
			if (isConsumeFuel)
			{
				fuelAmount -= DataList.Gameplay_FuelConsumeRate / fuelEfficiency * Time.deltaTime;
			}
			Fly();
			if (!planeSound.isPlaying && optionProperty.OptionSFX)
			{
				PlayPlaneSound();
			}
			// A non-looping clip is also restarted on each new press, while a looping one starts
			// once and keeps playing.
			if (!planeSound.loop && isNewPress)
			{
				PlayPlaneSound();
			}
		}
		else
		{
			if (autoPilotFall)
			{
				FallAfterAutoPilot();
			}
			else
			{
				Fall();
			}
			if (planeSound.isPlaying && planeSound.loop)
			{
				StopPlaneSound();
			}
		}
	}

	/// <summary>
	/// x advances 3 units per second and y is spawnHeight + 2.5 sin(curSwing) - 0.5, ranging from
	/// spawnHeight - 3 to spawnHeight + 2, with a period of about 4.2 seconds.
	/// </summary>
	private void UpdateAutoPilot()
	{
		curSwing += 1.5f * Time.deltaTime;
		curPos = transform.localPosition;
		curPos.x += autoPilotSpeed * Time.deltaTime;
		curPos.y = spawnHeight + (Mathf.Sin(curSwing) * 2.5f - 0.5f);
		curPos.z = 0f;
		transform.localPosition = curPos;
		curRot = transform.localRotation;
		if (OnStartRot)
		{
			curRot.eulerAngles = startR;
			OnStartRot = false;
			transform.localRotation = curRot;
		}

		// Between the limits the rotation stays as it is; outside them it eases toward the limit
		// by rotSpeed * deltaTime each step.
		if (curPos.y > maxHeight)
		{
			
			curRot = Quaternion.Slerp(curRot, maxRot, rotSpeed * Time.deltaTime);
		}
		else if (curPos.y < minHeight)
		{
			curRot = Quaternion.Slerp(curRot, minRot, rotSpeed * Time.deltaTime);
		}
		
		transform.localRotation = curRot;
	}

	public void PlayPlaneSound()
	{
		if (optionProperty.OptionSFX)
		{
			planeSound.Play();
		}
	}

	public void StopPlaneSound()
	{
		planeSound.Stop();
	}

	/// <summary>
	/// Only sets the flag; the Fly happens in the next fixed step that passes the control and pause
	/// checks.
	/// </summary>
	public void Launch()
	{
		toggleLaunch = true;
	}
}
