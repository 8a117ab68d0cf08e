/*
 * Drives the free gem button in the shop. A claim grants the gems at once, then asks the server
 * for a fresh time; once GachaponGiftManager reports it, the routine stores the next claim time
 * and saves. UpdateGiftTimer switches the button between claimable and counting down.
 */
using System.Collections;
using UnityEngine;

public class FreeGemElement : JalnovexBehavior
{
    [SerializeField]
    private UIButton buttonFreeGift;
    [SerializeField]
    private UILabel labelGetGift;
    [SerializeField]
    private UILabel labelGiftTimer;
	[SerializeField]
	private GameObject overlayUnavailable;

	[SerializeField]
	private LocalizationNode LCK_PRODUCT_AMOUNT;
	[SerializeField]
	private LocalizationNode LCK_CLAIM_FREE_GIFT;
	[SerializeField]
	private LocalizationNode LCK_FREE;
	
	private void Awake()
	{
		GameUI<FreeGemElement>.Instance = this;
	}

	public void OnButtonFreeGemPressed()
    {
        // The sound plays even when the press is then ignored because UI is animating.
        SoundManager.PlaySFX("Accept");

		if (GameUIManager.IsAnimating)
			return;

		GameData.Instance.AddGem(DataList.FreeGemAmount);
		GameUI<GameUICurrency>.Instance.Refresh();

		// Clearing getServerTime before the request makes the routine below wait for this reply
		// instead of an older one.
		GachaponGiftManager.Instance.getServerTime = false;
		GachaponGiftManager.Instance.gemTimer = 0;
		GachaponGiftManager.Instance.realGemTimer = 0;
		GameServer.Instance.GetServerTime();
		GachaponGiftManager.Instance.UpdateServerTime();
		UpdateGemTimestamp();
    }

    private void UpdateGemTimestamp()
	{
		StartCoroutine(UpdateGemTimestampRoutine());
	}

	private IEnumerator UpdateGemTimestampRoutine()
	{
		// Polls every 0.1s with no limit, and nothing is saved until the flag is set.
		while(!GachaponGiftManager.Instance.getServerTime)
			yield return new WaitForSeconds(0.1f);

		// The next claim time is the server time plus FreeGemTime, stored as a string.
		PlayerDataManager.Instance.playerData.FreeGemTimeStamp = (GachaponGiftManager.Instance.GetServerTime() + DataList.FreeGemTime).ToString();
		GameControl.Instance.CheckMenuNotificationBadge();
		PlayerDataManager.Instance.Save();
		GameData.Instance.SavePlayerDataToOnline();

		GameAnalyticsManager.Instance.ShopTapDailyBonus();
	}

	public void UpdateGiftTimer()
	{
		if (GachaponGiftManager.Instance.getServerTime && GachaponGiftManager.Instance.CanGetFreeGem())
		{
			buttonFreeGift.isEnabled = true;
			labelGetGift.gameObject.SetActive(true);
			labelGiftTimer.gameObject.SetActive(false);
			overlayUnavailable.SetActive(false);
			GameControl.Instance.CheckMenuNotificationBadge();
		}
		else
		{
			buttonFreeGift.isEnabled = false;
			labelGetGift.gameObject.SetActive(false);
			overlayUnavailable.SetActive(true);

			// With no server time yet, the button stays disabled and the timer label is left as it
			// was.
			if(GachaponGiftManager.Instance.getServerTime)
			{
				labelGiftTimer.gameObject.SetActive(true);
				labelGiftTimer.text = GachaponGiftManager.Instance.GetStringTimeFreeGemLeft();
			}
		}
	}

	public void UpdateLocalization()
	{
		// The amount shown is the one that the claim grants.
		LCK_PRODUCT_AMOUNT.Set("SHOP_PRODUCT_AMOUNT", DataList.FreeGemAmount.ToString());
		LCK_FREE.Set("SYSTEM_FREE");
		LCK_CLAIM_FREE_GIFT.Set("SYSTEM_CLAIM");
	}
}
