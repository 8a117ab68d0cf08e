/*
 * Shows the recruit panel, which offers a standard recruit paid in coins and a premium recruit
 * paid in gems. Both prices are read from GachaponGiftManager each time the panel opens. Show
 * fills the price labels, slides the header, the two hangar groups and the buttons into place, and
 * marks the no-coins pop-up as opened from this screen. The buy handlers compare the player's
 * balance with the current price. With enough funds they move on to the hangar, passing a flag for
 * which recruit was chosen; otherwise they route to the no-coins pop-up for coins or the shop for
 * gems. Input is ignored while GameUIManager reports an animation.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GameUIRecruitPanel : JalnovexBehavior
{
	#region Variables
	private Action animationCallback;

	public UILabel standardPrice;
	[SerializeField] private UILabel premiumPrice;
	[SerializeField] private LocalizationNode LCK_Recruit;
    [SerializeField] private LocalizationNode LCK_Standard;
    [SerializeField] private LocalizationNode LCK_Premium;
    [SerializeField] private LocalizationNode LCK_ButtonBack;

	[Header("UI")]
	[SerializeField] private GameObject groupCenter;
	[SerializeField] private GameObject groupTopRight;

	[SerializeField] private Transform tHeader;
	[SerializeField] private Transform tGroupHangarLeft;
	[SerializeField] private Transform tGroupHangarRight;
	[SerializeField] private Transform tButtonClose;
    [SerializeField] private Transform tButtonBack;
    #endregion

    #region Properties
    public bool IsShowing
	{ 
		get; 
		private set; 
	}
	#endregion

	#region MonoBehaviour Methods
	void Awake () 
	{
		GameUI<GameUIRecruitPanel>.Instance = this;
	}
	#endregion

	#region Public Methods
	public void Show(Action callback = null)
	{
		// A second Show while the panel is visible returns at once, so prices are not refreshed
		// and the new callback is dropped.
		if (IsShowing)
		{
			return;
		}

		IsShowing = true;
		animationCallback = callback;

        // Prices are fetched again on every Show, so a price change in GachaponGiftManager appears
        // the next time the panel opens.
        standardPrice.text = GachaponGiftManager.Instance.GetGachaponPrize().ToString();
        premiumPrice.text = GachaponGiftManager.Instance.GetGachaponPremiumPrize().ToString();

        TweenShow();

        // This dereferences the no-coins pop-up's GameUI instance, so that pop-up must already be
        // registered when this panel is shown.
        GameUI<GameUINoCoinsPopUp>.Instance.currentScreen = GameUINoCoinsPopUp.CurrentScreen.Recruit;
    }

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

	public void UpdateLocalization()
	{
		LCK_Recruit.Set("PLANE_RECRUIT");
        LCK_Standard.Set("PLANE_STANDARD");
        LCK_Premium.Set("PLANE_PREMIUM");
        LCK_ButtonBack.Set("SYSTEM_BACK");
	}
    #endregion

    #region UI Event Handling
    public void OnButtonClosePressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.HideRecruitPanelFromInventory();
	}

    public void OnButtonBuyStandardPressed()
    {
        if (GameUIManager.IsAnimating)
        {
            return;
        }

        SoundManager.PlaySFX("Accept");

        // The test is strictly less-than, so an exact balance is enough. With 100 coins and a
        // price of 100, the purchase goes on to the hangar.
        if (PlayerDataManager.Instance.playerData.Coins < GachaponGiftManager.Instance.GetGachaponPrize())
        {
            GameControl.Instance.ShowNoCoinPopupFromPlaneRecruit();
        }
        else
        {
            // The flag is false here and true in the premium handler; that is the only difference
            // between the two hangar routes.
            GameControl.Instance.ShowHangarFromRecruitPanel(false);
        }      
    }

    public void OnButtonBuyPremiumPressed()
    {
        if (GameUIManager.IsAnimating)
        {
            return;
        }

        SoundManager.PlaySFX("Accept");

        // A shortage of gems leads to the shop instead of the no-coins pop-up used for coins. An
        // exact balance again passes.
        if (PlayerDataManager.Instance.playerData.Gems < GachaponGiftManager.Instance.GetGachaponPremiumPrize())
        {
            GameControl.Instance.ShowShopFromRecruitPanel();
        }
        else
        {
            GameControl.Instance.ShowHangarFromRecruitPanel(true);
        }     
    }
    #endregion

    #region Tween Animations
    private void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence seq = DOTween.Sequence();

		// Starting offsets: the header sits 150 units above its spot, the hangar groups 480 to
		// each side, the close button at x 25 instead of -25, and the back button at -150 instead
		// of -95.
		tHeader.localPosition = new Vector3(0, 150, 0);
		tGroupHangarLeft.localPosition = new Vector3(-480, 0, 0);
		tGroupHangarRight.localPosition = new Vector3(480, 0, 0);
		tButtonClose.localPosition = new Vector3(25, -40, 0);
        tButtonBack.localPosition = new Vector3(0, -150, 0);

        seq.AppendCallback(() => { groupCenter.SetActive(true); });
		seq.AppendCallback(() => { groupTopRight.SetActive(true); });
		// Durations differ: 0.35 s for the header, 0.3 s for the hangar groups and 0.25 s for the
		// buttons, all starting at 0. The appended callbacks therefore wait for the 0.35 s header
		// slide.
		seq.Insert(0, tHeader.DOLocalMove(new Vector3(0, 0, 0), 0.35f));
		// The hangar groups rest at x -55 and 55, 4 units below the origin. TweenHide starts from
		// these same values.
		seq.Insert(0, tGroupHangarLeft.DOLocalMove(new Vector3(-55, -4, 0), 0.3f));
		seq.Insert(0, tGroupHangarRight.DOLocalMove(new Vector3(55, -4, 0), 0.3f));
		seq.Insert(0, tButtonClose.DOLocalMove(new Vector3(-25, -40, 0), 0.25f));
        seq.Insert(0, tButtonBack.DOLocalMove(new Vector3(0, -95, 0), 0.25f));

        // Copied so the sequence keeps this Show's callback even if Hide replaces the field before
        // it fires.
        Action showCallback = animationCallback;
        if (showCallback != null)
		{
			seq.AppendCallback(() => { showCallback(); });
		}

		seq.AppendCallback(() => { GameUIManager.StopAnimate(); });

		seq.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence seq = DOTween.Sequence();

		// Snaps every element to its shown position first, so the slide-out always starts from the
		// resting layout.
		tHeader.localPosition = new Vector3(0, 0, 0);
		tGroupHangarLeft.localPosition = new Vector3(-55, -4, 0);
		tGroupHangarRight.localPosition = new Vector3(55, -4, 0);
		tButtonClose.localPosition = new Vector3(-25, -40, 0);
        tButtonBack.localPosition = new Vector3(0, -95, 0);


        seq.Insert(0, tHeader.DOLocalMove(new Vector3(0, 150, 0), 0.35f));
		seq.Insert(0, tGroupHangarLeft.DOLocalMove(new Vector3(-480, 0, 0), 0.3f));
		seq.Insert(0, tGroupHangarRight.DOLocalMove(new Vector3(480, 0, 0), 0.3f));
		seq.Insert(0, tButtonClose.DOLocalMove(new Vector3(25, -40, 0), 0.25f));
        seq.Insert(0, tButtonBack.DOLocalMove(new Vector3(0, -150, 0), 0.25f));

        Action hideCallback = animationCallback;
        if (hideCallback != null)
		{
			// Runs after the 0.35 s slide-out and before groupCenter and groupTopRight are
			// deactivated.
			seq.AppendCallback(() => { hideCallback(); });
		}

		seq.AppendCallback(() => { groupCenter.SetActive(false); });
		seq.AppendCallback(() => { groupTopRight.SetActive(false); });
		// The animation guard is lifted only after both groups are hidden.
		seq.AppendCallback(() => { GameUIManager.StopAnimate(); });

		seq.PlayForward();
	}
	#endregion
}
