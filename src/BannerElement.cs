/*
 * Animates a banner in and out with DOTween sequences, and Show and Hide each store the caller's
 * callbacks and build a fresh sequence. Every sequence calls GameUIManager.StartAnimate when it is
 * built and StopAnimate as its last step, so UI that checks IsAnimating waits for the banner to
 * settle.
 */
using DG.Tweening;
using UnityEngine;

public class BannerElement : JalnovexBehavior
{
	[SerializeField, Header("UI")]
	private GameObject groupUI;
	[SerializeField]
	private Transform tBackground;
	[SerializeField]
	private Transform tLayer;

	private System.Action animationCallback;
	private System.Action onCompleteCallback;

	public bool IsShowing { get; private set; }

	public void Show(float delay = 0, System.Action callback = null)
	{
		// IsShowing changes when the call is made, not when the tween ends, so a Hide issued while
		// the show animation is still playing still runs.
		if (IsShowing)
			return;

		IsShowing = true;
		animationCallback = callback;
		TweenShow(delay);
	}

	public void Hide(float delay = 0, System.Action callback = null, System.Action onComplete = null)
	{
		if (!IsShowing)
			return;

		IsShowing = false;
		// Callbacks are stored in fields; each sequence keeps its own copy when it is built, so a
		// later Show or Hide does not change the callbacks of one already running.
		animationCallback = callback;
		onCompleteCallback = onComplete;
		TweenHide(delay);
	}

	private void TweenShow(float delay)
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		// The start pose is set at once, before any delay runs: the background is flattened to
		// zero height and the layer sits 480 units to the left.
		tBackground.localScale = new Vector3(1f, 0f, 1f);
		tLayer.localPosition = new Vector3(-480, 0, 0);

		sequence.AppendCallback(delegate {
			groupUI.SetActive(true);
		});
		// Both tweens start at 0: the layer overshoots to x=16 by 0.1s and settles at 0 by 0.2s,
		// as the background finishes growing.
		sequence.Insert(0, tBackground.DOScale(new Vector3(1f, 1f, 1f), 0.2f));
		sequence.Insert(0, tLayer.DOLocalMove(new Vector3(16, 0, 0), 0.1f, true));
		sequence.Insert(0.1f, tLayer.DOLocalMove(new Vector3(0, 0, 0), 0.1f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback(delegate {
				showCallback();
			});
		sequence.AppendCallback(delegate {
			GameUIManager.StopAnimate();
		});

		// Prepending the interval shifts every step, the groupUI activation included, back by
		// delay seconds.
		sequence.PrependInterval(delay);
		sequence.PlayForward();
	}

	private void TweenHide(float delay)
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tBackground.localScale = new Vector3(1f, 1f, 1f);
		tLayer.localPosition = new Vector3(0, 0, 0);

		sequence.Insert(0, tBackground.DOScale(new Vector3(1f, 0f, 1f), 0.2f));
		sequence.Insert(0, tLayer.DOLocalMove(new Vector3(32, 0, 0), 0.1f, true));
		sequence.Insert(0.1f, tLayer.DOLocalMove(new Vector3(480, 0, 0), 0.1f, true));

		System.Action hideCallback = animationCallback;
		System.Action completeCallback = onCompleteCallback;
		if (hideCallback != null)
			sequence.AppendCallback(delegate {
				hideCallback();
			});
		sequence.AppendCallback(delegate {
			groupUI.SetActive(false);
		});
		sequence.AppendCallback(delegate {
			GameUIManager.StopAnimate();
		});

		sequence.PrependInterval(delay);
		sequence.PlayForward();
		// This is attached after PlayForward and fires when the whole sequence, delay included,
		// finishes.
		if (completeCallback != null)
			sequence.OnComplete(delegate ()
			{
				completeCallback();
			});
	}
}
