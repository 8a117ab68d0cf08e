/*
 * Shows the all-planes purchase offer inside the plane list. Set points this element's drag areas
 * at the plane-selection scroll view, then fills its text and state. Refresh enables the buy
 * button only when the offer is not yet owned, the store item is available, the network is up and
 * VersionControl.isLatest holds. In every other case the button is disabled and the widget is
 * shown. The buttons hand off to GameControl.
 */
using UnityEngine;

public class PlaneUnlockElement : MonoBehaviour 
{
	[SerializeField]
	UIButton buyButton;
	
	[SerializeField]
	GameObject widget;
	
	
	[SerializeField] LocalizationKey LCK_Header;
	[SerializeField] LocalizationKey LCK_Buy;
	
	[SerializeField]
	UIDragScrollView[] scrollview;
	
	void Awake () 
	{
		GameUI<PlaneUnlockElement>.Instance = this;
	}
	
	public void Set ()
	{
		foreach (UIDragScrollView sv in scrollview)
		{
			sv.scrollView = GameUI<GameUIPlaneSelection>.Instance.planeList.scrollview;
		}
		
		UpdateLocalization();
		Refresh();
	}
	
	public void Refresh ()
	{
		bool isOnline = NetworkAbility.isNetworkAvailable;
		bool isLatest = VersionControl.isLatest;
		
		// Ownership is checked first, so an owned offer stays disabled even when online.
		if (Singleton<GameData>.Instance.GetAchievement("NewAllPlanes", false))
		{
			buyButton.isEnabled = false;
			widget.SetActive(true);
		}
		else if (JalnovexAndroidIAP.IsItemAvailable("newallplane") && isOnline && isLatest)
		{
			buyButton.isEnabled = true;
			widget.SetActive(false);
		}
		else
		{
			buyButton.isEnabled = false;
			widget.SetActive (true);
		}
	}
	
	public void UpdateLocalization ()
	{
		LCK_Header.Set("STORE_ALLPLANES");
		
		// The price in the label is a fixed string passed into the localized text, not a value
		// read from the store.
		LCK_Buy.Set("STORE_BUTTON_PAY1", new string[] {"4.99"});
	}
	
	public void OnButtonUnlockClick ()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		
		Singleton<GameControl>.Instance.GetAllPlane();

		SoundManager.PlaySFX("Accept");
	}
	
	public void OnButtonNoBuyPressed ()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		
		SoundManager.PlaySFX("Accept");
		
		// The no-buy path picks one of three outcomes: AlreadyBuy if owned, NoBuy if online,
		// otherwise the no-internet message.
		if (Singleton<GameData>.Instance.GetAchievement("NewAllPlanes", false))
		{
			Singleton<GameControl>.Instance.AlreadyBuy();
		}
		else
		{
			if (NetworkAbility.isNetworkAvailable)
			{
				Singleton<GameControl>.Instance.NoBuy();
			}
			else
			{
				Singleton<GameControl>.Instance.ShowNoInternet();
			}
		}
	}
}
