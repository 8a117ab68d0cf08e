/*
 * Runs the coin store popup. Show and Hide register the "GetCoin" panel with GameUIManager and
 * play the animator, Refresh enables or greys out each offer, UpdateLocalization fills the texts,
 * and the button handlers forward each choice to GameControl after a sound. isAnimate is set by
 * Show and Hide and cleared only in OnAnimationCallback; while it is set, every handler returns at
 * once. Refresh reads the current network, version, ad-cache and ownership state, so calling it
 * again updates the buttons in place.
 */
using UnityEngine;

public class GameUIGetCoins : MonoBehaviour {
	
	[SerializeField] private Animator		anim;

	private System.Action			animationCallback;
	private bool					isAnimate;
	
	/// <summary>
	/// Each offer button is paired with a widgetNo object below, and Refresh shows that object
	/// whenever it disables the button.
	/// </summary>
	[SerializeField] private UIButton	buttonGetFreeCoin;
	[SerializeField] private UIButton	buttonGet25Coin;
	[SerializeField] private UIButton	buttonGet100Coin;
	[SerializeField] private UIButton	buttonGet400Coin;
	[SerializeField] private UIButton	buttonGetRemoveAds;
	[SerializeField] private UIButton	buttonUnlockAllPlanes;
		
	[SerializeField] private GameObject	widgetNoFreeCoin;
	[SerializeField] private GameObject	widgetNo25Coin;
	[SerializeField] private GameObject	widgetNo100Coin;
	[SerializeField] private GameObject	widgetNo400Coin;
	[SerializeField] private GameObject	widgetNoRemoveAds;
	[SerializeField] private GameObject	widgetNoUnlockAllPlanes;
	
	[SerializeField] private UIButton	mButtonFacebook;
	[SerializeField] private UIButton	mButtonRestore;
	
	[SerializeField] private LocalizationKey LCK_Header;
	
	[SerializeField] private LocalizationKey LCK_Get1Coin;
	[SerializeField] private LocalizationKey LCK_Get1CoinButton;
	
	[SerializeField] private LocalizationKey LCK_Get25Coin;
	[SerializeField] private LocalizationKey LCK_Get25CoinButton;
	
	[SerializeField] private LocalizationKey LCK_Get100Coin;
	[SerializeField] private LocalizationKey LCK_Get100CoinButton;
	
	[SerializeField] private LocalizationKey LCK_Get400Coin;
	[SerializeField] private LocalizationKey LCK_Get400CoinButton;
	
	[SerializeField] private LocalizationKey LCK_RemoveAds;
	[SerializeField] private LocalizationKey LCK_RemoveAdsButton;
	
	[SerializeField] private LocalizationKey LCK_UnlockAllPlanes;
	[SerializeField] private LocalizationKey LCK_UnlockAllPlanesButton;
	
	[SerializeField] private LocalizationKey LCK_HeaderItemManaged;
	[SerializeField] private LocalizationKey LCK_HeaderItemCoins;
	
	[SerializeField] private LocalizationKey LCK_FacebookLike;
	[SerializeField] private LocalizationKey LCK_RestoreIAP;
	
	/// <summary>
	/// These are snapshots taken at the start of Refresh and read only by its paid-offer checks;
	/// the NoBuy handlers query NetworkAbility directly instead.
	/// </summary>
	bool isAvailable;
	bool isLatest;
	
	private void Awake(){
		GameUI<GameUIGetCoins>.Instance = this;
	}
	public void Show(System.Action callback=null){
		if(isAnimate) return;
		if(GameUIManager.IsShowing("GetCoin")) return;
		
		isAnimate = true;
		animationCallback = callback;
		
		GameUIManager.Show("GetCoin");
		GameUIManager.StartAnimate();
		anim.SetTrigger("ShowGetCoin");
	}
	public void Hide(System.Action callback=null){
		if(isAnimate) return;
		if(!GameUIManager.IsShowing("GetCoin")) return;
		
		isAnimate = true;
		animationCallback = callback;		
		
		GameUIManager.Hide("GetCoin");
		GameUIManager.StartAnimate();
		anim.SetTrigger("HideGetCoin");
	}
	public void OnAnimationCallback(){
		if(!isAnimate) return;
		isAnimate = false;
		
		// Neither Show, Hide nor this method clears the stored callback, so it stays until the
		// next Show or Hide replaces it.
		if(animationCallback != null) animationCallback();
		
		GameUIManager.StopAnimate();
	}
	public void Refresh(){
		// Network availability and version status are read once here and then combined with each
		// store item's availability below.
		isAvailable = NetworkAbility.isNetworkAvailable;
		isLatest = VersionControl.isLatest;
		
		GameData gdata = GameData.Instance;
		
		// Refresh Free Button
		if(JalnovexUnityAds.Instance.isCacheVideoAds){
			// The free button is enabled only while a video ad is cached; network and version
			// state are not checked for it.
			buttonGetFreeCoin.isEnabled = true;
			widgetNoFreeCoin.SetActive(false);
		}else{
			buttonGetFreeCoin.isEnabled = false;
			widgetNoFreeCoin.SetActive(true);
		}
		
		// Refresh Facebook Button
		if(gdata.GetAchievement("FacebookLike",false)){
			// Once the FacebookLike achievement is recorded, the button stays disabled, and this
			// button has no widgetNo overlay.
			mButtonFacebook.isEnabled = false;
		}else{
			mButtonFacebook.isEnabled = true;
		}
		
		// Refresh Restore Button
		mButtonRestore.gameObject.SetActive(false);
		
		// Refresh 25 Coins Button
		if(JalnovexAndroidIAP.IsItemAvailable("new25coins") && isAvailable && isLatest){
			// A paid coin pack is offered only when all three hold: the store item is available,
			// the network is up and isLatest is true. If any is false, the button is disabled and
			// the overlay is shown.
			buttonGet25Coin.isEnabled = true;
			widgetNo25Coin.SetActive(false);
		}else{
			buttonGet25Coin.isEnabled = false;
			widgetNo25Coin.SetActive(true);
		}
		
		// Refresh 100 Coins Button
		if(JalnovexAndroidIAP.IsItemAvailable("new100coins") && isAvailable && isLatest){
			buttonGet100Coin.isEnabled = true;
			widgetNo100Coin.SetActive(false);
		}else{
			buttonGet100Coin.isEnabled = false;
			widgetNo100Coin.SetActive(true);
		}
		
		// Refresh 400 Coins Button
		if(JalnovexAndroidIAP.IsItemAvailable("new400coins") && isAvailable && isLatest){
			buttonGet400Coin.isEnabled = true;
			widgetNo400Coin.SetActive(false);
		}else{
			buttonGet400Coin.isEnabled = false;
			widgetNo400Coin.SetActive(true);
		}
		
		// Refresh Remove Ads Button
		if(GameData.Instance.GetAchievement("RemoveAds",false)){
			// Ownership is checked before availability, so a player who already owns this keeps a
			// disabled button even when the store item could be bought.
			buttonGetRemoveAds.isEnabled = false;
			widgetNoRemoveAds.SetActive(true);	
		}else if(JalnovexAndroidIAP.IsItemAvailable("newremoveads") && isAvailable && isLatest){
			buttonGetRemoveAds.isEnabled = true;
			widgetNoRemoveAds.SetActive(false);
		}else{
			buttonGetRemoveAds.isEnabled = false;
			widgetNoRemoveAds.SetActive(true);
		}
		
		// Refresh All Planes Button
		if(GameData.Instance.GetAchievement("NewAllPlanes",false)){
			// This follows the same order as Remove Ads: an owned NewAllPlanes achievement wins
			// over any availability check.
			buttonUnlockAllPlanes.isEnabled = false;
			widgetNoUnlockAllPlanes.SetActive(true);
		}else if(JalnovexAndroidIAP.IsItemAvailable("newallplane") && isAvailable && isLatest){
			buttonUnlockAllPlanes.isEnabled = true;
			widgetNoUnlockAllPlanes.SetActive(false);
		}else{
			buttonUnlockAllPlanes.isEnabled = false;
			widgetNoUnlockAllPlanes.SetActive(true);
		}
	}
	public void UpdateLocalization(){
		// Only keys are set here; counts and prices go in as a second argument, so the 25, 100 and
		// 400 packs reuse one progress key with different numbers.
		LCK_Header.Set("STORE_HEADER");
		
		LCK_Get1Coin.Set("STORE_FREE","1");
		LCK_Get1CoinButton.Set("STORE_BUTTON_FREE");
		
		LCK_Get25Coin.Set("ACHIEVE_TOTALCOINS_PROGRESS","25");
		// The price strings are fixed in this method rather than read from the store.
		LCK_Get25CoinButton.Set("STORE_BUTTON_PAY1","0.99");
		
		LCK_Get100Coin.Set("ACHIEVE_TOTALCOINS_PROGRESS","100");
		LCK_Get100CoinButton.Set("STORE_BUTTON_PAY1","2.99");
		
		LCK_Get400Coin.Set("ACHIEVE_TOTALCOINS_PROGRESS","400");
		LCK_Get400CoinButton.Set("STORE_BUTTON_PAY1","9.99");
		
		LCK_RemoveAds.Set("STORE_REMOVEAD");
		LCK_RemoveAdsButton.Set("STORE_BUTTON_PAY1","2.99");
		
		LCK_UnlockAllPlanes.Set("STORE_ALLPLANES");
		LCK_UnlockAllPlanesButton.Set("STORE_BUTTON_PAY1","4.99");
		
		LCK_HeaderItemManaged.Set("STORE_ITEM_MANAGED");
		LCK_HeaderItemCoins.Set("COINS");
		
		LCK_FacebookLike.Set("STORE_FACEBOOK_SHARE");
	}
	
	//**********************************************************************
	// CLOSE
	//**********************************************************************
	public void OnButtonClosePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Button");
		
		// Outside gameplay the popup simply closes; during gameplay ContinueReturn is used
		// instead.
		if(!NewGameManager.Instance.IsInGameplay){
			// Close Popup
			GameControl.Instance.CloseUI();
		}else{
			// Close Popup & Continue
			GameControl.Instance.ContinueReturn();
		}
	}
	
	//**********************************************************************
	// Regular Item
	//**********************************************************************
	public void OnButtonGetFreeCoinPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		// The ad-cache check lives in Refresh, and this handler calls GetFreeCoins without
		// checking it again.
		GameControl.Instance.GetFreeCoins();
	}
	public void OnButtonNoAdsPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.NoAds();		
	}
	
	//**********************************************************************
	// In App Purchase Item
	//**********************************************************************
	public void OnButtonNoBuyCoinsPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		
		// The coin packs have no ownership check, so only the network decides between NoBuy and
		// the no-internet message.
		if(NetworkAbility.isNetworkAvailable) GameControl.Instance.NoBuy();
		else GameControl.Instance.ShowNoInternet();
	}
	public void OnButtonNoBuyRemoveAdsPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		
		// This is a three-way choice: an owned RemoveAds achievement gives AlreadyBuy, otherwise a
		// live network gives NoBuy, otherwise the no-internet message.
		if(GameData.Instance.GetAchievement("RemoveAds",false)){
			GameControl.Instance.AlreadyBuy();
		}else if(NetworkAbility.isNetworkAvailable){
			GameControl.Instance.NoBuy();	
		}else{
			GameControl.Instance.ShowNoInternet();
		}
	}
	public void OnButtonNoBuyAllPlanesPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		
		// This uses the same order as the Remove Ads handler, keyed on NewAllPlanes.
		if(GameData.Instance.GetAchievement("NewAllPlanes",false)){
			GameControl.Instance.AlreadyBuy();
		}else if(NetworkAbility.isNetworkAvailable){
			GameControl.Instance.NoBuy();
		}else{
			GameControl.Instance.ShowNoInternet();
		}
	}
	public void OnButtonNoBuyAllWorldsPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		
		// This uses the same order again, keyed on the NewAllWorlds achievement.
		if(GameData.Instance.GetAchievement("NewAllWorlds",false)){
			GameControl.Instance.AlreadyBuy();
		}else if(NetworkAbility.isNetworkAvailable){
			GameControl.Instance.NoBuy();
		}else{
			GameControl.Instance.ShowNoInternet();
		}
	}
	public void OnButtonGet25CoinPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		// The purchase handlers rely on the enabled state that Refresh set and forward straight to
		// GameControl without their own network check.
		GameControl.Instance.Get25Coins();
	}
	public void OnButtonGet100CoinPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.Get100Coins();
	}
	public void OnButtonGet400CoinPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.Get400Coins();
	}
	public void OnButtonGetRemoveAdsPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.GetRemoveAds();
	}
	public void OnButtonAllPlanePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.GetAllPlane();
	}
	
	//**********************************************************************
	// Misc
	//**********************************************************************
	public void OnButtonFacebookLikePressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		// This button's enabled state comes from the FacebookLike achievement read in Refresh.
		GameControl.Instance.OpenLinkToFacebook();						
	}
	public void OnButtonGoogleReviewPressed(){
		if(isAnimate) return;
		if(GameUIManager.IsAnimating) return;
		
		SoundManager.PlaySFX("Accept");
		
		// Like the other handlers, it is ignored during any animation and then hands the store
		// link to GameControl.
		GameControl.Instance.OpenLinkToGooglePlayStore();
	}
	public void OnButtonRestorePurchasePressed(){
		
	}
}
