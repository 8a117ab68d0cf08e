/*
 * Shows a modal alert with a description and one button whose action is supplied per call. Show
 * sets both texts, stores the button action and completion callback, then drops the panel from y
 * 240 to 0 with a small bounce. Hide lifts it to 32 and then to 240 before deactivating the panel
 * and its collider. Both sequences wrap GameUIManager.StartAnimate and StopAnimate, and button
 * presses are ignored while it reports animating.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIAlert : JalnovexBehavior
{
	System.Action animationCallback;

	[SerializeField]
	LocalizationNode LCK_Description;
	[SerializeField]
	LocalizationNode LCK_ButtonText;

	/// <summary>
	/// Action run by OnButtonPressed; it is replaced on each accepted Show, so it belongs to the
	/// alert currently displayed.
	/// </summary>
	System.Action buttonDelegate;

	#region UI

	[Header("UI")]
	[SerializeField]
	GameObject groupUI;
	/// <summary>
	/// Activated together with the panel on show and deactivated only after the slide-out finishes.
	/// </summary>
	[SerializeField]
	GameObject groupCollider;
	[SerializeField]
	Transform tGroup;

	public bool IsShowing { get; private set; }

	#endregion

	#region Essentials

	void Awake ()
	{
		GameUI<GameUIAlert>.Instance = this;
	}

	#endregion

	#region Public methods

	public void Show (string desc, string txt, System.Action btn, System.Action callback = null)
	{
		if (IsShowing)
			return;
		IsShowing = true;

		buttonDelegate = btn;

		LCK_Description.text = desc;
		LCK_ButtonText.text = txt;

		animationCallback = callback;
		TweenShow ();
	}

	public void Hide (System.Action callback = null)
	{
		if (!IsShowing)
			return;
		IsShowing = false;

		animationCallback = callback;
		TweenHide ();
	}

	public void UpdateLocalization ()
	{
		LCK_Description.Set ("LANGUAGE");
		LCK_ButtonText.Set ("LANGUAGE");
	}

	#endregion

	#region Button Methods

	public void OnButtonPressed ()
	{
		if (GameUIManager.IsAnimating)
			return;

		// Play sound

		SoundManager.PlaySFX ("Accept");

		// Send event

		buttonDelegate ();
	}

	#endregion

	#region Animations

	void TweenShow ()
	{
		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		tGroup.localPosition = new Vector3 (0, 240, 0);

		sequence.AppendCallback(delegate {
			groupUI.SetActive(true);
		});
		sequence.AppendCallback(delegate {
			groupCollider.SetActive(true);
		});
		// Falls 240 units to 0 in 0.2 s, then bounces up to 32 and back in 0.1 s each, so 0.4 s
		// pass before the callback runs.
		sequence.Append(tGroup.DOLocalMove (new Vector3 (0, 0, 0), 0.2f, true));
		sequence.Append(tGroup.DOLocalMove (new Vector3 (0, 32, 0), 0.1f, true));
		sequence.Append(tGroup.DOLocalMove (new Vector3 (0, 0, 0), 0.1f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback (delegate {
				showCallback ();
			});
		sequence.AppendCallback (delegate {
			GameUIManager.StopAnimate ();
		});
		sequence.PlayForward ();
	}

	void TweenHide ()
	{
		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		tGroup.localPosition = new Vector3 (0, 0, 0);

		sequence.Append(tGroup.DOLocalMove (new Vector3 (0, 32, 0), 0.2f, true));
		sequence.Append(tGroup.DOLocalMove (new Vector3 (0, 240, 0), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback (delegate {
				hideCallback ();
			});
		// These objects are switched off only after the slide-out and the callback, so the panel
		// stays visible throughout the motion.
		sequence.AppendCallback(delegate {
			groupUI.SetActive(false);
		});
		sequence.AppendCallback(delegate {
			groupCollider.SetActive(false);
		});
		sequence.AppendCallback (delegate {
			GameUIManager.StopAnimate ();
		});
		sequence.PlayForward ();
	}

	#endregion
}
