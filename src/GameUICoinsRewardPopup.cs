/*
 * Coin-reward popup that shows an amount and slides in and out with DOTween, calling an optional
 * callback at the end of each tween. Show and Hide check IsShowing, so a Show while showing or a
 * Hide while hidden is ignored. Both tweens run between GameUIManager.StartAnimate and
 * StopAnimate, so the continue button ignores taps mid-animation. The continue action is set
 * separately through SetActionButton.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GameUICoinsRewardPopup : JalnovexBehavior {
    private System.Action animationCallback;

	[SerializeField] CoinParticle coinParticle;
	[SerializeField] UILabel coinText;
	[SerializeField] LocalizationNode LCK_GetGift;
	System.Action actionButtonContinue;

	[Header("UI")]
	[SerializeField] GameObject groupUI;
	[SerializeField] Transform tGroup;

    public bool IsShowing { get; private set; }

    void Awake()
    {
        GameUI<GameUICoinsRewardPopup>.Instance = this;
    }

	public void SetActionButton(System.Action buttonContinue = null){
		actionButtonContinue = buttonContinue;
	}

    public void Show(int coinAmount, System.Action callback = null)
    {
		if (IsShowing) {
			return;
		}
        IsShowing = true;
        animationCallback = callback;
		
		coinText.text = coinAmount.ToString();
		
        TweenShow();
    }

    public void Hide(System.Action callback = null)
    {
		if (!IsShowing) {
			return;
		}
        IsShowing = false;
        animationCallback = callback;
        TweenHide();
    }

	public void UpdateLocalization()
	{
		LCK_GetGift.Set("GACHAPON_CONTINUE");
	}

	public void PlayCoinParticle(){
		coinParticle.Emit();
	}

	public void OnButtonContinuePressed () {
		if (GameUIManager.IsAnimating) {
			return;
		}
		SoundManager.PlaySFX ("Accept");
		if(actionButtonContinue != null){
			actionButtonContinue();
		}
	}

	void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence tween = DOTween.Sequence();
		
		// Prepare starting value
		tGroup.localPosition = new Vector3(0f, 240f, 0f);
		
		// Build sequence
		tween.AppendCallback(() =>
		                     {
			groupUI.SetActive(true);
		});
		// Drops from y 240 to 0 in 0.2 s, then bounces up 16 and back, 0.4 s in all.
		tween.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f, true));
		tween.Append(tGroup.DOLocalMove(new Vector3(0f, 16f, 0f), 0.1f, true));
		tween.Append(tGroup.DOLocalMove(new Vector3(0f, 0f, 0f), 0.1f, true));

		// Copies the field into a local so this sequence keeps this call's callback even if a
		// later Show or Hide replaces animationCallback first.
		System.Action showCallback = animationCallback;
		if (showCallback != null)
		{
			tween.AppendCallback(() =>
			                     {
				showCallback();
			});
		}
		
		tween.AppendCallback(() =>
		                     {
			GameUIManager.StopAnimate();
		});
		
		tween.PlayForward();
	}
	
	void TweenHide()
	{
		GameUIManager.StartAnimate();
		
		Sequence tween = DOTween.Sequence();
		
		// Prepare starting value
		tGroup.localPosition = new Vector3(0f, 0f, 0f);
		
		// Build sequence
		tween.Append(tGroup.DOLocalMove(new Vector3(0f, 16f, 0f), 0.2f, true));
		// Lifts 16 then drops to y -240, 0.4 s in all; the hide callback then runs before groupUI
		// is deactivated.
		tween.Append(tGroup.DOLocalMove(new Vector3(0f, -240f, 0f), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			tween.AppendCallback(() =>
			                     {
				hideCallback();
			});
		}
		tween.AppendCallback(() =>
		                     {
			groupUI.SetActive(false);
		});
		tween.AppendCallback(() =>
		                     {
			GameUIManager.StopAnimate();
		});
		
		tween.PlayForward();
	}
    
}
