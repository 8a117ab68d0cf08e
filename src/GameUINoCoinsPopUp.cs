using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// "Not enough coins" popup, opened from the level-up and recruit screens. The screen that opened it
/// sets currentScreen when it shows; GameControl sets closeAction, the way back after the popup.
/// </summary>
public class GameUINoCoinsPopUp : JalnovexBehavior
{
	public enum CurrentScreen
	{
		LevelUp,
		Recruit
	}

	[HideInInspector]
	public CurrentScreen currentScreen;

	public Action closeAction;

	public bool IsShowing { get; private set; }

	Action animationCallback;

	[SerializeField] LocalizationNode LCK_Header, LCK_Description, LCK_ButtonOkay;
	[SerializeField] UILabel coinsNeeded;

	[Header("UI")]
	[SerializeField] GameObject groupUI;
	[SerializeField] Transform tGroup;

	void Awake()
	{
		GameUI<GameUINoCoinsPopUp>.Instance = this;
	}

	public void Show(Action callback = null)
	{
		if (IsShowing)
			return;

		IsShowing = true;
		animationCallback = callback;

		int needed = CoinsNeeded();
		coinsNeeded.text = needed.ToString("#,##0");
		Singleton<GameAnalyticsManager>.Instance.TriggerNoCoinsPopupDisplay(currentScreen.ToString(), needed.ToString());

		TweenShow();
	}

	public void Hide(Action callback = null)
	{
		if (!IsShowing)
			return;

		IsShowing = false;
		animationCallback = callback;

		TweenHide();
	}

	/// <summary>
	/// Coins still missing for what the opening screen asked for: the level-up price, or a
	/// standard recruit.
	/// </summary>
	int CoinsNeeded()
	{
		int price = currentScreen == CurrentScreen.LevelUp ? GameUI<GameUILevelUp>.Instance.priceInCoins : Singleton<GachaponGiftManager>.Instance.GetGachaponPrize();
		return Mathf.Max(0, price - (int)Singleton<PlayerDataManager>.Instance.playerData.Coins);
	}

	public void UpdateLocalization()
	{
		LCK_Header.Set("NOCOINS_HEADER");
		LCK_Description.Set("NOCOINS_DESCRIPTION");
		LCK_ButtonOkay.Set("SYSTEM_OKAY");
	}

	public void OnButtonOkayPressed()
	{
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.HideNoCoinPopup();
	}

	void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence sequence = DOTween.Sequence();

		tGroup.localPosition = new Vector3(0, 200, 0);

		sequence.AppendCallback(() => groupUI.SetActive(true));
		sequence.Append(tGroup.DOLocalMove(Vector3.zero, 0.2f));

		Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback(() => showCallback());

		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}

	void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence sequence = DOTween.Sequence();

		sequence.Append(tGroup.DOLocalMove(new Vector3(0, 200, 0), 0.2f));

		Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback(() => hideCallback());

		sequence.AppendCallback(() => groupUI.SetActive(false));
		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}
}
