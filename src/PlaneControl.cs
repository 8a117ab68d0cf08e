/*
 * Flies the player plane. Each FixedUpdate runs the touch step or the autopilot step. Holding the
 * button calls Fly, which thrusts along the nose and pitches up. Releasing it calls Fall, which
 * adds gravity that keeps growing and eases the nose toward the direction of travel. Touching a
 * Ground trigger or leaving the camera's vertical bounds kills the plane and reports to the game
 * manager, unless deadInvisible or finishInvisible is set. Resurrect respawns the plane with timed
 * invincibility, and Restart resets it completely. The manager's pause and game-over flags halt
 * the physics step.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlaneControl : MonoBehaviour
{
	public SpriteRenderer topLayer;
	public LayerMask runwayMask;
	public LayerMask groundMask;

	public bool deadInvisible;
	public bool finishInvisible;
	public bool isDead;

	bool _isFreezing = false;
	/// <summary>
	/// Setting this also tints the sprite cyan, or back to white. While it is true, input is
	/// ignored and the plane only falls.
	/// </summary>
	public bool isFreeze {
		get {
			return _isFreezing;	
		}

		set {
			_isFreezing = value;

			if (value)
				gameObject.GetComponent<SpriteRenderer> ().color = new Color (0f, 0.75f, 1f, 1f);
			else
				gameObject.GetComponent<SpriteRenderer> ().color = Color.white;
		}
	}

	bool _enableAutoPilot = false;
	/// <summary>
	/// Chooses the step that FixedUpdate runs. Awake assigns it, so updateAction is set before the
	/// first physics step.
	/// </summary>
	public bool enableAutoPilot {
		get {
			return _enableAutoPilot;
		}		
		
		set {
			_enableAutoPilot = value;
			
			if (value) {
				updateAction = UpdateAutoPilot;
			} else {
				updateAction = UpdatePlayerControl;
			}
		}
	}

	Action updateAction;
	Animator anim;
	Vector3 startPosition;
	AudioSource audioSource;
	
	NewGameManager gameManager;

	public float pullForce = 600f;
	public float dashForce = 128f;
	public float gravityForce = 256f;
	public float airForce = 128f;
	float velocityDegree;
	float aeroDrag;
	float gravityLerp;
	float lagTime;
	Quaternion velocityQuaternion = Quaternion.identity;
	/// <summary>
	/// One-slot buffer for the runway probes; only the returned hit count is used.
	/// </summary>
	Collider2D[] tempcol = new Collider2D[1];

	float invisibleTime = 3f;
	float playerSize = 0.5f;

	void Awake ()
	{
		gameManager = Singleton<NewGameManager>.Instance;
		// The start point is the manager's player layer position, not this object's own transform.
		startPosition = gameManager.layerPlayer.position;
		anim = GetComponent<Animator>();
		audioSource = gameObject.GetComponent<AudioSource> ();
		enableAutoPilot = false;
	}
	
	void Start ()
	{
		audioSource.playOnAwake = false;
		audioSource.loop = true;

		deadInvisible = false;
		finishInvisible = false;
		isDead = false;
		isFreeze = false;
	}

	public void Restart ()
	{
		audioSource.clip = gameManager.planeProperty.flyingSound;
		audioSource.loop = true;
		audioSource.Stop ();

		transform.position = startPosition;
		rigidbody2D.angularVelocity = 0f;
		rigidbody2D.velocity = Vector2.zero;
		transform.rotation = Quaternion.identity;

		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		topLayer.enabled = true;
		deadInvisible = false;
		finishInvisible = false;
		isDead = false;
		anim.SetTrigger("Flying");
	}

	public void Resurrect ()
	{
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		topLayer.enabled = true;
		audioSource.clip = gameManager.planeProperty.flyingSound;
		audioSource.loop = true;
		audioSource.Stop ();

		// Respawns at y = 0, pitched 15 degrees up, moving dashForce/10 along the nose: with the
		// default 128 that is 12.8 units per second.
		transform.position = new Vector3 (startPosition.x, 0f, startPosition.z);
		transform.rotation = Quaternion.AngleAxis (15f, Vector3.forward);
		
		rigidbody2D.angularVelocity = 0f;
		rigidbody2D.velocity = transform.right * (dashForce / 10f);
		
		// Clearing these makes the next Fall start with no built-up gravity or rotation lag.
		lagTime = 0f;
		gravityLerp = 0f;
		isDead = false;

		StopCoroutine (InvisibleTime ());
		StartCoroutine (InvisibleTime ());
	}

	IEnumerator InvisibleTime ()
	{
		deadInvisible = true;
		anim.SetTrigger("Invisible");
		
		yield return new WaitForSeconds (invisibleTime);
	
		deadInvisible = false;
		anim.SetTrigger("Flying");
		
		yield break;
	}

	bool IsPlayerOffscreen ()
	{
		// Compares world y against plus or minus orthographicSize, so this treats the camera as
		// centred on y = 0. With size 5, the plane is offscreen above 5.5 or below -5.5.
		var screenSize = -Camera.main.orthographicSize;
		var screenMax = Camera.main.orthographicSize;

		return transform.position.y - playerSize > screenMax || transform.position.y + playerSize < screenSize;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (isDead) {
			return;
		}

		if (other.CompareTag ("Ground") && !deadInvisible && !finishInvisible) {
			OnPlayerCrash ();
		}
	}

	void OnPlayerCrash ()
	{
		// The isDead guard keeps a ground hit and an offscreen check in the same step from
		// reporting two deaths.
		if (isDead) {
			return;
		}
		
		Dead ();

		gameManager.OnPlayerCrash ();
	}

	void OnPlayerFallDeath ()
	{
		if (isDead) {
			return;
		}
				
		Dead ();
		gameManager.OnPlayerFallDead();
	}

	void Dead ()
	{
		isDead = true;
		
		rigidbody2D.velocity = Vector2.zero;
		rigidbody2D.angularVelocity = 0f;
		// Both sprite layers are hidden, and the explosion sound plays only when the SFX option is
		// on.
		gameObject.GetComponent<SpriteRenderer>().enabled = false;
		topLayer.enabled = false;

		if (GameOption.OptionSFX) {
			audioSource.Stop ();
			audioSource.clip = gameManager.planeProperty.explodeSound;
			audioSource.loop = false;
			audioSource.Play ();
		}
		anim.SetTrigger("Idle");
	}

	void LateUpdate ()
	{
		if (isDead) {
			return;
		}

		// Paused frames skip FixedUpdate, so the flying loop is stopped here instead.
		if (gameManager.IsPaused && audioSource.isPlaying) {
			audioSource.Stop ();
		}
	}
	
	void FixedUpdate ()
	{
		if (isDead) {
			return;
		}

		if (gameManager.IsPaused || gameManager.IsGameOver) {
			return;
		}

		updateAction();
	
		if (IsPlayerOffscreen () && !deadInvisible && !finishInvisible) {
			OnPlayerFallDeath ();
		}
	}
	
	void Fly ()
	{
		lagTime = 0f;
		gravityLerp = 0f;
		
		// Velocity is zeroed on every held step, so motion comes only from the force added in that
		// step.
		rigidbody2D.velocity = Vector2.zero;		
		// Probes a 0.1-radius circle 0.4 below the plane. In the air, thrust follows the nose and
		// torque pitches it up; on the runway, thrust is horizontal and rotation is held level.
		// The factor Time.deltaTime*60 gives 1.2 at a 0.02 step, so the thrust is 153.6.
		if (Physics2D.OverlapCircleNonAlloc (transform.position + Vector3.down * 0.4f, 0.1f, tempcol, runwayMask) == 0) {
			rigidbody2D.AddForce (transform.right * dashForce * Time.deltaTime * 60f);
			rigidbody2D.AddTorque (pullForce * Time.deltaTime);
		} else {
			rigidbody2D.AddForce (Vector2.right * dashForce * Time.deltaTime * 60f);
			transform.rotation = Quaternion.identity;
		}
	}

	void Fall ()
	{		
		// lagTime rises by half the elapsed time, so the rotation blend reaches 1 after two
		// seconds of falling.
		lagTime += Time.deltaTime / 2f;
		// The clamp bounds only each increment, so the downward pull grows without limit while
		// falling. With the defaults and a 0.02 step it gains 5.12 per step.
		gravityLerp += Mathf.Clamp (Time.deltaTime * gravityForce, 0f, gravityForce);

		velocityDegree = Mathf.Atan2 (rigidbody2D.velocity.y, rigidbody2D.velocity.x) * Mathf.Rad2Deg;
		velocityQuaternion = Quaternion.AngleAxis (velocityDegree, Vector3.forward);

		// A 360-degree step always reaches velocityQuaternion, so this blends straight toward the
		// travel direction by lagTime.
		transform.rotation = Quaternion.Lerp (transform.rotation,
				Quaternion.RotateTowards (transform.rotation, velocityQuaternion, 360f), 
		                                      lagTime);
	
		rigidbody2D.AddForce (-Vector2.up * gravityLerp * Time.deltaTime);
				
		// Off the runway, the sine of the pitch sets the horizontal drag. Nose-up angles (0 to
		// 180) slow the plane, and nose-down angles speed it up. For example, z = 30 gives 0.5, a
		// force of -64 times deltaTime.
		if (Physics2D.OverlapCircleNonAlloc (transform.position + Vector3.down * 1f, 0.1f, tempcol, runwayMask) == 0) {
			aeroDrag = Mathf.Sin (transform.rotation.eulerAngles.z * Mathf.Deg2Rad);	
			rigidbody2D.AddForce (Vector2.right * -aeroDrag * airForce * Time.deltaTime);	
		}
	}

	void UpdatePlayerControl ()
	{
		if (isFreeze) {
			Fall ();
			if (audioSource.isPlaying) {
				audioSource.Stop ();
			}
			return;
		}
	
		if (Input.GetMouseButton (0)) {
			Fly ();
			if (!audioSource.isPlaying && GameOption.OptionSFX) {
				audioSource.Play ();
			}
		} else {
			Fall ();
			if (audioSource.isPlaying) {
				audioSource.Stop ();
			}
		}
	}

	void UpdateAutoPilot ()
	{

		// Below y = 0 the autopilot thrusts while the nose is under 30 degrees or pointing down,
		// so it climbs to about 30 degrees of pitch. Above y = 0 it only falls.
		if (transform.localPosition.y < 0f) {			
			if (transform.localRotation.eulerAngles.z < 30f || transform.localRotation.eulerAngles.z > 180f) {
				Fly ();
				return;
			}
		}
		Fall ();
	}

	public void StopAudioAfterFinish ()
	{
		audioSource.Stop ();
	}
}
