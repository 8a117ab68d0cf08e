using UnityEngine;
using DG.Tweening;

/// <summary>
/// Popup shown by the loading scene when a new install logs in to an account that has a save on
/// the server: the downloaded save is offered, and the button goes on with it.
/// </summary>
public class GameUIOnlineSave : JalnovexBehavior
{
	System.Action animationCallback;
	System.Action buttonDelegate;

	[SerializeField]
	LocalizationNode LCK_Description;
	[SerializeField]
	LocalizationNode LCK_ButtonText;

	[Header("UI")]
	[SerializeField]
	GameObject groupUI;
	[SerializeField]
	GameObject groupCollider;
	[SerializeField]
	Transform tGroup;

	public bool IsShowing { get; private set; }

	void Awake ()
	{
		GameUI<GameUIOnlineSave>.Instance = this;
	}

	/// <summary>
	/// btn runs when the player takes the online save, after the popup has gone.
	/// </summary>
	public void Show (System.Action btn)
	{
		if (IsShowing)
			return;
		IsShowing = true;

		buttonDelegate = btn;
		animationCallback = null;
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
		LCK_Description.Set ("ONLINE_SAVE_FOUND");
		LCK_ButtonText.Set ("SYSTEM_OKAY");
	}

	public void OnButtonPressed ()
	{
		if (GameUIManager.IsAnimating)
			return;
		SoundManager.PlaySFX ("Accept");
		Hide (buttonDelegate);
	}

	void TweenShow ()
	{
		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		tGroup.localPosition = new Vector3 (0, 240, 0);
		sequence.AppendCallback (() => groupUI.SetActive (true));
		sequence.AppendCallback (() => groupCollider.SetActive (true));
		sequence.Append (tGroup.DOLocalMove (new Vector3 (0, 0, 0), 0.2f, true));
		sequence.Append (tGroup.DOLocalMove (new Vector3 (0, 32, 0), 0.1f, true));
		sequence.Append (tGroup.DOLocalMove (new Vector3 (0, 0, 0), 0.1f, true));
		sequence.AppendCallback (() => GameUIManager.StopAnimate ());
		sequence.PlayForward ();
	}

	void TweenHide ()
	{
		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		tGroup.localPosition = new Vector3 (0, 0, 0);
		sequence.Append (tGroup.DOLocalMove (new Vector3 (0, 32, 0), 0.2f, true));
		sequence.Append (tGroup.DOLocalMove (new Vector3 (0, 240, 0), 0.2f, true));
		sequence.AppendCallback (() => groupUI.SetActive (false));
		sequence.AppendCallback (() => groupCollider.SetActive (false));
		sequence.AppendCallback (() => GameUIManager.StopAnimate ());
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback (() => hideCallback ());
		sequence.PlayForward ();
	}
}
