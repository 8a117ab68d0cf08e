/*
 * Shows and hides the cross-promotion panel, registered with GameUIManager as "MoreGames". Its
 * buttons either close it through GameControl or open a store page for another game. The isAnimate
 * flag set by Show and Hide is cleared in OnAnimationCallback, which also releases GameUIManager's
 * animation state.
 */
using UnityEngine;

public class GameUIMoreGames : MonoBehaviour {
	
	[SerializeField] private Animator		anim;
	
	private System.Action 		animationCallback;
	private bool				isAnimate;
	
	[SerializeField] private LocalizationKey LCK_Header;
	
	private void Awake(){
		GameUI<GameUIMoreGames>.Instance = this;
	}
	public void Show () {
		if(isAnimate) return;
		if(GameUIManager.IsShowing("MoreGames")) return;
		
		isAnimate = true;
		
		GameUIManager.Show("MoreGames");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("ShowMoreGames");
	}
	public void Hide () {
		if(isAnimate) return;
		if(!GameUIManager.IsShowing("MoreGames")) return;
		
		isAnimate = true;
		
		GameUIManager.Hide("MoreGames");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("HideMoreGames");
	}
	public void OnAnimationCallback(){
		// This handler has no isAnimate check of its own, so every call clears the flag and calls
		// StopAnimate.
		if(animationCallback != null) animationCallback();
		
		isAnimate = false;
		GameUIManager.StopAnimate();
	}
	public void UpdateLocalization(){
		LCK_Header.Set("MOREGAME_BUTTON");
	}
	
	//**********************************************************************
	// Regular Item
	//**********************************************************************
	public void OnButtonClosePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Button");
		GameControl.Instance.CloseMoreGames();
	}
	
	// Cross Promote Buttons
	public void OnRetryRunPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");		
		// Each promote button passes a fixed store address to Application.OpenURL and changes no
		// panel state.
		Application.OpenURL("market://details?id=com.obsario.retryrun");
	}
	public void OnRetroBirdPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		Application.OpenURL("market://details?id=com.obsario.retrobird");
	}
	public void OnRetroTapFlyPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		Application.OpenURL("market://details?id=com.obsario.retrotapandfly");
	}
}
