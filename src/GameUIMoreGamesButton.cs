/*
 * Controls the single button that leads to the more-games panel. Show and Hide animate it in and
 * out under the "MoreGamesButton" name in GameUIManager, and a press asks GameControl to open the
 * panel.
 */
using UnityEngine;

public class GameUIMoreGamesButton : MonoBehaviour {
	
	[SerializeField] private Animator		anim;
	
	private System.Action 		animationCallback;
	private bool				isAnimate;
	
	[SerializeField] private LocalizationKey LCK_ButtonText;
	
	private void Awake(){
		GameUI<GameUIMoreGamesButton>.Instance = this;
	}
	public void Show () {
		if(isAnimate) return;
		if(GameUIManager.IsShowing("MoreGamesButton")) return;
		
		isAnimate = true;
		
		GameUIManager.Show("MoreGamesButton");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("ShowMoreGamesButton");
	}
	public void Hide () {
		if(isAnimate) return;
		if(!GameUIManager.IsShowing("MoreGamesButton")) return;
		
		isAnimate = true;
		
		GameUIManager.Hide("MoreGamesButton");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("HideMoreGamesButton");
	}
	public void OnAnimationCallback(){
		if(animationCallback != null) animationCallback();
		
		isAnimate = false;
		GameUIManager.StopAnimate();
	}
	public void UpdateLocalization(){
		LCK_ButtonText.Set("MOREGAME_BUTTON");
	}
	
	/// <summary>
	/// Presses are dropped while this button or GameUIManager is animating, so a tap during its
	/// show or hide animation does nothing.
	/// </summary>
	public void OnButtonPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.MoreGames();
	}
}
