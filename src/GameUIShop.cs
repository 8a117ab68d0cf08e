/*
 * Runs the gem shop panel. On wake it copies store prices from
 * JalnovexAndroidIAP.Instance.availableItemList onto matching IAP products. A purchase records the
 * product ID under the PlayerPrefs key "LastIAP" and buys the product. Gems are granted only after
 * the purchase is consumed, after which the key is set to "-1". Show and Hide slide the panel in
 * from the left and back out, and closing is handed to whatever closeAction the caller supplied.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Prime31;
using Shared;
using UnityEngine;

public class GameUIShop : JalnovexBehavior
{

	[HideInInspector][Header("UI")]
	public GameObject groupUI;
	[SerializeField]
	Transform tGroup;

	public bool IsShowing { get; private set; }

	[SerializeField]
	LocalizationNode LCK_Header;
	
	Action animationCallback;
	public ShopProduct[] products;
	public FreeGemElement freeGem;
	/// <summary>
	/// Invoked directly by the close button, so it must be assigned before the panel can be closed.
	/// </summary>
	public Action closeAction;
	
	void Awake()
	{
		GameUI<GameUIShop>.Instance = this;
		foreach(ShopProduct sProd in products){
			if(sProd.isIAP){
				foreach(GoogleSkuInfo skuInfo in JalnovexAndroidIAP.Instance.availableItemList)
				{
					if(sProd.productId == skuInfo.productId)
					{
						// Writes the localised price into the product's label, adding a space
						// after the currency code, so "USD1.99" becomes "USD 1.99". Products with
						// no matching store entry keep their existing label.
						sProd.priceBox.text = skuInfo.price.Replace(skuInfo.priceCurrencyCode, skuInfo.priceCurrencyCode + " ");
						break;
					}
				}
			}

		}
	}

	/// <summary>
	/// Shows this panel.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Show(Action callback = null)
	{
		if (IsShowing)
		{
			return;
		}
		IsShowing = true;
		animationCallback = callback;

		TweenShow();
	}

	/// <summary>
	/// Hides this panel.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Hide(Action callback = null)
	{
		if (!IsShowing)
		{
			return;
		}
		IsShowing = false;
		animationCallback = callback;

		TweenHide();
	}

	/// <summary>
	/// Updates UI to the currently chosen language and tier of localisation.
	/// </summary>
	public void UpdateLocalization()
	{
		LCK_Header.Set("SHOP_HEADER");
		freeGem.UpdateLocalization();
		foreach(ShopProduct shopProduct in products)
		{
			shopProduct.UpdateLocalization();
		}
	}

	public void OnButtonClosePressed()
	{
		if(GameUIManager.IsAnimating){
			return;
		}
		SoundManager.PlaySFX("Accept");
		closeAction();

	}
	
	public void OnButtonPurchasePressed(ShopProduct shopProduct)
	{
		if(GameUIManager.IsAnimating){
			return;
		}
		SoundManager.PlaySFX("Accept");
		if (shopProduct.isIAP)
		{
			// The product ID stays in "LastIAP" until a consume succeeds. The failure branch
			// relies on this to tell a purchase in progress from none.
			PlayerPrefs.SetString("LastIAP", shopProduct.productId);
			JalnovexAndroidIAP.Purchase(shopProduct.productId, delegate(bool isSuccess, GooglePurchase purchaseInfo) {
				if(isSuccess)
				{
					// Gems, the currency display, the local and online saves, and analytics are
					// all updated only when the consume succeeds. A failed consume leaves
					// "LastIAP" set.
					JalnovexAndroidIAP.Consume(shopProduct.productId, delegate(bool isSuccessConsumed, GooglePurchase consumeInfo) {
						if(isSuccessConsumed)
						{
							PlayerPrefs.SetString("LastIAP", "-1");
							Singleton<GameData>.Instance.AddGem(shopProduct.amountReceived);
							GameUI<GameUICurrency>.Instance.Refresh();
							Singleton<PlayerDataManager>.Instance.Save();
							Singleton<GameData>.Instance.SavePlayerDataToOnline();
							Singleton<GameAnalyticsManager>.Instance.TriggerdItemReceived(shopProduct.productId);
						}
					});
				}else{
					// When the purchase reports failure but "LastIAP" still holds an ID, the shop
					// queries purchases and then tries to consume this product anyway. It grants
					// the gems if that consume succeeds; a stored "-1" stops the branch.
					string lastIAP = PlayerPrefs.GetString("LastIAP", "-1");
					if(lastIAP == "-1")
						return;
					JalnovexAndroidIAP.Query(delegate(bool isSuccessQuery, List<GooglePurchase> purchaseItems) {
						JalnovexAndroidIAP.Consume(shopProduct.productId, delegate(bool isSuccessConsumed, GooglePurchase consumeInfo) {
							if(isSuccessConsumed)
							{
								PlayerPrefs.SetString("LastIAP", "-1");
								Singleton<GameData>.Instance.AddGem(shopProduct.amountReceived);
								GameUI<GameUICurrency>.Instance.Refresh();
								Singleton<PlayerDataManager>.Instance.Save();
								Singleton<GameData>.Instance.SavePlayerDataToOnline();
								Singleton<GameAnalyticsManager>.Instance.TriggerdItemReceived(shopProduct.productId);
							}
						});
					}, DataList.IAP_IDs);
				}
			});
			// Sent as soon as the purchase is started, before its result is known. Products that
			// are not IAP do nothing apart from the click sound.
			Singleton<GameAnalyticsManager>.Instance.TapBuyItem(shopProduct.productId);
		}
		
	}
	
	public void UpdateGiftTimer()
	{
		freeGem.UpdateGiftTimer();
	}

	/// <summary>
	/// Tweens in this panel.
	/// </summary>
	void TweenShow()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		// Starts the group 480 units to the left and slides it to x -16 over 0.2 s; TweenHide
		// reverses these positions.
		tGroup.localPosition = new Vector3(-480.0f, -6.0f, 0.0f);
		sequence.AppendCallback(delegate
														{
			groupUI.SetActive(true);
		});
		
		sequence.Append(tGroup.DOLocalMove(new Vector3(-16.0f, -6.0f, 0.0f), 0.2f, true));
		
		Action showCallback = animationCallback;
		if (showCallback != null)
		{
			sequence.AppendCallback(delegate
			{
				showCallback();
			});
		}
		sequence.AppendCallback(delegate
										{
			GameUIManager.StopAnimate();
		});
		sequence.PlayForward();
	}

	/// <summary>
	/// Tweens out this panel.
	/// </summary>
	void TweenHide()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tGroup.localPosition = new Vector3(-16.0f, -6.0f, 0.0f);
		sequence.Append(tGroup.DOLocalMove(new Vector3(-480.0f, -6.0f, 0.0f), 0.2f, true));
		
		Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});
		}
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

	void OnApplicationPause(bool pauseStatus)
	{
		// When the app resumes (pauseStatus false), the currency display is refreshed.
		if(!pauseStatus)
		{
			GameUI<GameUICurrency>.Instance.Refresh();
		}
	}
}
