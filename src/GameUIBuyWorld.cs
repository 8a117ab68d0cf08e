/*
 * Runs the same show, hide and buy flow as the plane popup, but for a WorldProperty. Show fills
 * the header keys and the star and coin labels, registers the "Buy" panel and fires its own
 * animator trigger. OnAnimationFinish clears isAnimate, after which presses are accepted again.
 */
using UnityEngine;

public class GameUIBuyWorld : MonoBehaviour {
	
	[SerializeField] private Animator	anim;
	
	[SerializeField] private LocalizationKey LCK_Header1;
	[SerializeField] private LocalizationKey LCK_Header2;
	[SerializeField] private LocalizationKey LCK_Button;
	
	[SerializeField] private UILabel	labelWorldStar;
	[SerializeField] private UILabel	labelWorldCoin;
	
	private WorldProperty	worldBuy;
	
	private bool			isAnimate;
	
	private void Awake(){
		GameUI<GameUIBuyWorld>.Instance = this;
	}
	public void Show(WorldProperty world){
		if(isAnimate) return;
		isAnimate = true;
		
		worldBuy = world;
		
		LCK_Header1.Set("BUY_WORLD_HEADER_1");
		LCK_Header2.Set("BUY_PLANE_HEADER_2");		
		LCK_Button.Set("BUY_PLANE_BUTTON");
		
		labelWorldStar.text = world.unlockStars+"";
		labelWorldCoin.text = world.unlockCoins+"";
		
		GameUIManager.Show("Buy");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("ShowBuyWorld");
	}
	public void Hide(){
		if(isAnimate) return;
		isAnimate = true;
		
		GameUIManager.Hide("Buy");
		GameUIManager.StartAnimate();
		
		anim.SetTrigger("HideBuyWorld");
	}
	
	public void OnAnimationFinish(){
		if(!isAnimate) return;
        isAnimate = false;
		
		GameUIManager.StopAnimate();
	}
	
	public void OnButtonClosePressed(){
		// Both buttons ignore presses while this panel's flag is set or GameUIManager reports an
		// animation, so a click mid-transition does nothing.
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Button");
		GameControl.Instance.WorldBuyClose(worldBuy);
	}
	public void OnButtonBuyPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		// With fewer coins than the world's price, the press routes to GetMoreCoinFromWorld
		// instead of buying.
		if(GameData.Instance.playerData.Coins >= worldBuy.unlockCoins){
			SoundManager.PlaySFX("Accept");
			GameControl.Instance.WorldBuyButton(worldBuy);
		}else{
			SoundManager.PlaySFX("Button");
			GameControl.Instance.GetMoreCoinFromWorld();
		}
	}
}
