/*
 * Shows a panel that drops in with a short bounce and displays one plane's name and sprite, with a
 * take, try-again or continue button. Show and ShowContinue fill in the panel and choose the
 * buttons, then start TweenShow, and Hide runs TweenHide. Each tween is wrapped in
 * GameUIManager.StartAnimate and StopAnimate, and the continue handler ignores presses while that
 * flag is set. The continue button only does something after SetActionButton has supplied an
 * action.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameUIPlaneRewardRecruit : JalnovexBehavior
{
	public bool IsShowing{ get; private set; }
	
	void Awake()
	{
		// Registers this instance in the static GameUI<GameUIPlaneRewardRecruit> slot so other
		// code can reach it.
		GameUI<GameUIPlaneRewardRecruit>.Instance = this;
	}

	Action animationCallback;
	Action actionButtonContinue;

	public void SetActionButton(Action buttonContinue = null)
	{
		this.actionButtonContinue = buttonContinue;
	}
	
	public void Show(NewPlaneProperty plane, bool isNewPlane = true, Action callback = null)
	{
		// Calling Show again while the panel is up returns here and keeps the current plane,
		// buttons and callback.
		if(IsShowing)
			return;
			
		IsShowing = true;
		animationCallback = callback;
		
		// True shows only the take button and false shows only the try-again button; the continue
		// button stays hidden in both cases.
		if(isNewPlane)
		{
			buttonTakePlane.SetActive(true);
			buttonTryAgain.SetActive(false);
		}
		else
		{
			buttonTakePlane.SetActive(false);
			buttonTryAgain.SetActive(true);
		}
		
		buttonContinue.SetActive(false);
		
		planeName.text = plane.PlaneNameKey;
		planeSprite.spriteName = plane.PlaneName;
		
		TweenShow();
	}
	
	public void ShowContinue(NewPlaneProperty plane, Action callback = null)
	{
		if(IsShowing)
			return;
			
		IsShowing = true;
		animationCallback = callback;
		
		buttonTakePlane.SetActive(false);
		buttonTryAgain.SetActive(false);
		
		buttonContinue.SetActive(true);
		
		planeName.text = plane.PlaneNameKey;
		planeSprite.spriteName = plane.PlaneName;
		
		TweenShow();
	}
	
	public void Hide(Action callback = null)
	{
		if(!IsShowing)
			return;
			
		IsShowing = false;
		animationCallback = callback;
		
		TweenHide();
	}
	
	[SerializeField] LocalizationNode LCK_PlaneName, LCK_TakePlane, LCK_TryAgain, LCK_Continue;
	
	public void UpdateLocalization()
	{
		LCK_TakePlane.Set("SYSTEM_OKAY");
		LCK_TryAgain.Set("SYSTEM_OKAY");
		LCK_Continue.Set("SYSTEM_OKAY");
	}
	
	[SerializeField] UILabel planeName;
	[SerializeField] UISprite planeSprite;
	
	[SerializeField] GameObject buttonTakePlane, buttonTryAgain, buttonContinue;
	
	public void OnButtonContinuePressed()
	{
		if(GameUIManager.IsAnimating)
			return;
			
		SoundManager.PlaySFX("Accept");
		
		if(this.actionButtonContinue != null)
			actionButtonContinue();
	}
	
	[Header("UI")]
	
	[SerializeField] GameObject groupUI;
	
	[SerializeField] Transform tGroup;

	void TweenShow()
	{
		GameUIManager.StartAnimate();
		
		Sequence sequence = DOTween.Sequence();

		// Reset before the bounce runs: 240 to 0 in 0.2 s, up to 16 in 0.1 s, back to 0 in 0.1 s,
		// so the callback fires 0.4 s in.
		tGroup.localPosition = new Vector3(0,240,0);

		sequence.AppendCallback(delegate
		{
			groupUI.SetActive(true);
		});

		sequence.Append(tGroup.DOLocalMove(new Vector3(0,0,0), 0.2f));

		sequence.Append(tGroup.DOLocalMove(new Vector3(0,16,0), 0.1f));
		
		sequence.Append(tGroup.DOLocalMove(new Vector3(0,0,0), 0.1f));
		
		// The callback is copied to a local so that a later Show or Hide overwriting
		// animationCallback does not change what this sequence calls.
		Action showCallback = animationCallback;
		if(showCallback != null)
			sequence.AppendCallback(delegate
			{
				showCallback();
			});

		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});

		sequence.PlayForward();
	}

	void TweenHide()
	{
		GameUIManager.StartAnimate();
		
		Sequence sequence = DOTween.Sequence();

		tGroup.localPosition = new Vector3(0,0,0);

		sequence.Append(tGroup.DOLocalMove(new Vector3(0, 32, 0), 0.2f));
		
		sequence.Append(tGroup.DOLocalMove(new Vector3(0, 240, 0), 0.2f));
		
		// Runs after the 0.4 s slide up to 240 and before groupUI is deactivated.
		Action hideCallback = animationCallback;
		if(hideCallback != null)
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});
		

		sequence.AppendCallback(delegate
		{
			groupUI.SetActive(false);
		});

		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});

		sequence.PlayForward();
	}
}
