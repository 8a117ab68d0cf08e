/*
 * Drives the purchase popup for a locked plane. Show fills the header and the medal and coin price
 * labels from a PlaneProperty, registers the "Buy" panel with GameUIManager and fires the show
 * trigger, and Hide reverses this. The isAnimate flag is set by Show and Hide and cleared only in
 * OnAnimationFinish, so every other entry point returns early while a transition runs. Both
 * buttons hand the remembered plane to GameControl.
 */
using UnityEngine;

public class GameUIBuyPlane : MonoBehaviour {
	
	[SerializeField] private Animator	anim;
	
	[SerializeField] private GameObject	header;
	[SerializeField] private GameObject	headerCustom;
	
	[SerializeField] private LocalizationKey LCK_Header1;
	[SerializeField] private LocalizationKey LCK_Header2;
	[SerializeField] private LocalizationKey LCK_HeaderCustom;
	[SerializeField] private LocalizationKey LCK_Button;
	
	[SerializeField] private UILabel	labelPlaneMedal;
	[SerializeField] private UILabel	labelPlaneCoin;
	
	private PlaneProperty	planeBuy;
	
	private bool			isAnimate;
	
	private void Awake(){
		GameUI<GameUIBuyPlane>.Instance = this;
	}
	public void Show(PlaneProperty plane){
		if(isAnimate) return;
		isAnimate = true;
		
		planeBuy = plane;
		
		// Planes with an unlock condition swap the two-line header for a single header whose text
		// key comes from the plane itself.
		if(plane.isConditionUnlock){
			header.SetActive(false);
			headerCustom.SetActive(true);
			LCK_HeaderCustom.Set(plane.conditionUnlockKey);
		}else{
			header.SetActive(true);
			headerCustom.SetActive(false);
			LCK_Header1.Set("BUY_PLANE_HEADER_1");
			LCK_Header2.Set("BUY_PLANE_HEADER_2");
		}
		LCK_Button.Set("BUY_PLANE_BUTTON");
		
		labelPlaneMedal.text = plane.unlockStars+"";
		labelPlaneCoin.text = plane.unlockCoins+"";
		
		GameUIManager.Show("Buy");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("ShowBuyPlane");
	}
	public void Hide(){
		if(isAnimate) return;
		isAnimate = true;
		
		GameUIManager.Hide("Buy");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("HideBuyPlane");
	}
	
	public void OnAnimationFinish(){
		if(!isAnimate) return;
        isAnimate = false;
		
		GameUIManager.StopAnimate();
	}
	
	public void OnButtonClosePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Button");
		GameControl.Instance.PlaneBuyClose(planeBuy);
	}
	public void OnButtonBuyPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		// Only coins are compared here; the medal count shown in the label is not checked. Equal
		// values pass, so 100 coins against a price of 100 goes to PlaneBuyButton.
		if(GameData.Instance.playerData.Coins >= planeBuy.unlockCoins){
			SoundManager.PlaySFX("Accept");
			GameControl.Instance.PlaneBuyButton(planeBuy);
		}else{
			SoundManager.PlaySFX("Button");
			GameControl.Instance.GetMoreCoinFromPlane();
		}
	}
}
