/*
 * Shows and hides the medal counter panel, registered with GameUIManager as "Medals", and fills
 * its label from the player's saved medal count.
 */
using UnityEngine;

public class GameUIMedals : MonoBehaviour {
	
	[SerializeField] private Animator		anim;
	
	private System.Action 		animationCallback;
	private bool				isAnimate;
	
	[SerializeField] private UILabel	labelStar;
	
	private void Awake(){
		GameUI<GameUIMedals>.Instance = this;
	}
	public void Show () {
		if(isAnimate) return;
		if(GameUIManager.IsShowing("Medals")) return;
		
		isAnimate = true;
		
		GameUIManager.Show("Medals");
		GameUIManager.StartAnimate();
		
		// The label is refreshed before the show trigger so the count is current when the panel
		// appears. UpdateMedals is public, so it can also be called while the panel is visible.
		UpdateMedals();
		
		anim.SetTrigger("ShowMedals");
	}
	public void Hide () {
		if(isAnimate) return;
		if(!GameUIManager.IsShowing("Medals")) return;
		
		isAnimate = true;
		
		GameUIManager.Hide("Medals");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("HideMedals");
	}
	public void OnAnimationCallback(){
		if(animationCallback != null) animationCallback();
		
		isAnimate = false;
		GameUIManager.StopAnimate();
	}
	
	public void UpdateMedals(){
		labelStar.text = GameData.Instance.playerData.Medals.ToString();
	}
}
