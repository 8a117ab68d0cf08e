/*
 * Drives the home screen's side menu: a column of mode and feature buttons, each with a
 * notification badge, that slides in and out. Show and Hide flip IsShowing, store the caller's
 * callback and run a DOTween sequence wrapped in GameUIManager.StartAnimate and StopAnimate. Every
 * button handler returns early while GameUIManager.IsAnimating is set, so taps during a slide are
 * ignored. Badge state lives only in each badge object's active flag, which the hasShow properties
 * read back for analytics, and the handlers pass the actual screen changes to the GameControl
 * singleton.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GameUISideMenu : JalnovexBehavior
{
    /// <summary>
    /// Callback for the next slide, set by Show or Hide and copied into a local when the sequence
    /// is built, so a later call replacing it does not change a sequence already running.
    /// </summary>
    private Action animationCallback;

    [SerializeField] private GameObject notificationModeQuest;
    [SerializeField] private GameObject notificationModeSurvival;
    [SerializeField] private GameObject notificationRanking;
    [SerializeField] private GameObject notificationAchievement;
    [SerializeField] private GameObject notificationOption;
    [SerializeField] private GameObject notificationShop;
    [SerializeField] private GameObject notificationPlaneInventory;
    [SerializeField] private GameObject buttonQuestMode;
    [SerializeField] private GameObject buttonSurvivalMode;

    [Header("UI")]
    [SerializeField] private GameObject groupUIBottomLeft;
    [SerializeField] private GameObject groupUIBottomRight;
    [SerializeField] private Transform tButtonModeQuest;
    [SerializeField] private Transform tButtonModeSurvival;
    [SerializeField] private Transform tButtonPlaneInventory;
    [SerializeField] private Transform tButtonLeaderBoard;
    [SerializeField] private Transform tButtonAchievement;
    [SerializeField] private Transform tButtonShop;
    [SerializeField] private Transform tButtonOption;

    public bool IsShowing { get; private set; }

    /// <summary>
    /// Badge visibility is read straight from the badge object's activeSelf, so it reflects the
    /// last Toggle call or the scene's initial state; there is no separate flag to keep in sync.
    /// </summary>
    public bool hasShowQuestModeNotification { get { return notificationModeQuest.activeSelf; } }
    public bool hasShowSurvivalModeNotification { get { return notificationModeSurvival.activeSelf; } }
    public bool hasShowRankingNotification { get { return notificationRanking.activeSelf; } }
    public bool hasShowAchievementNotification { get { return notificationAchievement.activeSelf; } }
    public bool hasShowOptionNotification { get { return notificationOption.activeSelf; } }
    public bool hasShowPlaneInventoryNotification { get { return notificationPlaneInventory.activeSelf; } }

    private void Awake ()
    {
        // Registers this component in the static GameUI slot that other screens use to reach it; a
        // second instance would replace the first in Awake.
        GameUI<GameUISideMenu>.Instance = this;
    }

    public void Show (Action callback = null)
    {
        // A repeated Show while already shown is ignored, including its callback, which is then
        // never invoked.
        if (IsShowing)
            return;
        IsShowing = true;
        animationCallback = callback;
        // Analytics gets the badge states as they are at the moment the menu opens.
        Singleton<GameAnalyticsManager>.Instance.HomeDisplay(false, hasShowQuestModeNotification, hasShowAchievementNotification);
        TweenShow();
    }

    public void Hide (Action callback = null)
    {
        // Hide while already hidden is likewise a no-op and drops its callback.
        if (!IsShowing)
            return;
        IsShowing = false;
        animationCallback = callback;
        TweenHide();
    }

    public void ToggleQuestModeNotification (bool active)
    {
        notificationModeQuest.SetActive(active);
    }

    public void ToggleSurvivalModeNotification (bool active)
    {
        notificationModeSurvival.SetActive(active);
    }

    public void ToggleRankingNotification (bool active)
    {
        notificationRanking.SetActive(active);
    }

    public void ToggleAchievementNotification (bool active)
    {
        notificationAchievement.SetActive(active);
    }

    public void ToggleOptionNotification (bool active)
    {
        notificationOption.SetActive(active);
    }

    public void TogglePlaneInventoryNotification(bool active)
    {
        notificationPlaneInventory.SetActive(active);
    }

    public void ToggleShopNotification (bool active)
    {
        notificationShop.SetActive(active);
    }

    /// <summary>
    /// Toggle main game mode.
    /// If it is quest mode, change to survival mode.
    /// </summary>
    public void ToggleGameModeIcon(bool isQuestMode)
    {
        if (isQuestMode)
        {
            buttonQuestMode.SetActive(false);
            buttonSurvivalMode.SetActive(true);
        }
        else
        {
            buttonQuestMode.SetActive(true);
            buttonSurvivalMode.SetActive(false);
        }
    }

    public void OnButtonWorldPressed ()
    {
        // The accept sound plays before the animation check, so a tap during a slide still clicks
        // but does nothing else; the other handlers in this class use the same order.
        SoundManager.PlaySFX("Accept");
        if (GameUIManager.IsAnimating)
            return;
        // The current modeSelection is logged before GameModeSwitch changes it.
        Singleton<GameAnalyticsManager>.Instance.HomeTapModeToggle(hasShowQuestModeNotification, Singleton<GameControl>.Instance.modeSelection);
        Singleton<GameControl>.Instance.GameModeSwitch();
    }

    public void OnButtonAchievementPressed()
    {
        SoundManager.PlaySFX("Accept");
        if (GameUIManager.IsAnimating)
            return;
        // Tapping again while the achievements screen is already up does nothing and logs nothing.
        if (GameUI<GameUIAchievements>.Instance.IsShowing)
            return;
        Singleton<GameAnalyticsManager>.Instance.HomeTapAchievement(hasShowAchievementNotification);
        Singleton<GameControl>.Instance.Achievements();
    }

    public void OnButtonLeaderBoardPressed ()
    {
        SoundManager.PlaySFX("Accept");
        if (GameUIManager.IsAnimating)
            return;
        if (GameUI<GameUILeaderBoard>.Instance.IsShowing)
            return;

        // Unlike the achievement and option handlers, analytics is logged after the screen is
        // opened.
        Singleton<GameControl>.Instance.LeaderBoard();
        Singleton<GameAnalyticsManager>.Instance.HomeTapLeaderboard();
    }

    public void OnButtonOptionPressed ()
    {
        SoundManager.PlaySFX("Accept");
        if (GameUIManager.IsAnimating)
            return;
        if (GameUI<GameUIOption>.Instance.IsShowing)
            return;
        Singleton<GameAnalyticsManager>.Instance.HomeTapSettings();
        Singleton<GameControl>.Instance.Option();
    }

    public void OnButtonShopPressed ()
    {
        SoundManager.PlaySFX("Accept");
        if (GameUIManager.IsAnimating)
            return;
        if (GameUI<GameUIShop>.Instance.IsShowing)
            return;
        // Opens the shop, asks GameServer for the server time, and only when the gacha gem timer
        // is not already running has GachaponGiftManager refresh its server time.
        Singleton<GameControl>.Instance.Shop();
        Singleton<GameServer>.Instance.GetServerTime();
        if (!Singleton<GachaponGiftManager>.Instance.gemTimerRunning)
            Singleton<GachaponGiftManager>.Instance.UpdateServerTime();
    }

    public void OnButtonPlaneInventoryPressed()
    {
        SoundManager.PlaySFX("Accept");
        if (GameUIManager.IsAnimating)
            return;
        if (GameUI<GameUIPlaneInventory>.Instance.IsShowing)
            return;
        Singleton<GameControl>.Instance.PlaneInventory();
        Singleton<GameAnalyticsManager>.Instance.HomeTapInventory();
    }

    private void TweenShow ()
    {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        // Buttons are snapped to their off-screen positions at x = 20 before animating; the two
        // mode buttons are placed straight at x = -20 and are not tweened.
        tButtonModeQuest.localPosition = new Vector3(-20, 20, 0);
        tButtonModeSurvival.localPosition = new Vector3(-20, 20, 0);
        tButtonPlaneInventory.localPosition = new Vector3(20, 164, 0);
        tButtonLeaderBoard.localPosition = new Vector3(20, 128, 0);
        tButtonAchievement.localPosition = new Vector3(20, 92, 0);
        tButtonShop.localPosition = new Vector3(20, 56, 0);
        tButtonOption.localPosition = new Vector3(20, 20, 0);
        // Both group callbacks sit at time 0, so the groups become active as the first tween
        // starts.
        sequence.AppendCallback(() =>
        {
            groupUIBottomLeft.SetActive(true);
        });
        sequence.AppendCallback(() =>
        {
            groupUIBottomRight.SetActive(true);
        });
        // Each button slides 40 units left over 0.1 s, starting 0.05 s after the one before:
        // inventory at 0, option at 0.2, so the last finishes at 0.3 s. The final argument snaps
        // positions to whole units.
        sequence.Insert(0, tButtonPlaneInventory.DOLocalMove(new Vector3(-20, 164, 0), 0.1f, true));
        sequence.Insert(0.05f, tButtonLeaderBoard.DOLocalMove(new Vector3(-20, 128, 0), 0.1f, true));
        sequence.Insert(0.1f, tButtonAchievement.DOLocalMove(new Vector3(-20, 92, 0), 0.1f, true));
        sequence.Insert(0.15f, tButtonShop.DOLocalMove(new Vector3(-20, 56, 0), 0.1f, true));
        sequence.Insert(0.2f, tButtonOption.DOLocalMove(new Vector3(-20, 20, 0), 0.1f, true));
        Action showCallback = animationCallback;
        // Appended callbacks are placed after the end of the latest tween, so the caller's
        // callback runs at 0.3 s, before StopAnimate clears the busy flag.
        if (showCallback != null)
            sequence.AppendCallback(() => { showCallback.Invoke(); });
        sequence.AppendCallback(() => { GameUIManager.StopAnimate(); });
        sequence.PlayForward();
    }

    private void TweenHide ()
    {
        GameUIManager.StartAnimate();
        Sequence sequence = DOTween.Sequence();
        // Mirror of TweenShow: buttons start at x = -20 and slide back to x = 20 with the same
        // 0.05 s stagger and 0.3 s total.
        tButtonPlaneInventory.localPosition = new Vector3(-20, 164, 0);
        tButtonLeaderBoard.localPosition = new Vector3(-20, 128, 0);
        tButtonAchievement.localPosition = new Vector3(-20, 92, 0);
        tButtonShop.localPosition = new Vector3(-20, 56, 0);
        tButtonOption.localPosition = new Vector3(-20, 20, 0);
        sequence.Insert(0, tButtonPlaneInventory.DOLocalMove(new Vector3(20, 164, 0), 0.1f, true));
        sequence.Insert(0.05f, tButtonLeaderBoard.DOLocalMove(new Vector3(20, 128, 0), 0.1f, true));
        sequence.Insert(0.1f, tButtonAchievement.DOLocalMove(new Vector3(20, 92, 0), 0.1f, true));
        sequence.Insert(0.15f, tButtonShop.DOLocalMove(new Vector3(20, 56, 0), 0.1f, true));
        sequence.Insert(0.2f, tButtonOption.DOLocalMove(new Vector3(20, 20, 0), 0.1f, true));
        Action hideCallback = animationCallback;
        if (hideCallback != null)
            sequence.AppendCallback(() => { hideCallback.Invoke(); });
        sequence.AppendCallback(() =>
        {
            groupUIBottomLeft.SetActive(false);
        });
        sequence.AppendCallback(() =>
        {
            groupUIBottomRight.SetActive(false);
        });
        // StopAnimate runs last, after both groups are off, so the animating flag covers the whole
        // hide.
        sequence.AppendCallback(() => { GameUIManager.StopAnimate(); });
        sequence.PlayForward();
    }
}
