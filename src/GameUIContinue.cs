/*
 * Shows the continue popup with a live countdown. Show displays the resurrect rate, starts
 * CoroutineContinueCounter and plays the show animation; the countdown calls Surrender when it
 * reaches zero. Each button stops the countdown first, then resurrects, goes to get coins, or
 * surrenders. Show and Hide store an optional callback, which OnAnimationCallback invokes before
 * releasing GameUIManager's animation state.
 */
using UnityEngine;
using System.Collections;

public class GameUIContinue : MonoBehaviour {
	
	[SerializeField] private Animator		anim;
	[SerializeField] private LocalizationKey LCK_Continue;
	[SerializeField] private LocalizationKey LCK_Resurrect;
	[SerializeField] private UILabel		labelTimecount;
	[SerializeField] private UILabel		labelResurrectRate;
	
	private System.Action 					animationCallback;
	private bool							isAnimate;
	
	private void Awake(){
		GameUI<GameUIContinue>.Instance = this;
	}
	public void Show(int resurrectRate, float countdown, System.Action callback=null){
		if(isAnimate) return;
		if(GameUIManager.IsShowing("Continue")) return;
		
		isAnimate = true;
		animationCallback = callback;
		
		labelResurrectRate.text = resurrectRate+"";
		
		// The coroutine is started by name so that StopCoroutine with the same string in the
		// button handlers can stop it. The string overload of StopCoroutine does not stop
		// coroutines started by reference.
		StartCoroutine("CoroutineContinueCounter", countdown);
		
		GameUIManager.Show("Continue");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowContinue");
	}
	public void Hide(System.Action callback=null){
		if(isAnimate) return;
		if(!GameUIManager.IsShowing("Continue")) return;
		
		isAnimate = true;
		animationCallback = callback;
		
		GameUIManager.Hide("Continue");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideContinue");
	}
	public void OnAnimationCallback(){
		if(!isAnimate) return;
		isAnimate = false;
		
		if(animationCallback != null) animationCallback();
		
		GameUIManager.StopAnimate();
	}
	
	public void UpdateLocalization(){
		LCK_Continue.Set("CONTINUE_HEADER");
		LCK_Resurrect.Set("CONTINUE_RESURRECT");
	}
	
	private IEnumerator CoroutineContinueCounter(float time){
		float continue_timecount = time;
		// Unscaled time keeps the count running even when Time.timeScale is zero. The label rounds
		// up, so 2.4 seconds left shows 3.
		while(continue_timecount > 0){
			labelTimecount.text = Mathf.Ceil(continue_timecount)+"";
			continue_timecount -= Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		continue_timecount = 0;
		
		GameControl.Instance.Surrender();
	}
	
	public void OnButtonContinuePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		// The counter is stopped before either branch, so it cannot later reach zero and call
		// Surrender.
		StopCoroutine("CoroutineContinueCounter");
		
		if(GameData.Instance.playerData.Coins >= NewGameManager.Instance.GetNextResurrectPrice){
			GameControl.Instance.Resurrect();
			SoundManager.PlaySFX("Accept");
		}else{
			GameControl.Instance.GetMoreCoinFromContinue();
			SoundManager.PlaySFX("Button");
		}
	}
	public void OnButtonClosePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Button");
		
		StopCoroutine("CoroutineContinueCounter");
		GameControl.Instance.Surrender();
	}
}
