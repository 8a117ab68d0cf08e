/*
 * Drives the player's plane with a 2D rigidbody. On each fixed step it either boosts forward and
 * pitches up while the button is held, or falls under a growing downward force while its nose
 * turns toward its velocity. A ground trigger and an off-screen check lead through Dead to a
 * single report to GameManager, and runway collisions toggle runway mode. Initialize resets flags,
 * motion and screen edges. InvulnerableTime suspends both crash checks for a set time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaneController : JalnovexBehavior 
{

	//=============================
	// constant
	//=============================
	public const float pullForce 			= 0.8f;
	public const float dashForce 			= 128.0f;
	public const float gravityForce 		= 0.1f;
	public const float airForce 			= 0.8f;

	/// <summary>
	/// This margin is added to the screen edges in the off-screen test, so the plane must pass an
	/// edge by 0.5 units before it counts as gone.
	/// </summary>
	private const float playerSize 			= 0.5f;
	/// <summary>
	/// lagTime grows by this amount on every falling step; five steps bring it to 1, where the nose
	/// fully follows the velocity.
	/// </summary>
	private const float lagTimeIncreament	= 0.2f;

	//=============================
	// reference
	//=============================
	[SerializeField]
	private EventTrigger2D 		groundTrigger;
	[SerializeField]
	private EventCollision2D 	runwayCollider;
	[SerializeField]
	private PlaneParticle 		smoke;
	[SerializeField]
	private PlaneParticle 		explosion;
	[SerializeField] 
	private SpriteRenderer 		topLayer;
	[SerializeField] 
	private SpriteRenderer 		planeLayer;
	[SerializeField] 
	private SpriteRenderer 		bottomLayer;
	[SerializeField] 
	private Animator 			anim;
	[SerializeField] 
	private AudioSource 		crashSound;
	[SerializeField] 
	private AudioSource 		planeSound;

	public Sprite[]				spritesState = new Sprite[1];
	//=============================
	// var
	//=============================
	public bool 	IsInvulnerable;
	public bool 	IsFinishInvulnerable;
	public bool 	IsCrashed;
	public bool 	IsOnControl;

	private bool 	isOnRunway;
	private bool 	isFreeze;
	private bool 	isAutoPolot;
	private bool 	isPressQueued;

	private Coroutine	invulnerableCoroutine;
	private Quaternion	velocityQuaternion;

	private GameManager	gameManager;
	private GameOption.GameOptionProperty	optionProperty;

	private float		velocityDegree;
	private float		aeroDrag;
	private float		gravityLerp;
	private float		lagTime;
	private float 		screenTopEdge;
	private float 		screenBottomEdge;

	public Vector2		crashPos { get; private set; }
	public string		crashBlockName { get; private set; }
	//=============================
	// prop
	//=============================
	public bool IsOnRunway
	{
		get { return isOnRunway; }
		// The setter runs on every runway collision event, not only when the value changes, so
		// smoke is told to stop or play again each time.
		set 
		{
			isOnRunway = value;
			if (value == true)
			{
				smoke.StopParticle();
			}
			else
			{
				smoke.PlayParticle();
			}
		}
	}

	public bool IsFreeze
	{
		get { return isFreeze; }
		set
		{
			isFreeze = value;
			if (value == true)
			{
				topLayer.sprite			= this.spritesState[0];
				planeLayer.color 		= new Color(0, 0.75f, 1.0f, 1.0f);
			}
			else
			{
				topLayer.sprite 		= null;
				planeLayer.color		= Color.white;
			}
		}
	}

	public bool IsAutoPilot
	{
		get { return isAutoPolot; }
		set 
		{
			isAutoPolot 		= value;
		}
	}

	/// <summary>
	/// Example: with orthographicSize 5 the plane is off-screen above y 5.5 or below -5.5.
	/// </summary>
	private bool	IsPlayerOffscreen => (transform.position.y - playerSize > screenTopEdge) || (transform.position.y + playerSize < screenBottomEdge);
	//=============================
	// Unity
	//=============================
	private void Awake() 
	{
		gameManager		= Singleton<GameManager>.Instance;
		optionProperty	= Singleton<GameOption>.Instance.optionProperty;
		
		groundTrigger.trigger2DEnter 		= TriggerGround;
		runwayCollider.collision2DEnter 	= RunwayEnter;
		runwayCollider.collision2DExit 		= RunwayExit;
	}
	private void Start() 
	{
		Initialize();
	}
	//=============================
	// Public methods
	//=============================
	public void Initialize()
	{
		IsInvulnerable 			= false;
		IsFinishInvulnerable	= false;
		IsCrashed 				= false;
		IsOnControl				= false;
		IsFreeze				= false;
		IsAutoPilot				= false;

		rigidbody2D.angularVelocity	= 0f;
		rigidbody2D.velocity 	= Vector2.zero;
		transform.rotation 		= Quaternion.identity;
		anim.SetTrigger("Flying");

		screenTopEdge 			= Camera.main.orthographicSize;
		screenBottomEdge 		= -Camera.main.orthographicSize;
	}

	public void InvulnerableTime(float duration)
	{
		// Stopping the running countdown lets a new call replace the old duration instead of
		// letting the earlier coroutine end invulnerability early.
		if (invulnerableCoroutine != null)
		{
			base.StopCoroutine(invulnerableCoroutine);
		}
		invulnerableCoroutine = base.StartCoroutine(SetInvulnerable(duration));
	}

	IEnumerator SetInvulnerable(float duration)
	{
		float sec 				= duration;
		IsInvulnerable 			= true;
		anim.SetTrigger("Invisible");
		while (sec > 0)
		{
			sec 			-= Time.deltaTime;
			yield return null;
		}
		IsInvulnerable 			= false;
		anim.SetTrigger("Flying");
	}

	public Vector2	Velocity
	{
		get { return rigidbody2D.velocity; }
		set { rigidbody2D.velocity = value; }
	}

	public float	AngleVelocity
	{
		get { return rigidbody2D.angularVelocity; }
		set { rigidbody2D.angularVelocity = value; }
	}

	//=============================
	//	private event
	//=============================
	void TriggerGround(Collider2D other)
	{
		if (IsCrashed == true || IsInvulnerable == true || IsFinishInvulnerable == true)
		{
			return;
		}
		if (other.CompareTag("Ground") == true)
		{
			crashPos 		= new Vector2(other.transform.localPosition.x, other.transform.localPosition.y);
			crashBlockName	= "Unknown";
			OnPlayerCrash();
		}
	}

	void RunwayEnter(Collision2D other)
	{
		// The OR keeps the flag set when a non-runway collider touches; the AND below clears it
		// only when a runway is left.
		IsOnRunway	|= other.gameObject.CompareTag("Runway");
	}

	void RunwayExit(Collision2D other)
	{
		IsOnRunway	&= !other.gameObject.CompareTag("Runway");
	}

	//=============================
	//	private methods
	//=============================
	void OnPlayerCrash()
	{
		// IsCrashed is set inside Dead, so this guard lets only the first of a ground hit and a
		// fall-off reach GameManager.
		if 	(IsCrashed == true) 
		{
			return;
		}
		StopPlaneSound();
		smoke.StopParticle();
		Dead();

		gameManager.OnPlayerCrash();
	}

	void OnPlayerFallDeath()
	{
		if 	(IsCrashed == true) 
		{
			return;
		}
		StopPlaneSound();
		smoke.StopParticle();
		Dead();

		gameManager.OnPlayerFallDead();
	}

	void Dead()
	{
		IsCrashed 					= true;
		IsOnControl					= false;
		rigidbody2D.velocity 		= Vector2.zero;
		rigidbody2D.angularVelocity	= 0f;

		planeLayer.enabled 			= false;
		topLayer.enabled 			= false;
		bottomLayer.enabled			= false;
		anim.SetTrigger("Idle");

		explosion.ResetAndPlayParticle();

		if (optionProperty.OptionSFX == true)
		{
			crashSound.Play();
		}
	}

	//=============================
	// LateUpdate
	//=============================
	void Update()
	{
		if (Input.GetMouseButtonDown(0) == true)
		{
			isPressQueued = true;
		}
	}

	void LateUpdate()
	{
		if (IsCrashed == true || IsOnControl == false)
		{
			return;
		}
		if (gameManager.IsPaused == true && planeSound.isPlaying == true)
		{
			StopPlaneSound();
		}
	}
	//=============================
	// FixedUpdate
	//=============================
	void FixedUpdate() 
	{
		if (IsCrashed == true || IsOnControl == false || gameManager.IsPaused == true || gameManager.IsGameOver == true)
		{
			return;
		}
		
		if (isAutoPolot == true)
		{
			UpdateAutoPilot();
		}
		else
		{
			UpdatePlayerControl();
		}

		// The check runs after the movement step, so a boost that carries the plane past an edge
		// ends the run in that same step.
		if (IsPlayerOffscreen == true &&
			IsInvulnerable == false && IsFinishInvulnerable == false)
		{
			crashPos 		= new Vector2(0f, transform.position.y);
			crashBlockName 	= "FallOff";
			OnPlayerFallDeath();
		}
	}
	//=============================
	//	player control
	//=============================
	void Fly()
	{
		lagTime									= 0f;
		gravityLerp								= 0f;
		// Velocity is cleared before every boost, so holding the button gives a steady speed
		// rather than stacking pushes.
		rigidbody2D.velocity					= Vector2.zero;
		// On the runway the push goes straight right and the nose is levelled; in the air the push
		// follows the nose and the torque pitches it up.
		if (IsOnRunway == true)
		{
			rigidbody2D.AddForce(Vector2.right * dashForce);
			transform.rotation					= Quaternion.identity;
		}
		else
		{
			rigidbody2D.AddForce(transform.right * dashForce);
			rigidbody2D.AddTorque(pullForce);
		}
	}

	void Fall()
	{
		lagTime									+= lagTimeIncreament;
		// Gravity grows by 0.1 on each falling step and Fly resets it, so a long fall speeds up;
		// after ten steps the downward force is 1.0.
		gravityLerp							+= Mathf.Clamp(gravityForce, 0f, gravityForce);

			velocityDegree						= Mathf.Atan2(rigidbody2D.velocity.y, rigidbody2D.velocity.x)*Mathf.Rad2Deg;
			velocityQuaternion					= Quaternion.AngleAxis(velocityDegree, Vector3.forward);
			// RotateTowards with 360 degrees reaches the velocity angle outright, so lagTime alone
			// sets how far the nose turns, and Lerp clamps it at 1.
			transform.rotation					= Quaternion.Lerp(transform.rotation, Quaternion.RotateTowards(transform.rotation, velocityQuaternion, 360.0f), lagTime);

		rigidbody2D.AddForce(-Vector2.up * gravityLerp);

		if (IsOnRunway == false)
		{
			// Drag is the sine of the nose angle: at 90 degrees, nose up, it pushes backward by
			// 0.8; at 270 degrees, nose down, it pushes forward by 0.8; level flight gives none.
			aeroDrag							= Mathf.Sin(transform.rotation.eulerAngles.z*Mathf.Deg2Rad);
			rigidbody2D.AddForce(Vector2.right*(-aeroDrag)*airForce);
		}
	}

	void UpdatePlayerControl()
	{
		bool isNewPress = isPressQueued;
		isPressQueued = false;
		if (isFreeze == true)
		{
			Fall();

			if (planeSound.isPlaying == true && planeSound.loop == true)
			{
				StopPlaneSound();
			}
			return;
		}

		if (Input.GetMouseButton(0) == true)
		{
			Fly();
			// A looping engine sound is started once and kept playing; a non-looping one is
			// replayed on each new press.
			if (planeSound.isPlaying == false && optionProperty.OptionSFX == true)
			{
				PlayPlaneSound();
			}
			if (planeSound.loop == false && isNewPress == true) 
			{
				PlayPlaneSound();
			}
		}
		else
		{
			Fall();
			if (planeSound.isPlaying == true && planeSound.loop == true)
			{
				StopPlaneSound();
			}
		}
	}

	void UpdateAutoPilot()
	{
		if (transform.localPosition.y < 0f)
		{
			// Euler z runs from 0 to 360, so a value under 30 or over 180 means the nose is less
			// than 30 degrees up; the autopilot boosts only then, and only below height 0.
			if (transform.localRotation.eulerAngles.z < 30f || transform.localRotation.eulerAngles.z > 180f)
			{
				this.Fly();
			}
			else
			{
				this.Fall();
			}
		}
		else
		{
			this.Fall();
		}
	}

	public void PlayPlaneSound()
	{
		if (optionProperty.OptionSFX == false)
		{
			return;
		}
		planeSound.Play();
	}

	public void StopPlaneSound() 
	{
		planeSound.Stop();
	}


	//===========================
	// Debug
	//===========================
	public void FlyYouFool()
	{
		Fly();
	}
}
