using UnityEngine;
using DG.Tweening;

/// <summary>
/// Popup shown by the loading scene when the game server can't be reached: play offline or try
/// again, both handled by LoadingManager.
/// </summary>
public class GameUIOfflinePopup : JalnovexBehavior
{
	System.Action animationCallback;

	[SerializeField]
	LocalizationNode LCK_Description;
	[SerializeField]
	LocalizationNode LCK_PlayOffline;
	[SerializeField]
	LocalizationNode LCK_TryAgain;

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
		GameUI<GameUIOfflinePopup>.Instance = this;
	}

	public void Show (System.Action callback = null)
	{
		if (IsShowing)
			return;
		IsShowing = true;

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
		LCK_Description.Set ("SYSTEM_NOINTERNET");
		LCK_PlayOffline.Set ("OFFLINE_PLAY");
		LCK_TryAgain.Set ("OFFLINE_RETRY");
	}

	public void OnButtonPlayOfflinePressed ()
	{
		if (GameUIManager.IsAnimating)
			return;
		SoundManager.PlaySFX ("Accept");
		Singleton<LoadingManager>.Instance.PlayOfflineAccept ();
	}

	public void OnButtonTryAgainPressed ()
	{
		if (GameUIManager.IsAnimating)
			return;
		SoundManager.PlaySFX ("Accept");
		Singleton<LoadingManager>.Instance.PlayOfflineTryAgain ();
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
		System.Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback (() => showCallback ());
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
		// The panel is gone and the animation lock released before the caller goes on, so the
		// restarted loading may show another panel at once.
		sequence.AppendCallback (() => GameUIManager.StopAnimate ());
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback (() => hideCallback ());
		sequence.PlayForward ();
	}
}
