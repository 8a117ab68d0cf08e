/*
 * Shows the player's coin total in a panel that slides down into view and back up out of it, using
 * DOTween sequences. Show and Hide flip IsShowing before tweening, so a repeated call does
 * nothing. Refresh rewrites the label from the saved coin count and nudges the panel while it is
 * visible. Each show or hide sits between GameUIManager.StartAnimate and StopAnimate.
 */
using DG.Tweening;
using UnityEngine;

public class GameUICoins : JalnovexBehavior
{
	//=================================
	//	var
	//=================================
	private System.Action		animationCallback;

	//=================================
	//	UI
	//=================================
	[SerializeField]
	UILabel	labelCoins;
	[SerializeField]
	[Header("UI")]
	GameObject	groupUI;
	[SerializeField]
	Transform	tGroup;
	//=================================
	// prop
	//=================================
	public bool 		IsShowing { get; private set; }
	//=================================
	// Unity
	//=================================
	void Awake()
	{
		// Registers this instance as GameUI<GameUICoins>.Instance, which is how other code reaches
		// Show, Hide and Refresh.
		GameUI<GameUICoins>.Instance = this;
	}
	//=================================
	//	public
	//=================================
	public void Show()
	{
		if (IsShowing == true)
		{
			return;
		}
		IsShowing = true;
		labelCoins.text = Singleton<GameData>.Instance.playerData.Coins.ToString();
		TweenShow();
	}
	public void Hide()
	{
		if (IsShowing == false)
		{
			return;
		}
		IsShowing = false;
		TweenHide();
	}
	public void Refresh()
	{
		// The text is rewritten whether or not the panel is visible; only the nudge depends on
		// IsShowing.
		labelCoins.text = Singleton<GameData>.Instance.playerData.Coins.ToString();
		if (IsShowing == true)
		{
			TweenToggle();
		}
	}
	//=================================
	//	animate - private
	//=================================
	void TweenShow()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		// The panel starts 24 units up and is activated before it slides to 0 over 0.2 s; snapping
		// keeps positions on whole units.
		tGroup.localPosition = new Vector3(0f, 24f, 0f);
		sequence.AppendCallback(() => groupUI.SetActive(true));
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null)
		{
			sequence.AppendCallback(() => showCallback());
		}
		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}
	void TweenHide()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tGroup.localPosition = new Vector3(0f, 0f, 0f);
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 24f, 0f), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			sequence.AppendCallback(() => hideCallback());
		}
		// The group is deactivated only after the slide ends, so the panel stays visible while it
		// moves out.
		sequence.AppendCallback(() => groupUI.SetActive(false));
		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}
	void TweenToggle()
	{
		Sequence sequence = DOTween.Sequence();
		tGroup.localPosition = new Vector3(0f, 8f, 0f);
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.1f, true));
		sequence.PlayForward();
	}
}
