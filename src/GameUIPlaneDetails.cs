/*
 * Shows the detail panel for one player plane. A caller assigns plane, then calls either Show
 * (inventory mode, with Sell) or ShowFromRecruit (reward mode, with only Okay). Both fill every
 * label through ConfigureDetails before sliding the panel in. ConfigureDetails looks up the
 * plane's static properties in GameData by PlaneID, and uses Level, LevelCap, Rank and MaxRank to
 * choose which of the Level Up and Rank Up buttons appear. Show, ShowFromRecruit and Hide toggle
 * IsShowing and ignore repeated calls. The button handlers ignore taps while
 * GameUIManager.IsAnimating is true; otherwise they forward to GameControl and log an analytics
 * event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class GameUIPlaneDetails : JalnovexBehavior
{
    /// <summary>
    /// Holds the callback from the last Show, ShowFromRecruit or Hide; each tween copies it when
    /// its sequence is built and runs it once the movement ends.
    /// </summary>
    private Action animationCallback;
    /// <summary>
    /// The owner of the panel supplies this and OnButtonClosePressed invokes it; when it is null
    /// the close button only plays the sound.
    /// </summary>
    public Action closeAction;
    #region Properties

    [HeaderAttribute("UI")]
    [SerializeField] private GameObject groupDetails;
    [SerializeField] private Transform tGroupDetails;

    [SerializeField] private GameObject buttonLevelUp;
    [SerializeField] private GameObject buttonRankUp;
    [SerializeField] private GameObject buttonSell;
    [SerializeField] private GameObject buttonOkay;

    [SerializeField] private LocalizationNode LCK_Rank;
    [SerializeField] private LocalizationNode LCK_Level;
    [SerializeField] private LocalizationNode LCK_Sell;
    [SerializeField] private LocalizationNode LCK_Okay;
    [SerializeField] private LocalizationNode LCK_PixelPower;
    [SerializeField] private LocalizationNode LCK_XP;
    [SerializeField] private LocalizationNode LCK_LevelUp;
    [SerializeField] private LocalizationNode LCK_RankUp;
    [SerializeField] private LocalizationNode LCK_Max;
    [SerializeField] private LocalizationNode LCK_Rarity;
    [SerializeField] private LocalizationNode LCK_FirstAtribute;
    [SerializeField] private LocalizationNode LCK_SecondAtribute;

    [HeaderAttribute("Plane Details")]
    [SerializeField] private UILabel planeName;
    [SerializeField] private UISprite planeSprite;
    [SerializeField] private List<UISprite> planeMaxRank;
    [SerializeField] private List<UISprite> planeRank;
    [SerializeField] private UILabel planeLevel;
    [SerializeField] private UILabel maxLevel;
    [SerializeField] private UIProgressBar experienceProgressBar;
    [SerializeField] private UILabel planePixelPower;
    [SerializeField] private UILabel firstAttribute;
    [SerializeField] private UILabel secondAttribute;
    [SerializeField] private UISprite XPBar;
    [SerializeField] private Color normalColor;
    [SerializeField] private Color maxLevelColor;
    [SerializeField] private Color lockedColor;

    /// <summary>
    /// Must be set before Show or ShowFromRecruit, since ConfigureDetails reads it at once; the
    /// button handlers also pass it on to GameControl.
    /// </summary>
    [HideInInspector] public PlayerPlane plane;
    /// <summary>
    /// Static data for plane, found by PlaneID in ConfigureDetails and used for the name, the
    /// sprite and the level-up analytics event.
    /// </summary>
    NewPlaneProperty planeProperty;

    #endregion
    #region UIManager

    public bool IsShowing { get; private set; }

    private void Awake()
    {
        // Registers this component as the shared instance that other code reaches through
        // GameUI<GameUIPlaneDetails>.Instance.
        GameUI<GameUIPlaneDetails>.Instance = this;
    }

    public void Show(Action callback = null)
    {
        // A second Show while the panel is already showing is ignored, callback included.
        if (IsShowing) { return; }
        IsShowing = true;
        animationCallback = callback;

        ConfigureDetails();

        // Level Up and Rank Up are left as ConfigureDetails chose them.
        buttonOkay.SetActive(false);
        buttonSell.SetActive(true);

        TweenShow();
    }

    public void ShowFromRecruit(Action callback = null)
    {
        if (IsShowing) { return; }
        IsShowing = true;
        animationCallback = callback;

        ConfigureDetails();

        // These lines run after ConfigureDetails, which would otherwise turn Level Up or Rank Up
        // back on; in reward mode only Okay remains.
        buttonOkay.SetActive(true);
        buttonLevelUp.SetActive(false);
        buttonRankUp.SetActive(false);
        buttonSell.SetActive(false);

        TweenShowAsReward();
    }

    public void Hide(Action callback = null)
    {
        if (!IsShowing) { return; }
        IsShowing = false;
        animationCallback = callback;

        TweenHide();
    }
	
    public void ConfigureDetails()
    {
        //get plane properties
        planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find(x => x.PlaneID == plane.PlaneID);

        // If the first attribute is unlocked the stored order is kept; otherwise Attributes[1] is
        // listed first and the locked Attributes[0] second. Attributes needs at least two entries.
        if (plane.Attributes[0].IsUnlocked)
        {
            LCK_FirstAtribute.Set(plane.Attributes[0].attribute.ToFriendlyString());
            LCK_SecondAtribute.Set(plane.Attributes[1].attribute.ToFriendlyString());

            firstAttribute.text = GetAttributeBonus(firstAttribute, plane.Attributes[0]) + " " + LCK_FirstAtribute.cacheText;
            secondAttribute.text = GetAttributeBonus(secondAttribute, plane.Attributes[1]) + " " + LCK_SecondAtribute.cacheText;
        }
        else
        {
            LCK_FirstAtribute.Set(plane.Attributes[1].attribute.ToFriendlyString());
            LCK_SecondAtribute.Set(plane.Attributes[0].attribute.ToFriendlyString());

            firstAttribute.text = GetAttributeBonus(firstAttribute, plane.Attributes[1]) + " " + LCK_FirstAtribute.cacheText;
            secondAttribute.text = GetAttributeBonus(secondAttribute, plane.Attributes[0]) + " " + LCK_SecondAtribute.cacheText;
        }


        // Experience Bar
        if (plane.Level < plane.LevelCap)
        {
            // Below the cap the plane can still level: Level Up shows and the bar fills by
            // Experience / ExperienceForLevel, so 30 of 120 gives 0.25 and 150 of 120 clamps to 1.
            // If Level ever exceeds LevelCap, neither branch runs and these widgets keep their
            // previous state.
            buttonRankUp.SetActive(false);
            buttonLevelUp.SetActive(true);

            LCK_XP.gameObject.SetActive(true);
            maxLevel.gameObject.SetActive(false);
            XPBar.color = normalColor;

            // The XP text is built from LCK_XP.cacheText with the current / needed string passed
            // in, for example "30 / 120".
            LCK_XP.text = LCK_XP.ProcessLocalizedString(LCK_XP.cacheText, string.Format("{0} / {1}", plane.Experience, plane.ExperienceForLevel));
            experienceProgressBar.value = Mathf.Clamp01((float)plane.Experience / plane.ExperienceForLevel);

        }
        else if (plane.Level == plane.LevelCap)
        {
            // if the plane is max rank, we don't want to show anything for rank up
            if (plane.Rank == plane.MaxRank)
            {
                buttonRankUp.SetActive(false);
                buttonLevelUp.SetActive(false);
            }
            // otherwise, we can rank up the plane.
            else
            {
                buttonRankUp.SetActive(true);
                buttonLevelUp.SetActive(false);
            }

            // At the cap the XP text gives way to the max-level label, and the bar is drawn full
            // in maxLevelColor.
            LCK_XP.gameObject.SetActive(false);
            maxLevel.gameObject.SetActive(true);

            XPBar.color = maxLevelColor;

            experienceProgressBar.value = 1;
        }

        //plane info
        planeName.text = planeProperty.PlaneNameKey;

        // Rarity and the attribute names are set from plane data on every call rather than in
        // UpdateLocalization.
        LCK_Rarity.Set(plane.Rarity);
        planeSprite.spriteName = planeProperty.PlaneName;
        planeLevel.text = string.Format("{0} / {1}", plane.Level, plane.LevelCap);
        // N1 gives one decimal place, so a PixelPower of 2.5 shows as X2.5.
        planePixelPower.text = string.Format("X{0}", plane.PixelPower.ToString("N1"));
        

        //show a star for each rank the plane can reach and for each rank it has
        for (int i = 0; i < planeMaxRank.Count; i++)
        {
            // planeRank is indexed with planeMaxRank's count, so it must hold at least as many
            // entries. With MaxRank 3 and Rank 2, planeMaxRank entries 0 to 2 and planeRank
            // entries 0 and 1 are active.
            planeMaxRank[i].gameObject.SetActive(i < plane.MaxRank);
            planeRank[i].gameObject.SetActive(i < plane.Rank);
        }
    }

    /// <summary>
    /// Assigns keys for the fixed captions; the rarity and attribute labels are filled in
    /// ConfigureDetails instead.
    /// </summary>
    public void UpdateLocalization()
    {
        LCK_Rank.Set("PLANE_RANK");
        LCK_Level.Set("PLANE_LEVEL");
        LCK_Sell.Set("SYSTEM_SELL");
        LCK_Okay.Set("SYSTEM_OKAY");
        LCK_PixelPower.Set("PLANE_PIXEL_POWER");
        LCK_LevelUp.Set("PLANE_LEVEL_UP");
        LCK_RankUp.Set("PLANE_RANK_UP");
        LCK_Max.Set("SYSTEM_MAX");
        LCK_XP.Set("PLANE_XP");
    }

    #endregion

    #region UI Events

    public void OnButtonLevelUpPressed()
    {
        // Taps during any UI animation are dropped; every handler below uses the same guard.
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowLevelUpFromDetails(plane);
        Singleton<GameAnalyticsManager>.Instance.InventoryTapLevelUp(planeProperty);
    }

    public void OnButtonRankUpPressed()
    {
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowRankUpFromDetails(plane);
        Singleton<GameAnalyticsManager>.Instance.InventoryTapRankUp();
    }

    public void OnButtonSellPressed()
    {
        if (GameUIManager.IsAnimating) { return; }

        // When the player owns only one plane the tap is ignored without a sound, so the last
        // plane cannot be offered for sale.
        if (Singleton<PlayerDataManager>.Instance.playerData.PlaneList.Count == 1)
        {
            return;
        }

        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowConfirmationFromDetails(plane);
        Singleton<GameAnalyticsManager>.Instance.InventorySellPlane();
    }

    public void OnButtonClosePressed()
    {
        if (GameUIManager.IsAnimating) { return; }
        SoundManager.PlaySFX("Accept");

        if (closeAction != null)
            closeAction();
    }

    #endregion
    #region Utilities

    /// <summary>
    /// Builds the "+value" prefix for one attribute and, as a side effect, colors its label.
    /// FuelPerTank and ScorePerCoin show the bare value and the others a percent, so a value of 5
    /// gives "+5" or "+5%".
    /// </summary>
    string GetAttributeBonus(UILabel label, PlaneAttribute att)
    {
        var val = plane.CalculateAttributeChance(att.attribute, true);
        var bonusText = string.Empty;

        if (att.attribute == PlaneAttributeType.FuelPerTank || att.attribute == PlaneAttributeType.ScorePerCoin)
        {
            bonusText = val.ToString();
        }
        else
        {
            bonusText = val + "%";
        }

        // The locked color applies only while the attribute is locked and the plane is at rank 1;
        // at higher ranks a locked attribute is drawn white.
        label.color = (!att.IsUnlocked && plane.Rank == 1) ? lockedColor : Color.white;

        return "+" + bonusText;
    }

    #endregion

    #region Tweens

    private void TweenShow()
    {
    	GameUIManager.StartAnimate();

        Sequence mySequence = DOTween.Sequence();

        // The panel starts off to the left at x -480 and slides to x 0 in 0.3 s with pixel
        // snapping; the first step activates it.
        tGroupDetails.localPosition = new Vector3(-480f, -6f, 0f);

        mySequence.AppendCallback(() => { groupDetails.SetActive(true); });
        mySequence.Append(tGroupDetails.DOLocalMove(new Vector3(0f, -6f, 0f), 0.3f, true));
        // Copied to a local so that a later Show or Hide replacing animationCallback does not
        // change what this sequence calls.
        Action showCallback = animationCallback;
        if (showCallback != null) mySequence.AppendCallback(() => { showCallback(); });
        // StopAnimate comes last, so the buttons stay blocked until the callback has run.
        mySequence.AppendCallback(() => { GameUIManager.StopAnimate(); });

        mySequence.PlayForward();
    }

    private void TweenShowAsReward()
    {
        GameUIManager.StartAnimate();

        Sequence mySequence = DOTween.Sequence();

        // The panel drops from y 240 to -6, overshoots up to 14 and settles at -6, taking 0.4 s in
        // all.
        tGroupDetails.localPosition = new Vector3(0f, 240f, 0f);

        mySequence.AppendCallback(() => { groupDetails.SetActive(true); });
        mySequence.Append(tGroupDetails.DOLocalMove(new Vector3(0f, -6f, 0f), 0.2f, true));
        mySequence.Append(tGroupDetails.DOLocalMove(new Vector3(0f, 14f, 0f), 0.1f, true));
        mySequence.Append(tGroupDetails.DOLocalMove(new Vector3(0f, -6f, 0f), 0.1f, true));

        Action showCallback = animationCallback;
        if (showCallback != null) mySequence.AppendCallback(() => { showCallback(); });
        mySequence.AppendCallback( () => { GameUIManager.StopAnimate(); } );

        mySequence.PlayForward();
    }
    
    private void TweenHide()
    {
        GameUIManager.StartAnimate();

        Sequence mySequence = DOTween.Sequence();

        tGroupDetails.localPosition = new Vector3(0f, -6f, 0f);

        mySequence.Append(tGroupDetails.DOLocalMove(new Vector3(-480f, -6f, 0f), 0.3f, true));
        Action hideCallback = animationCallback;
        // The callback runs while the panel is still active, and only afterwards is it
        // deactivated.
        if (hideCallback != null) mySequence.AppendCallback(() => { hideCallback(); });
        mySequence.AppendCallback(() => { groupDetails.SetActive(false); });
        mySequence.AppendCallback( () => { GameUIManager.StopAnimate(); } );

        mySequence.PlayForward();
    }

    #endregion
}//CLASS
