/*
 * Slides a small loading modal in and out horizontally, with IsShowing guarding repeated calls and
 * GameUIManager.StartAnimate and StopAnimate bracketing each tween.
 */
using UnityEngine;
using DG.Tweening;

public class GameUILoadingModal : JalnovexBehavior
{
	private System.Action animationCallback;

	[SerializeField][Header("UI")]
	private GameObject groupUI;
	[SerializeField]
	private Transform tGroup;

	public bool IsShowing { get; private set; }

	private void Awake()
	{
		GameUI<GameUILoadingModal>.Instance = this;
	}

	public void Show(System.Action callback = null)
	{
		if (IsShowing) return;

		IsShowing = true;

        animationCallback = callback;
		TweenShow();
	}

	public void Hide(System.Action callback = null)
	{
		if (!IsShowing) return;

		IsShowing = false;

        animationCallback = callback;
		TweenHide();
	}

	private void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence s = DOTween.Sequence();
		// Enters from x = 32 and slides 64 units left to x = -32 over 0.2 s, with y held at -32.
		tGroup.localPosition = new Vector3(32f, -32f, 0f);
		s.AppendCallback(() => groupUI.SetActive(true));
		s.Append(tGroup.DOLocalMove(new Vector3(-32f, -32f, 0f), 0.2f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null) s.AppendCallback(() => showCallback());
		s.AppendCallback(() => GameUIManager.StopAnimate());
		s.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence s = DOTween.Sequence();
		// Hide reverses the move and runs the callback before deactivating the group, so the
		// callback sees the UI still active.
		tGroup.localPosition = new Vector3(-32f, -32f, 0f);
		s.Append(tGroup.DOLocalMove(new Vector3(32f, -32f, 0f), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null) s.AppendCallback(() => hideCallback());
		s.AppendCallback(() => groupUI.SetActive(false));
		s.AppendCallback(() => GameUIManager.StopAnimate());
		s.PlayForward();
	}
}
