/*
 * Holds a replay panel with a texture and a localized header, registered as
 * GameUI<GameUIEveryplay>.Instance in Awake. Its tweens drop the panel from 64 units above with a
 * small bounce and lift it back out. Each move sits between GameUIManager.StartAnimate and
 * StopAnimate.
 */
using DG.Tweening;
using UnityEngine;

public class GameUIEveryplay : JalnovexBehavior
{
	//=================================
	//	vars
	//=================================
	private System.Action	animationCallback;
	//=================================
	//	reff
	//=================================
	public UITexture	texture;

	//=================================
	//	UI
	//=================================
	[SerializeField]
	private LocalizationNode	LCK_Header;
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
		GameUI<GameUIEveryplay>.Instance = this;
	}
	//=================================
	//	public
	//=================================
	public void Show(System.Action callback = null)
	{

	}
	public void Hide(System.Action callback = null)
	{

	}
	public void UpdateLocalization()
	{

	}
	public void OnButtonWatchPressed()
	{

	}
	//=================================
	//	private
	//=================================
	void TweenShow()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tGroup.localPosition = new Vector3(0f, 64f, 0f);
		sequence.AppendCallback(() => groupUI.SetActive(true));
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f, true));
		// After reaching 0 in 0.2 s the panel rises to 16 and settles back to 0, taking 0.1 s for
		// each move, so the whole show lasts 0.4 s before the callbacks run.
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 16f, 0f), 0.1f, true));
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.1f, true));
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
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 8f, 0f), 0.2f, true));
		// Hide first lifts the panel 8 units and then carries it to 64, taking 0.2 s for each
		// step; the group is deactivated only when both moves finish.
		sequence.Append(tGroup.DOLocalMove(new Vector3(0f, 64f, 0f), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			sequence.AppendCallback(() => hideCallback());
		}
		sequence.AppendCallback(() => groupUI.SetActive(false));
		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}
}
