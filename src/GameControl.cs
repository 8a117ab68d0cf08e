/*
 * Drives the game's screen flow. Each public method hides some panels and shows others through the
 * GameUI<T> and Singleton<T> accessors, and starts, pauses or ends gameplay on GameManager. Almost
 * every transition ends by calling CustomAndroidAction, which points the Android back button at
 * the method that undoes or continues the new screen, so back and the on-screen buttons follow the
 * same chain. Overlays that can open from several places save the current back handler in
 * lastAndroidAction and put it back when they close. Start picks the tutorial or the main menu,
 * and a run then passes through pause, resurrection, experience and result screens before
 * returning to MainStart. Gift reminders are scheduled when the app pauses or quits and cleared
 * when it resumes or starts.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;
using JalnovexKunG;

/// <summary>
/// Scene component that Awake registers as the Singleton&lt;GameControl&gt; instance; panels and
/// managers call back into it through that accessor.
/// </summary>
public class GameControl : Singleton<GameControl>
{
    /// <summary>
    /// Each world is pinned to an explicit integer, so reordering the members does not change the
    /// number any of them maps to.
    /// </summary>
    public enum WorldIdentifier { Pyramids = 0, GreenForest = 1, UnderWorld = 2, Mountains = 3, PyramidNight = 4, Cave = 5, Metropolis = 6, MetropolisNight = 7, PolarIce = 8, DeepForest = 9, MountainsNight = 10, Space = 11 }
    /// <summary>
    /// Back handler saved by overlays that can open over several screens (result leaderboard,
    /// achievements, Facebook actions, ads, gift box, restore, alerts) and put back by their close
    /// methods; it holds one handler at a time, so each save replaces the previous one.
    /// </summary>
    private System.Action lastAndroidAction;

    /// <summary>
    /// Cached in Start from the options singleton and read for the BGM track number and the
    /// notification setting, so methods that use it must run after Start; SetupNotification checks
    /// it for null.
    /// </summary>
    private GameOption.GameOptionProperty optionProperty;

    /// <summary>
    /// Chooses which panel MainStart shows: Survival shows the start panel, Quest shows stage
    /// selection.
    /// </summary>
    public enum ModeSelection
    {
        Survival,
        Quest
    }

    /// <summary>
    /// Hidden from the Inspector; it starts as Survival, the enum's first value, and only
    /// GameModeSwitch changes it.
    /// </summary>
    [HideInInspector]
    public ModeSelection modeSelection;

    /// <summary>
    /// Unity runs every Awake before any Start, so the singleton is registered before this Start or
    /// another component's Start reads it.
    /// </summary>
    void Awake()
    {
        Singleton<GameControl>.Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Localized text is pushed to every panel before any panel is shown below.
        UpdateLocalization();
        // Must be assigned before the first PlayBGM, which builds the track name from OptionBGMID;
        // an ID of 2 gives "Gameplay2".
        optionProperty = Singleton<GameOption>.Instance.optionProperty;
        SoundManager.PlayBGM("Gameplay" + optionProperty.OptionBGMID);
        // A player who has not finished the tutorial goes straight into the tutorial run; everyone
        // else gets the main menu and its badges.
        if (!Singleton<GameData>.Instance.FinishedTutorial)
        {
            TutorialStart();
        }
        else
        {
            MainStart();
            CheckMenuNotificationBadge();
        }
        SetupLeanplumGroup();
        InternetAction();
        VersionControlAction();
        // Reminders scheduled when the app last went to the background or quit are cancelled now
        // that the player is back.
        ClearNotification();
        // Restores the counter that StartGame increments and writes back; PlayerPrefs.GetInt
        // returns 0 when the key has never been written.
        Singleton<GameManager>.Instance.NumStartsOfGame = PlayerPrefs.GetInt("numStartsOfGame");
    }

    void OnApplicationQuit()
    {
        // Old reminders are cleared first so all three ids are scheduled again from the current
        // gift timer.
        ClearNotification();
        SetupNotification();
    }

    void OnApplicationPause(bool isPause)
    {
        // Going to the background schedules the gift reminders and coming back cancels them.
        if (isPause) SetupNotification();
        else ClearNotification();
    }

    void Update()
    {
        // Runs each frame to tick the shop gift timer and to refresh badges once a free gem can be
        // collected.
        UpdateFreeGemGiftTimer();
    }

    public void SetupLeanplumGroup()
    {
        // Puts the player into the "Default" group of each of the five analytics experiments.
        Singleton<GameAnalyticsManager>.Instance.LeanplumGroupGachaponCost("Default");
        Singleton<GameAnalyticsManager>.Instance.LeanplumGroupGiftCoinValue("Default");
        Singleton<GameAnalyticsManager>.Instance.LeanplumGroupVideoAdsCoinValue("Default");
        Singleton<GameAnalyticsManager>.Instance.LeanplumGroupTutorialState("Default");
        Singleton<GameAnalyticsManager>.Instance.LeanplumGroupDefaultModeState("Default");
    }

    public void SetupNotification()
    {
        // Does nothing before Start has cached the options or when the player has turned
        // notifications off.
        if (optionProperty != null && optionProperty.OptionNotification)
        {
            int appendTimeSecs = 60; //Note: The number 60 means notify after appendTimeSecs after game closed.
            try
            {
                // The base delay is the time left on the gift timer in whole seconds; any
                // conversion failure drops it to 0, which the floor below then raises.
                appendTimeSecs = System.Convert.ToInt32(Singleton<GachaponGiftManager>.Instance.GetIntTimeGiftLeft());
            }
            catch
            {
                appendTimeSecs = 0;
            }
            // Floor of 60 seconds: a gift already ready (0 left) or due in 30 seconds still
            // notifies after 60, while 5000 seconds left stays 5000.
            if (appendTimeSecs < 60) appendTimeSecs = 60;
            Singleton<GarnoviaNotificationController>.Instance.SetNotification(10001,
                GarnoviaLocalization.Get("NOTIFICATION_GIFT1"),
                GarnoviaLocalization.Get("NOTIFICATION_DESCRIPTION"),
                appendTimeSecs);
            // The second and third reminders are offsets from the first; with a base of 5000 they
            // fire after 26600 and 91400 seconds.
            Singleton<GarnoviaNotificationController>.Instance.SetNotification(10002,
                GarnoviaLocalization.Get("NOTIFICATION_GIFT2"),
                GarnoviaLocalization.Get("NOTIFICATION_DESCRIPTION"),
                appendTimeSecs + 21600); //6 hours later
            Singleton<GarnoviaNotificationController>.Instance.SetNotification(10003,
                GarnoviaLocalization.Get("NOTIFICATION_GIFT3"),
                GarnoviaLocalization.Get("NOTIFICATION_DESCRIPTION"),
                appendTimeSecs + 86400); //24 hours later
        }
    }

    public void ClearNotification()
    {
        // Cancels the same three ids that SetupNotification schedules.
        Singleton<GarnoviaNotificationController>.Instance.ClearNotification(10001);
        Singleton<GarnoviaNotificationController>.Instance.ClearNotification(10002);
        Singleton<GarnoviaNotificationController>.Instance.ClearNotification(10003);
    }

    /// <summary>
    /// Replaces the single global back-button handler. The new handler ignores presses while a UI
    /// animation runs, plays the Accept sound, then calls action; passing null leaves back making
    /// the sound and nothing else, which is how loads and transitions block it.
    /// </summary>
    public void CustomAndroidAction(System.Action action)
    {
        AndroidManager.Instance.actionEscapeButton = () =>
        {
            // Ignoring presses mid-animation keeps back from firing a handler before the
            // transition that set it has finished.
            if (GameUIManager.IsAnimating) return;
            SoundManager.PlaySFX("Accept");
            if (action != null) action();
        };
    }

    //-------------------
    //    Initializer
    //-------------------
    public void InternetAction()
    {
        // Initializes the Facebook SDK wrapper and reports app activation in its completion
        // callback; ShowNoInternet calls this again to retry.
        Singleton<JalnovexFacebookAPI>.Instance.Init(() =>
        {
            Singleton<JalnovexFacebookAPI>.Instance.ActiveApplication();
        });
    }

    public void VersionControlAction()
    {
        // Acts only on results the loading manager already has; an invalid version opens the
        // blocking update alert.
        if (Singleton<LoadingManager>.Instance.IsVersionChecked && !Singleton<LoadingManager>.Instance.versionCheck.isVersionValid)
        {
            ShowOutdate();
        }
        if (Singleton<LoadingManager>.Instance.IsEventChecked)
        {
            List<NewWorldProperty> evtList = new List<NewWorldProperty>();
            // ContainsKey is checked first, so an absent event key counts as disabled instead of
            // throwing.
            if (Singleton<LoadingManager>.Instance.Event.ContainsKey("1") && Singleton<LoadingManager>.Instance.Event["1"])
            {
                PlayerStage evtStage = null;
                if (!Singleton<GameData>.Instance.GetPlayerStage(ref evtStage, 20001))
                {
                    // Stars 0 instead of -1 makes the event stage playable, because
                    // StartGameFromStage only starts stages with Stars of 0 or more.
                    evtStage = new PlayerStage { StageID = 20001, Stars = 0, BestDistance = 0, IsNew = false };
                    if (!Singleton<GameData>.Instance.AddPlayerStage(evtStage)) throw new System.InvalidOperationException("Already have a stage while trying to add new one");
                }
                // An existing record still at -1 is raised to 0 so the event stage can be started.
                if (evtStage.Stars < 0) evtStage.Stars = 0;
                // The event world is looked up by WorldID 20001, the same number used as its stage
                // id.
                evtList.Add(Singleton<GameData>.Instance.worldData.WorldList.Find(x => x.WorldID == 20001));
            }
            // Stage selection is only told about events when at least one is enabled; at most one
            // is added here.
            if (evtList.Count > 0)
            {
                GameUI<GameUIStageSelection>.Instance.SetupEvent(evtList);
            }
        }
    }

    //-----------
    // MODALS
    //-----------

    public void ShowOnlineSaveDataModal()
    {
        // Loading modal shown while online save data is handled; HideOnlineSaveDataModal closes
        // it.
        GameUI<GameUILoadingModal>.Instance.Show();
    }

    public void HideOnlineSaveDataModal()
    {
        GameUI<GameUILoadingModal>.Instance.Hide();
    }

    //---------------------
    // START GAME
    //---------------------

    public void MainStart()
    {
        // Rebuilds the main menu and is the common landing point after a run ends, a menu panel
        // closes or a reward is claimed; the currency bar, side menu and a half-dim background
        // come first.
        GameUI<GameUICurrency>.Instance.ShowNormal();
        GameUI<GameUISideMenu>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);

        // The mode decides which of the two main panels is visible and which way the side-menu
        // mode icon is drawn.
        if (modeSelection == ModeSelection.Quest)
        {
            GameUI<GameUIStageSelection>.Instance.Show();
            GameUI<GameUIStart>.Instance.Hide();
            GameUI<GameUISideMenu>.Instance.ToggleGameModeIcon(true);
        }
        else if (modeSelection == ModeSelection.Survival)
        {
            GameUI<GameUIStageSelection>.Instance.Hide();
            GameUI<GameUIStart>.Instance.Show();
            GameUI<GameUISideMenu>.Instance.ToggleGameModeIcon(false);
        }

        // From the main menu, back opens the quit confirmation.
        CustomAndroidAction(AndroidQuit);

        // -1 is the default meaning no pending reward; CheckForTournamentEnd writes a rank under
        // this key when the player placed in the last phase, and each MainStart reads it back.
        int rank = PlayerPrefs.GetInt("RewardForRank", -1);
        if (rank != -1)
        {
            LeaderboardReward(rank);
        }

        // Asynchronous; its callbacks can show the reward popup after MainStart has returned.
        CheckForTournamentEnd();

        // FlightXP of every owned plane is zeroed each time the menu is rebuilt, so it never
        // carries from one run into the next.
        foreach (PlayerPlane playerPlane in Singleton<PlayerDataManager>.Instance.playerData.PlaneList)
        {
            playerPlane.FlightXP = 0;
        }
    }

    private void CheckForTournamentEnd()
    {
        // The stored phase is read before the server call, so the callback compares this old value
        // with the server's current phase even though it overwrites the stored one right away.
        long lastUpdatePhase = Singleton<PlayerDataManager>.Instance.lastUpdatePhase;
        Singleton<GameServer>.Instance.GetCurrentTournamentUpdatePhase(delegate (long updatePhase)
        {
            Singleton<PlayerDataManager>.Instance.lastUpdatePhase = updatePhase;
            // -1 means no phase was ever stored; a stored phase above the server's is treated the
            // same way, adopting and saving the server value without looking for rewards.
            if (lastUpdatePhase == -1 || lastUpdatePhase > updatePhase)
            {
                Singleton<PlayerDataManager>.Instance.lastUpdatePhase = updatePhase;
                Singleton<GameServer>.Instance.SavePlayerDataToServer(delegate (GameServerState obj)
                {
                    Debug.Log("Updated tournament update phase.");
                });
            }
            else if (lastUpdatePhase < updatePhase)
            {
                // Stored phase behind the server's, such as 4 against 5: the top three of phase 4
                // are fetched and, if the player is among them, their rank is stored and the
                // reward shown. When both phases are equal, nothing beyond the first assignment
                // happens.
                Singleton<GameServer>.Instance.GetTopThreeForPhase(lastUpdatePhase, delegate (List<LeaderboardScore> scores)
                {
                    // A null list still advances the stored phase but skips both the reward and
                    // the server save.
                    if (scores == null)
                    {
                        Singleton<PlayerDataManager>.Instance.lastUpdatePhase = updatePhase;
                        return;
                    }
                    else
                    {
                        foreach (LeaderboardScore score in scores)
                        {
                            if (score.isMe)
                            {
                                PlayerPrefs.SetInt("RewardForRank", score.rank);
                                LeaderboardReward(score.rank);
                                // Only the first entry flagged as the player counts.
                                break;
                            }
                        }

                        Singleton<PlayerDataManager>.Instance.lastUpdatePhase = updatePhase;
                        Singleton<GameServer>.Instance.SavePlayerDataToServer(delegate (GameServerState obj)
                        {
                            Debug.Log("Updated tournament update phase.");
                        });
                    }
                });
            }
        });
    }

    public void AndroidQuit()
    {
        // The confirm dialog takes QuitGame for yes and AndroidQuitHide for no.
        GameUI<GameUIConfilm>.Instance.Show(GarnoviaLocalization.Get("QUIT_HEADER"), // Quit?
                    GarnoviaLocalization.Get("QUIT_YES"), // Yes
                    GarnoviaLocalization.Get("QUIT_NO"), // No
                    QuitGame, AndroidQuitHide);
        // While the dialog is up, a second back press quits instead of closing it.
        CustomAndroidAction(QuitGame);
    }

    public void AndroidQuitHide()
    {
        GameUI<GameUIConfilm>.Instance.Hide();
        // Back returns to the main menu's handler, so the next press asks again.
        CustomAndroidAction(AndroidQuit);
    }

    public void QuitGame()
    {
        // Application.Quit runs only after the dialog has finished hiding; Unity ignores it in the
        // editor.
        GameUI<GameUIConfilm>.Instance.Hide(
            delegate
            {
                Application.Quit();
            });
    }

    /// <summary>
    /// Starts a survival run behind the loader. The closing CustomAndroidAction(null) runs at once,
    /// before the loader callback, so back stays muted until the loader hides and points it at
    /// Pause.
    /// </summary>
    public void StartGame()
    {
        GameUI<GameUILoader>.Instance.Show(() =>
        {
            GameUI<GameUIStart>.Instance.Hide();
            GameUI<GameUISideMenu>.Instance.Hide();
            GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
            GameUI<GameUIInGame>.Instance.Show();
            GameUI<GameUIInGame>.Instance.ShowPlaneButton();
            // The menu currency bar is swapped for the in-game one only after its hide has
            // finished.
            GameUI<GameUICurrency>.Instance.HideNormal(() =>
            {
                GameUI<GameUICurrency>.Instance.ShowIngame();
            });
            Singleton<GameManager>.Instance.StartGameSurvivalMode();
            GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
            SoundManager.PlayBGM("Gameplay" + optionProperty.OptionBGMID);
            // The counter is persisted at once so Start can restore it on the next launch.
            Singleton<GameManager>.Instance.NumStartsOfGame++;
            PlayerPrefs.SetInt("numStartsOfGame", Singleton<GameManager>.Instance.NumStartsOfGame);
            // Server time for the gift timers is refreshed at every run start.
            Singleton<GameServer>.Instance.GetServerTime();
            Singleton<GachaponGiftManager>.Instance.UpdateServerTime();
            GameUI<GameUILoader>.Instance.Hide(() =>
            {
                CustomAndroidAction(Pause);
            });
        });
        CustomAndroidAction(null);
    }

    /// <summary>
    /// Starts a quest run on stageID. A stage with no record is first recorded with Stars -1, and
    /// -1 means locked: nothing is shown and the back handler is left as it was. Only stages with
    /// Stars of 0 or more go through the loader.
    /// </summary>
    public void StartGameFromStage(int stageID)
    {
        PlayerStage stage = null;
        if (!Singleton<GameData>.Instance.GetPlayerStage(ref stage, stageID))
        {
            stage = new PlayerStage { StageID = stageID, Stars = -1, BestDistance = 0, IsNew = false };
            // AddPlayerStage returns false when a record already exists; right after
            // GetPlayerStage found none that is an inconsistent state, so it throws.
            if (!Singleton<GameData>.Instance.AddPlayerStage(stage)) throw new System.InvalidOperationException("Already have a stage while trying to add new one");
        }
        if (stage.Stars >= 0)
        {
            // The stage property is fetched before the loader opens, and only its StageID is used
            // in the callback.
            NewStageProperty sp = Singleton<GameData>.Instance.FindStageProperty(x => x.StageID == stageID);
            CustomAndroidAction(null);
            GameUI<GameUILoader>.Instance.Show(() =>
            {
                // The chosen stage is stored on player data before StartGameQuestMode runs further
                // down this callback.
                Singleton<PlayerDataManager>.Instance.playerData.Stage = sp.StageID;
                GameUI<GameUIStageSelection>.Instance.Refresh();
                GameUI<GameUIStart>.Instance.Hide();
                GameUI<GameUISideMenu>.Instance.Hide();
                GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
                GameUI<GameUIInGame>.Instance.Show();
                GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
                GameUI<GameUIInGame>.Instance.ShowPlaneButton();
                GameUI<GameUIStageSelection>.Instance.Hide();
                Singleton<GameManager>.Instance.StartGameQuestMode();
                GameUI<GameUILoader>.Instance.Hide(() =>
                {
                    CustomAndroidAction(Pause);
                    // Quest BGM restarts only once the loader has gone.
                    SoundManager.PlayBGM("Gameplay" + optionProperty.OptionBGMID);
                });
            });
        }
    }

    //-----------------
    //    UI SYSTEM
    //-----------------

    public void CloseUI()
    {
        // Every menu panel is hidden with MainStart as its callback, so the main menu is rebuilt
        // after whichever panel was showing.
        GameUI<GameUIStart>.Instance.Hide(MainStart);
        GameUI<GameUIStageSelection>.Instance.Hide(MainStart);
        GameUI<GameUIAchievements>.Instance.Hide(MainStart);
        GameUI<GameUILeaderBoard>.Instance.Hide(MainStart);
        GameUI<GameUIOption>.Instance.Hide(MainStart);
        GameUI<GameUILeaderboardRewardPopup>.Instance.Hide(MainStart);
        GameUI<GameUIShop>.Instance.Hide(MainStart);
        GameUI<GameUIPlaneInventory>.Instance.Hide(MainStart);
        CustomAndroidAction(AndroidQuit);
    }

    public void CloseAbout()
    {
        // Back becomes CloseUI, so the next press returns to the main menu.
        GameUI<GameUIAbout>.Instance.Hide();
        CustomAndroidAction(CloseUI);
    }

    /// <summary>
    /// Flips between the two modes and rebuilds the menu through CloseUI, which ends in MainStart
    /// reading the new mode.
    /// </summary>
    public void GameModeSwitch()
    {
        if (modeSelection == ModeSelection.Quest)
        {
            modeSelection = ModeSelection.Survival;
        }
        else if (modeSelection == ModeSelection.Survival)
        {
            modeSelection = ModeSelection.Quest;
        }
        CloseUI();
    }

    /// <summary>
    /// Same shape as LeaderBoard, Option, Shop and PlaneInventory: unless already open, every other
    /// menu panel, plane details included, is hidden with one shared callback that shows this
    /// panel, and back goes to CloseUI. Show(false) is the menu variant; the result-screen variants
    /// pass true.
    /// </summary>
    public void Achievements()
    {
        if (!GameUI<GameUIAchievements>.Instance.IsShowing)
        {
            System.Action action = () =>
            {
                GameUI<GameUIAchievements>.Instance.Show(false);
            };
            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIStageSelection>.Instance.Hide(action);
            GameUI<GameUILeaderBoard>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);
            GameUI<GameUIShop>.Instance.Hide(action);
            GameUI<GameUIPlaneInventory>.Instance.Hide(action);
            GameUI<GameUIPlaneDetails>.Instance.Hide(action);
            CustomAndroidAction(CloseUI);
        }
    }

    /// <summary>
    /// Achievements can sit over the result or finish screen; in those cases the close restores the
    /// handler saved on opening and leaves that screen up. Opened from the menu, the panel closes
    /// into MainStart.
    /// </summary>
    public void AchievementsClose()
    {
        if (GameUI<GameUIAchievements>.Instance.IsShowing)
        {
            if (GameUI<GameUIResult>.Instance.IsShowing)
            {
                HideResultAchievements();
            }
            else if (GameUI<GameUIFinish>.Instance.IsShowing)
            {
                HideFinishAchievements();
            }
            else
            {
                GameUI<GameUIAchievements>.Instance.Hide(MainStart);
                CustomAndroidAction(AndroidQuit);
            }
        }
    }

    public void LeaderBoard()
    {
        if (!GameUI<GameUILeaderBoard>.Instance.IsShowing)
        {
            System.Action action = () =>
            {
                GameUI<GameUILeaderBoard>.Instance.Show(false);
            };
            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIStageSelection>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);
            GameUI<GameUIShop>.Instance.Hide(action);
            GameUI<GameUIPlaneInventory>.Instance.Hide(action);
            GameUI<GameUIPlaneDetails>.Instance.Hide(action);
            CustomAndroidAction(CloseUI);
        }
    }

    public void LeaderBoardClose()
    {
        // Same routing as AchievementsClose, without the finish-screen case.
        if (GameUI<GameUILeaderBoard>.Instance.IsShowing)
        {
            if (GameUI<GameUIResult>.Instance.IsShowing)
            {
                HideResultLeaderBoard();
            }
            else
            {
                GameUI<GameUILeaderBoard>.Instance.Hide(MainStart);
                CustomAndroidAction(AndroidQuit);
            }
        }
    }

    public void ShowResultLeaderboard()
    {
        // Opens the leaderboard over the result screen on its first tab. The handler in place is
        // saved, back is muted while the panel opens and then set to close it;
        // HideResultLeaderboard puts the saved one back.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        GameUI<GameUILeaderBoard>.Instance.SwitchTap(0);
        GameUI<GameUILeaderBoard>.Instance.Show(true, delegate
        {
            CustomAndroidAction(HideResultLeaderboard);
        });
    }

    public void HideResultLeaderboard()
    {
        // The saved handler returns only after the hide completes, so back stays on this panel
        // meanwhile.
        GameUI<GameUILeaderBoard>.Instance.Hide(() =>
        {
            AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
        });
    }

    public void LeaderboardReward(int rank)
    {
        // Shows the reward for rank over the start panel with a fanfare and points back at its
        // close; a popup already showing is left alone.
        if (!GameUI<GameUILeaderboardRewardPopup>.Instance.IsShowing)
        {
            System.Action action = () =>
            {
                GameUI<GameUILeaderboardRewardPopup>.Instance.Show(rank);
            };
            GameUI<GameUIStart>.Instance.Hide(action);
            SoundManager.PlaySFX("FanFare");
            CustomAndroidAction(LeaderboardRewardClose);
        }
    }

    public void LeaderboardRewardClose()
    {
        if (GameUI<GameUILeaderboardRewardPopup>.Instance.IsShowing)
        {
            // Closing goes back through MainStart, which checks the stored rank again.
            GameUI<GameUILeaderboardRewardPopup>.Instance.Hide(MainStart);
            CustomAndroidAction(AndroidQuit);
        }
    }

    public void Option()
    {
        if (!GameUI<GameUIOption>.Instance.IsShowing)
        {
            System.Action action = () =>
            {
                GameUI<GameUIOption>.Instance.Show();
            };
            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIStageSelection>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUILeaderBoard>.Instance.Hide(action);
            GameUI<GameUIShop>.Instance.Hide(action);
            GameUI<GameUIPlaneInventory>.Instance.Hide(action);
            GameUI<GameUIPlaneDetails>.Instance.Hide(action);
            CustomAndroidAction(CloseUI);
        }
    }

    public void OptionClose()
    {
        if (GameUI<GameUIOption>.Instance.IsShowing)
        {
            GameUI<GameUIOption>.Instance.Hide(MainStart);
            CustomAndroidAction(AndroidQuit);
        }
    }

    public void Shop()
    {
        if (!GameUI<GameUIShop>.Instance.IsShowing)
        {
            System.Action action = () =>
            {
                GameUI<GameUIShop>.Instance.Show();
            };
            // The shop's own close button is routed to CloseUI here; other entry points set
            // closeAction to their own return path.
            GameUI<GameUIShop>.Instance.closeAction = CloseUI;
            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIStageSelection>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUILeaderBoard>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);
            GameUI<GameUIPlaneInventory>.Instance.Hide(action);
            GameUI<GameUIPlaneDetails>.Instance.Hide(action);
            CustomAndroidAction(CloseUI);
            // Opening the shop from the main menu always reports 0 gems and 0 coins needed to analytics.
            int hcNeeded = 0;
            int scNeeded = 0;
            Singleton<GameAnalyticsManager>.Instance.HomeTapShop(hcNeeded, scNeeded);
        }
    }

    public void PlaneInventory()
    {
        if (!GameUI<GameUIPlaneInventory>.Instance.IsShowing)
        {
            System.Action action = () =>
            {
                GameUI<GameUIPlaneInventory>.Instance.Show();
            };
            GameUI<GameUIStart>.Instance.Hide(action);
            GameUI<GameUIStageSelection>.Instance.Hide(action);
            GameUI<GameUIAchievements>.Instance.Hide(action);
            GameUI<GameUILeaderBoard>.Instance.Hide(action);
            GameUI<GameUIShop>.Instance.Hide(action);
            GameUI<GameUIOption>.Instance.Hide(action);
            GameUI<GameUIPlaneDetails>.Instance.Hide(action);
            CustomAndroidAction(CloseUI);
        }
    }

    public void PlaneInventoryClose()
    {
        if (GameUI<GameUIPlaneInventory>.Instance.IsShowing)
        {
            GameUI<GameUIPlaneInventory>.Instance.Hide(MainStart);
            CustomAndroidAction(AndroidQuit);
        }
    }

    /// <summary>
    /// Recomputes all five side-menu badges from current data, switching each one on or off, so it
    /// can be called whenever that data changes.
    /// </summary>
    public void CheckMenuNotificationBadge()
    {
        //Achievements
        if (Singleton<PlayerDataManager>.Instance.playerData.Achievements
            .Exists(x => x.IsAchieved && !x.IsClaimed))
        {
            // A badge shows when any achievement is achieved but not yet claimed; the finish
            // screen mirrors the same flag.
            GameUI<GameUISideMenu>.Instance.ToggleAchievementNotification(true);
            GameUI<GameUIFinish>.Instance.ToggleAchievementNotification(true);
        }
        else
        {
            GameUI<GameUISideMenu>.Instance.ToggleAchievementNotification(false);
            GameUI<GameUIFinish>.Instance.ToggleAchievementNotification(false);
        }

        //New planes
        if (Singleton<PlayerDataManager>.Instance.playerData.PlaneList
            .Exists(x => x.IsNew))
        {
            // Any plane still flagged IsNew lights the plane inventory badge.
            GameUI<GameUISideMenu>.Instance.TogglePlaneInventoryNotification(true);
        }
        else
        {
            GameUI<GameUISideMenu>.Instance.TogglePlaneInventoryNotification(false);
        }

        //Not done QuestMode
        if (Singleton<PlayerDataManager>.Instance.playerData.StageList
            .Exists(x => x.IsNew))
        {
            // Any stage record with IsNew lights the quest mode badge.
            GameUI<GameUISideMenu>.Instance.ToggleQuestModeNotification(true);
        }
        else
        {
            GameUI<GameUISideMenu>.Instance.ToggleQuestModeNotification(false);
        }

        //New ranking
        if (Singleton<PlayerDataManager>.Instance.IsNewRanking)
        {
            GameUI<GameUISideMenu>.Instance.ToggleRankingNotification(true);
        }
        else
        {
            GameUI<GameUISideMenu>.Instance.ToggleRankingNotification(false);
        }

        //Free Gem Gift
        if (Singleton<GachaponGiftManager>.Instance.CanGetFreeGem())
        {
            // The shop badge follows whether the free gem gift can be collected now.
            GameUI<GameUISideMenu>.Instance.ToggleShopNotification(true);
        }
        else
        {
            GameUI<GameUISideMenu>.Instance.ToggleShopNotification(false);
        }
    }

    public void MusicSelect()
    {
        // Music picker over a half-dim system background; back closes it.
        GameUI<GameUISystemBackground>.Instance.Show(0.5f);
        GameUI<GameUIMusicSelect>.Instance.Show();
        CustomAndroidAction(MusicSelectClose);
    }

    public void MusicSelectClose()
    {
        // The option panel is refreshed so it shows the newly chosen track.
        GameUI<GameUIOption>.Instance.Refresh();
        GameUI<GameUIMusicSelect>.Instance.Hide(GameUI<GameUISystemBackground>.Instance.Hide);
        // From the menu, back returns to CloseUI; during a run the BGM is paused again and back
        // resumes the run.
        if (!Singleton<GameManager>.Instance.IsPlaying)
        {
            Singleton<GameAnalyticsManager>.Instance.SettingsTapMusicSelectionClose();
            CustomAndroidAction(CloseUI);
        }
        else
        {
            SoundManager.PauseBGM(0.2f);
            Singleton<GameAnalyticsManager>.Instance.PauseScreenTapMusicSelectionClose();
            CustomAndroidAction(Resume);
        }
    }

    public void SFXSelect()
    {
        // Refreshes both panels that display sound settings.
        GameUI<GameUIOption>.Instance.Refresh();
        GameUI<GameUIPause>.Instance.Refresh();
    }

    public void FacebookSelect()
    {
        // Toggles Facebook login. The current back handler is saved and back muted while the
        // loader is up; each branch puts the saved handler back when it finishes.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        // If the SDK is not initialized, the saved handler is put back straight away.
        if (FB.IsInitialized)
        {
            if (FB.IsLoggedIn)
            {
                // Logout is requested before the loader opens; the loader callback only sets the
                // button to its logged-out state (true) and flags the leaderboards for reload.
                Singleton<GameServer>.Instance.FacebookLogout();
                GameUI<GameUILoader>.Instance.Show(() =>
                {
                    GameUI<GameUILoader>.Instance.Hide();
                    GameUI<GameUIOption>.Instance.ButtonFacebookLogin(true);
                    Singleton<GameControl>.Instance.RefreshScoreboard();
                    CustomAndroidAction(lastAndroidAction);
                });
            }
            else
            {
                GameUI<GameUILoader>.Instance.Show(() =>
                {
                    // Login runs inside the loader callback; the button gets false on success and
                    // true on failure, and the leaderboards reload only on success.
                    Singleton<GameServer>.Instance.FacebookLogin(delegate (bool isSuccess)
                    {
                        if (isSuccess)
                        {
                            GameUI<GameUIOption>.Instance.ButtonFacebookLogin(false);
                            Singleton<GameControl>.Instance.RefreshScoreboard();
                        }
                        else
                        {
                            GameUI<GameUIOption>.Instance.ButtonFacebookLogin(true);
                        }
                        GameUI<GameUILoader>.Instance.Hide();
                        CustomAndroidAction(lastAndroidAction);
                    });
                });
            }
        }
        else
        {
            AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
        }
    }

    public void TutorialStart()
    {
        // Runs the tutorial as a live run on GameManager.TutorialStageID with a fully clear
        // background; back pauses the tutorial.
        Singleton<PlayerDataManager>.Instance.playerData.Stage = GameManager.TutorialStageID;
        GameUI<GameUIBackground>.Instance.Show(0f, 0);
        GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
        Singleton<GameManager>.Instance.StartGameMode();
        GameUI<GameUITutorial>.Instance.Show(false);
        CustomAndroidAction(TutorialPause);
    }

    public void TutorialResult()
    {
        // The background fades to fully opaque and only then is the run restarted and how-to-play
        // shown; back is muted until that callback points it at TutorialHowToPlayClose.
        GameUI<GameUIBackground>.Instance.Show(0.2f, 1f, () =>
        {
            Singleton<GameManager>.Instance.RestartGameFromResult();
            GameUI<GameUIInGame>.Instance.EnableStartGameArea(false);
            GameUI<GameUIBackground>.Instance.Show(0.2f, 0.75f);
            GameUI<GameUIHowToPlay>.Instance.Show();
            GameUI<GameUIHowToPlay2D>.Instance.Show();
            SoundManager.PlayBGM("Gameplay" + optionProperty.OptionBGMID);
            CustomAndroidAction(TutorialHowToPlayClose);
            GameUI<GameUIInGame>.Instance.HideFuelBar();
            //Analytic
            Singleton<GameAnalyticsManager>.Instance.HowToPlayDisplay();
        });
        CustomAndroidAction(null);
    }

    public void FinishTutorial()
    {
        // Marks the tutorial done and saves locally and online straight away, before the
        // experience screen appears in the background callback.
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f, () =>
        {
            ShowResultExperienceFromTutorial();
        });
        Singleton<GameData>.Instance.FinishedTutorial = true;
        Singleton<PlayerDataManager>.Instance.Save();
        Singleton<GameData>.Instance.SaveToOnline();
        CheckMenuNotificationBadge();
        // Back completes the experience animation, as its button does.
        CustomAndroidAction(CompleteExperienceResultFromTutorial);
    }

    public void TutorialHowToPlayClose()
    {
        // Returns from how-to-play to the live tutorial with a clear background and the start area
        // enabled.
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
        GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
        GameUI<GameUIHowToPlay>.Instance.Hide();
        GameUI<GameUIHowToPlay2D>.Instance.Hide();
        CustomAndroidAction(TutorialPause);
    }

    public void TutorialPause()
    {
        // From the tutorial pause, back opens the quit confirmation instead of resuming.
        Singleton<GameManager>.Instance.IsPaused = true;
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);
        GameUI<GameUIPause>.Instance.ShowTutorial();
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        GameUI<GameUITutorial>.Instance.Hide();
        SoundManager.PauseBGM(0.2f);
        CustomAndroidAction(AndroidQuit);
    }

    public void TutorialResume()
    {
        Singleton<GameManager>.Instance.IsPaused = false;
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
        GameUI<GameUIPause>.Instance.HideTutorial();
        GameUI<GameUIInGame>.Instance.ShowFuelBar();
        // Tutorial hints come back only before take-off. The session value is checked for null
        // before the cast because it may never have been set, and true selects the restart variant
        // of the hint.
        if (!Singleton<GameManager>.Instance.IsTakeOff)
        {
            if (Singleton<GameData>.Instance.GetSessionValue("TutorialRestart") != null
            && (bool)Singleton<GameData>.Instance.GetSessionValue("TutorialRestart"))
            {
                GameUI<GameUITutorial>.Instance.Show(true);
            }
            else
            {
                GameUI<GameUITutorial>.Instance.Show(false);
            }
        }
        SoundManager.UnpauseBGM();
        CustomAndroidAction(TutorialPause);
    }

    public void Pause()
    {
        // Ignored once the game is over or already paused, so repeated presses cannot stack
        // pauses; back then leaves the run.
        if (Singleton<GameManager>.Instance.IsGameOver) return;
        if (Singleton<GameManager>.Instance.IsPaused) return;

        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        GameUI<GameUIInGame>.Instance.HidePlaneButton();
        GameUI<GameUIPause>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);
        SoundManager.PauseBGM(0.2f);
        Singleton<GameManager>.Instance.IsPaused = true;

        CustomAndroidAction(ExitGameFromPause);
    }

    public void PauseWhenHide()
    {
        // Same steps as Pause without its game-over and already-paused checks.
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        GameUI<GameUIInGame>.Instance.HidePlaneButton();
        GameUI<GameUIPause>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);
        SoundManager.PauseBGM(0.2f);
        Singleton<GameManager>.Instance.IsPaused = true;

        CustomAndroidAction(ExitGameFromPause);
    }

    public void ShowHowToPlay()
    {
        // Opens how-to-play from inside a run: the HUD, plane button and coin bar go away and the
        // start area stops taking input; back closes it.
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.HidePlaneButton();
        GameUI<GameUICurrency>.Instance.HideIngame();
        GameUI<GameUIInGame>.Instance.EnableStartGameArea(false);
        GameUI<GameUIBackground>.Instance.Show(0f, 0.75f);
        GameUI<GameUIHowToPlay>.Instance.Show();
        GameUI<GameUIHowToPlay2D>.Instance.Show();
        CustomAndroidAction(HideHowToPlay);
        //Analytic
        Singleton<GameAnalyticsManager>.Instance.HowToPlayDisplay();
    }

    public void HideHowToPlay()
    {
        // Undoes ShowHowToPlay and points back at Pause.
        GameUI<GameUIInGame>.Instance.Show();
        GameUI<GameUIInGame>.Instance.ShowPlaneButton();
        GameUI<GameUICurrency>.Instance.ShowIngame();
        GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
        GameUI<GameUIBackground>.Instance.Show(0f, 0);
        GameUI<GameUIHowToPlay>.Instance.Hide();
        GameUI<GameUIHowToPlay2D>.Instance.Hide();
        CustomAndroidAction(Pause);
    }

    public void StartGameSkipFlightTeam()
    {
        // Starts flying with the current team; the fuel bar appears only if the plane has not
        // already taken off.
        GameUI<GameUIInGame>.Instance.HidePlaneButton();
        if (!Singleton<GameManager>.Instance.IsTakeOff)
        {
            GameUI<GameUIInGame>.Instance.ShowFuelBar();
        }
        Singleton<GameManager>.Instance.PlayGame();
        Singleton<MissionManager>.Instance.IsShowMissionSelection = true;
    }

    //---------------------
    //    LOGIC SYSTEM
    //---------------------

    public void ShowDetailsFromPlaneInventory(PlayerPlane plane)
    {
        // Plane details replace the inventory; closeAction is set so the panel's own close button
        // and back both lead to HideDetailsFromPlaneInventory.
        GameUI<GameUIPlaneInventory>.Instance.Hide(() =>
        {
            GameUI<GameUISideMenu>.Instance.Hide();
            GameUI<GameUIPlaneDetails>.Instance.plane = plane;
            GameUI<GameUIPlaneDetails>.Instance.Show();
            GameUI<GameUIPlaneDetails>.Instance.closeAction = HideDetailsFromPlaneInventory;
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.70f);
        });
        // Back is set at once, before the inventory has finished hiding.
        CustomAndroidAction(HideDetailsFromPlaneInventory);
    }

    public void HideDetailsFromPlaneInventory()
    {
        GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
        {
            GameUI<GameUISideMenu>.Instance.Show();
            GameUI<GameUIPlaneInventory>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.5f);
        });
        // Back then becomes CloseUI, so the next press leaves the inventory for the main menu.
        CustomAndroidAction(CloseUI);
    }

    public void ShowDetailsFromFlightTeam(PlayerPlane plane)
    {
        // Same as the inventory path, except the currency bar is shown because the flight team
        // hides it.
        GameUI<GameUIFlightTeam>.Instance.Hide(() =>
        {
            GameUI<GameUICurrency>.Instance.ShowNormal();
            GameUI<GameUIPlaneDetails>.Instance.plane = plane;
            GameUI<GameUIPlaneDetails>.Instance.Show();
            GameUI<GameUIPlaneDetails>.Instance.closeAction = HideDetailsFromFlightTeam;
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        });
        CustomAndroidAction(HideDetailsFromFlightTeam);
    }

    public void HideDetailsFromFlightTeam()
    {
        GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
        {
            GameUI<GameUICurrency>.Instance.HideNormal();
            GameUI<GameUIFlightTeam>.Instance.Show();
        });
        // The flight team's closeAction is read now, so back follows whichever path opened the
        // flight team: mid-run or from the inventory.
        CustomAndroidAction(GameUI<GameUIFlightTeam>.Instance.closeAction);
    }

    public void ShowConfirmationFromDetails(PlayerPlane plane)
    {
        // Sell confirmation over a dark system background; back cancels it.
        GameUI<GameUIPlaneSellConfirmation>.Instance.Show(plane);
        GameUI<GameUISystemBackground>.Instance.Show(0.7f);
        //AndroidBackHardwareButton
        CustomAndroidAction(HideConfirmationFromDetails);
    }

    public void HideConfirmationFromDetails()
    {
        // After a cancel, back follows the details panel's closeAction, which depends on where the
        // details were opened from.
        GameUI<GameUIPlaneSellConfirmation>.Instance.Hide(() =>
        {
            GameUI<GameUISystemBackground>.Instance.Hide();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(GameUI<GameUIPlaneDetails>.Instance.closeAction);
    }

    public void HideConfirmationAfterSell()
    {
        // After a sale, details close through their own closeAction, then default game data and
        // the blank scene are rebuilt; back is whatever that closeAction sets.
        GameUI<GameUIPlaneSellConfirmation>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneDetails>.Instance.closeAction();
            GameUI<GameUISystemBackground>.Instance.Hide();
            Singleton<GameData>.Instance.SetDefaultData();
            Singleton<GameManager>.Instance.StartGameBlank();
        });
    }

    public void ShowNoCoinPopupFromPlaneUpgrade()
    {
        GameUI<GameUINoCoinsPopUp>.Instance.Show();
        GameUI<GameUISystemBackground>.Instance.Show(0.7f);
        // The popup's closeAction decides where back leads once the popup is gone: the level-up
        // path here, the inventory in the recruit variant.
        GameUI<GameUINoCoinsPopUp>.Instance.closeAction = BackToDetailsFromLevelUp;
        //AndroidBackHardwareButton
        CustomAndroidAction(HideNoCoinPopup);
    }

    public void ShowNoCoinPopupFromPlaneRecruit()
    {
        GameUI<GameUINoCoinsPopUp>.Instance.Show();
        GameUI<GameUISystemBackground>.Instance.Show(0.7f);
        GameUI<GameUINoCoinsPopUp>.Instance.closeAction = HideRecruitPanelFromInventory;
        //AndroidBackHardwareButton
        CustomAndroidAction(HideNoCoinPopup);
    }

    public void HideNoCoinPopup()
    {
        // closeAction is read at call time, so back follows whichever Show variant opened the
        // popup.
        GameUI<GameUINoCoinsPopUp>.Instance.Hide(() =>
        {
            GameUI<GameUISystemBackground>.Instance.Hide();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(GameUI<GameUINoCoinsPopUp>.Instance.closeAction);
    }

    public void ShowFlightTeamInGame()
    {
        // Swaps the HUD for the flight team editor mid-run; StartGameBlank resets the scene and
        // the start area is disabled so taps do not launch.
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUICurrency>.Instance.HideIngame();
        GameUI<GameUIInGame>.Instance.HidePlaneButton();
        Singleton<GameManager>.Instance.StartGameBlank();
        GameUI<GameUIInGame>.Instance.EnableStartGameArea(false);
        GameUI<GameUIBackground>.Instance.Show(0f, 0.7f);
        GameUI<GameUIFlightTeam>.Instance.Show();
        GameUI<GameUIFlightTeam>.Instance.closeAction = HideFlightTeamInGame;
        //AndroidBackHardwareButton
        CustomAndroidAction(HideFlightTeamInGame);
    }

    public void HideFlightTeamInGame()
    {
        // StartInPlaneSelection returns the run to plane selection once the editor is gone; back
        // is Pause from here.
        GameUI<GameUIFlightTeam>.Instance.Hide(() =>
        {
            GameUI<GameUICurrency>.Instance.ShowIngame();
            GameUI<GameUIInGame>.Instance.Show();
            GameUI<GameUIInGame>.Instance.ShowPlaneButton();
            Singleton<GameManager>.Instance.StartInPlaneSelection();
            GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
            GameUI<GameUIBackground>.Instance.Show(0f, 0);
        });
        CustomAndroidAction(Pause);
    }

    public void ShowFlightTeamFromInventory()
    {
        // Opened from the inventory, the flight team returns there through
        // HideFlightTeamFromInventory by button or back.
        GameUI<GameUIPlaneInventory>.Instance.Hide(() =>
        {
            GameUI<GameUIFlightTeam>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.7f);
            GameUI<GameUICurrency>.Instance.HideNormal();
            GameUI<GameUISideMenu>.Instance.Hide();
            GameUI<GameUIFlightTeam>.Instance.closeAction = HideFlightTeamFromInventory;
        });
        CustomAndroidAction(HideFlightTeamFromInventory);
    }

    public void HideFlightTeamFromInventory()
    {
        // Inventory, currency bar and side menu come back and badges are recomputed; back then
        // leads to CloseUI.
        GameUI<GameUIFlightTeam>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneInventory>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.5f);
            GameUI<GameUICurrency>.Instance.ShowNormal();
            GameUI<GameUISideMenu>.Instance.Show();
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        });
        CustomAndroidAction(CloseUI);
    }

    public void ShowRecruitPanelFromInventory()
    {
        // The recruit panel replaces the inventory; back returns to the inventory.
        GameUI<GameUIPlaneInventory>.Instance.Hide(() =>
        {
            GameUI<GameUIRecruitPanel>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.7f);
            GameUI<GameUISideMenu>.Instance.Hide();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(HideRecruitPanelFromInventory);
    }

    public void ShowRecruitPanelFromRewardPlaneDetails()
    {
        // Used as the details panel's closeAction after a recruit reward, returning to the recruit
        // panel.
        GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
        {
            GameUI<GameUIRecruitPanel>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.7f);
        });
        CustomAndroidAction(HideRecruitPanelFromInventory);
    }

    public void HideRecruitPanelFromInventory()
    {
        // Common exit from the recruit flows back to the inventory, with badges recomputed once it
        // is shown.
        GameUI<GameUIRecruitPanel>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneInventory>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.5f);
            GameUI<GameUISideMenu>.Instance.Show();
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        });
        CustomAndroidAction(CloseUI);
    }

    public void ShowShopFromRecruitPanel()
    {
        // A shop opened from the recruit panel returns to it by its close button and by back.
        GameUI<GameUIRecruitPanel>.Instance.Hide(() =>
        {
            GameUI<GameUIShop>.Instance.Show();
            GameUI<GameUIShop>.Instance.closeAction = ShowRecruitPanelFromShop;
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(ShowRecruitPanelFromShop);
    }

    public void ShowRecruitPanelFromShop()
    {
        GameUI<GameUIShop>.Instance.Hide(() =>
        {
            GameUI<GameUIRecruitPanel>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0f, 0.7f);
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(HideRecruitPanelFromInventory);
    }

    public void ShowHangarFromRecruitPanel(bool isPremium)
    {
        // Opens the recruit hangar for a premium or normal draw; back is muted while it is shown.
        GameUI<GameUIRecruitPanel>.Instance.Hide(() =>
        {
            GameUI<GameUIGachaponRecruit>.Instance.Show(isPremium);
            GameUI<GameUIRecruitPanel>.Instance.Hide();
        });
        CustomAndroidAction(null);
    }

    public void OpenPlane(bool isPremium)
    {
        // Hands the draw to GachaponGiftManager and mutes back until the reward screen sets a
        // handler.
        Singleton<GachaponGiftManager>.Instance.OpenPlane(isPremium);
        CustomAndroidAction(null);
    }

    public void ShowGachaponPlaneFromRecruit(PlayerPlane planeReward)
    {
        // Once the hangar opening has played, the reward plane's details are shown with
        // closeAction and back both leading to the recruit panel; the currency bar is refreshed
        // immediately, not after the opening.
        GameUI<GameUIGachaponRecruit>.Instance.Open(() =>
        {
            GameUI<GameUIPlaneDetails>.Instance.plane = planeReward;
            GameUI<GameUIPlaneDetails>.Instance.ShowFromRecruit();
            GameUI<GameUIPlaneDetails>.Instance.closeAction = ShowRecruitPanelFromRewardPlaneDetails;
            SoundManager.PlaySFX("GachaponNewPlane");

            CustomAndroidAction(ShowRecruitPanelFromRewardPlaneDetails);
        });
        GameUI<GameUICurrency>.Instance.Refresh();
    }

    public void ShowLevelUpFromDetails(PlayerPlane plane)
    {
        // Level-up starts with empty sacrifice slots every time it opens; back returns to details.
        GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
        {
            GameUI<GameUILevelUp>.Instance.plane = plane;
            GameUI<GameUILevelUp>.Instance.EmptySacrificeSlots();
            GameUI<GameUILevelUp>.Instance.Show();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(BackToDetailsFromLevelUp);
    }

    public void BackToDetailsFromLevelUp()
    {
        // Back after returning follows the details' closeAction, set by whichever path opened the
        // details.
        GameUI<GameUILevelUp>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneDetails>.Instance.Show();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(GameUI<GameUIPlaneDetails>.Instance.closeAction);
    }

    public void ShowPlaneUpgradefromLevelUp(PlayerPlane plane, string localizedHeader)
    {
        // Upgrade result from level-up; leaving it returns to details through
        // BackToDetailsFromPlaneUpgrade.
        GameUI<GameUILevelUp>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneUpgrade>.Instance.Show(plane, localizedHeader);
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(BackToDetailsFromPlaneUpgrade);
    }

    public void BackToDetailsFromPlaneUpgrade()
    {
        // Default data and the blank scene are rebuilt after an upgrade, in the same callback that
        // shows details again.
        GameUI<GameUIPlaneUpgrade>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneDetails>.Instance.Show();
            Singleton<GameData>.Instance.SetDefaultData();
            Singleton<GameManager>.Instance.StartGameBlank();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(GameUI<GameUIPlaneDetails>.Instance.closeAction);
    }

    public void BackToDetailsFromRankUp()
    {
        // Unlike BackToDetailsFromLevelUp, back here is fixed to HideDetailsFromPlaneInventory
        // instead of the details' closeAction.
        GameUI<GameUIRankUp>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneDetails>.Instance.Show();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(HideDetailsFromPlaneInventory);
    }

    public void ShowRankUpFromDetails(PlayerPlane plane)
    {
        GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
        {
            GameUI<GameUIRankUp>.Instance.plane = plane;
            GameUI<GameUIRankUp>.Instance.Show();
        });

        //AndroidBackHardwareButton
        CustomAndroidAction(BackToDetailsFromRankUp);
    }

    public void ShowPlaneUpgradefromRankUp(PlayerPlane plane, string localizedHeader)
    {
        // Upgrade result from rank-up; leaving it takes the same way back to details as the
        // level-up path.
        GameUI<GameUIRankUp>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneUpgrade>.Instance.Show(plane, localizedHeader);
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(BackToDetailsFromPlaneUpgrade);
    }

    public void ShowPlaneSelectionFromFlightTeam(PlaneSlotElement planeSlot,
                                              List<PlayerPlane> availablePlanes,
                                              List<PlayerPlane> inUsePlanes,
                                              List<PlayerPlane> selectedPlanes)
    {
        // Plane picker for a flight team slot; the three lists go to the selection panel
        // unchanged.
        GameUI<GameUIFlightTeam>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneSelection>.Instance.Show(planeSlot, availablePlanes, inUsePlanes, selectedPlanes);
            GameUI<GameUIPlaneSelection>.Instance.closeAction = HidePlaneSelectionFromFlightTeam;
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(HidePlaneSelectionFromFlightTeam);
    }

    public void HidePlaneSelectionFromFlightTeam()
    {
        // The flight team is updated before it is shown again, then data and the blank scene are
        // rebuilt; back follows the flight team's closeAction.
        GameUI<GameUIPlaneSelection>.Instance.Hide(() =>
        {
            GameUI<GameUIFlightTeam>.Instance.UpdateFlightTeam();
            GameUI<GameUIFlightTeam>.Instance.Show();
            Singleton<GameData>.Instance.SetDefaultData();
            Singleton<GameManager>.Instance.StartGameBlank();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(GameUI<GameUIFlightTeam>.Instance.closeAction);
    }

    public void ShowPlaneSelectionFromLevelUp(PlaneSlotElement planeSlot,
                                            List<PlayerPlane> availablePlanes,
                                            List<PlayerPlane> inUsePlanes,
                                            List<PlayerPlane> selectedPlanes)
    {
        // Picker for a level-up slot; closing returns to level-up, and back after that goes to
        // details.
        GameUI<GameUILevelUp>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneSelection>.Instance.Show(planeSlot, availablePlanes, inUsePlanes, selectedPlanes);
            GameUI<GameUIPlaneSelection>.Instance.closeAction = HidePlaneSelectionFromLevelUp;
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(HidePlaneSelectionFromLevelUp);
    }

    public void HidePlaneSelectionFromLevelUp()
    {
        GameUI<GameUIPlaneSelection>.Instance.Hide(() =>
        {
            GameUI<GameUILevelUp>.Instance.Show();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(BackToDetailsFromLevelUp);
    }
    public void ShowPlaneSelectionFromRankUp(PlaneSlotElement planeSlot,
                                              List<PlayerPlane> availablePlanes,
                                              List<PlayerPlane> inUsePlanes,
                                              List<PlayerPlane> selectedPlanes)
    {
        // Picker for a rank-up slot; closing returns to rank-up, and back after that goes to
        // details.
        GameUI<GameUIRankUp>.Instance.Hide(() =>
        {
            GameUI<GameUIPlaneSelection>.Instance.Show(planeSlot, availablePlanes, inUsePlanes, selectedPlanes);
            GameUI<GameUIPlaneSelection>.Instance.closeAction = HidePlaneSelectionFromRankUp;
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(HidePlaneSelectionFromRankUp);
    }

    public void HidePlaneSelectionFromRankUp()
    {
        GameUI<GameUIPlaneSelection>.Instance.Hide(() =>
        {
            GameUI<GameUIRankUp>.Instance.Show();
        });
        //AndroidBackHardwareButton
        CustomAndroidAction(BackToDetailsFromRankUp);
    }

    public void Resurrection(int numberOfTimesResurrected)
    {
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        // numberOfTimesResurrected indexes DataList.ResurrectionCost, so 0 picks the first
        // revive's cost and the value must stay below that array's length.
        GameUI<GameUIResurrection>.Instance.resurrectionCost = DataList.ResurrectionCost[numberOfTimesResurrected];
        GameUI<GameUIResurrection>.Instance.Show();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);
        //AndroidBackHardwareButton
        CustomAndroidAction(ExitFromResurrection);

        // When the panel's Timer elapses, the run ends through ExitFromResurrection only if the
        // panel is still showing; after a revive or a trip to the shop the panel is hidden and the
        // timer does nothing.
        Coroutine timer = StartCoroutine(JalnovexTools.DelayAction(GameUI<GameUIResurrection>.Instance.Timer, () =>
        {
            if (GameUI<GameUIResurrection>.Instance.IsShowing)
            {
                ExitFromResurrection();
            }
        }));
        // The coroutine handle is stored on the panel's ResurrectionWindowCoroutine.
        GameUI<GameUIResurrection>.Instance.ResurrectionWindowCoroutine = timer;
    }

    public void ResurrectGame()
    {
        // Continues the same run once the revive panel hides; back is Pause again.
        GameUI<GameUIResurrection>.Instance.Hide(() =>
        {
            Singleton<GameManager>.Instance.Resurrect();
            GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
            GameUI<GameUIInGame>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
            SoundManager.PlayBGM("Gameplay" + optionProperty.OptionBGMID);
        });
        CustomAndroidAction(Pause);
    }

    public void OpenShopFromResurrection()
    {
        // A shop opened from the revive offer returns to it by button or back.
        GameUI<GameUIResurrection>.Instance.Hide(() =>
        {
            GameUI<GameUIShop>.Instance.Show();
            GameUI<GameUIShop>.Instance.closeAction = BackToResurrectionFromShop;
        });
        //		AndroidBackHardwareButton
        CustomAndroidAction(BackToResurrectionFromShop);
    }

    public void BackToResurrectionFromShop()
    {
        // Back after returning ends the run instead of offering the shop again.
        GameUI<GameUIShop>.Instance.Hide(() =>
        {
            GameUI<GameUIResurrection>.Instance.Show();
        });
        //		AndroidBackHardwareButton
        CustomAndroidAction(ExitFromResurrection);
    }

    public void ExitFromResurrection()
    {
        // Declining the revive leads to the experience screen and then the result.
        GameUI<GameUIResurrection>.Instance.Hide(() =>
        {
            ShowResultExperience();
        });
    }

    public void Resume()
    {
        // Tutorial runs use their own resume; otherwise the plane button shows before take-off and
        // the fuel bar after.
        if (!Singleton<GameData>.Instance.FinishedTutorial)
        {
            TutorialResume();
        }
        else
        {
            GameUI<GameUIPause>.Instance.Hide();
            GameUI<GameUIInGame>.Instance.Show();
            GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
            SoundManager.UnpauseBGM();
            Singleton<GameManager>.Instance.IsPaused = false;

            if (!Singleton<GameManager>.Instance.IsTakeOff)
            {
                GameUI<GameUIInGame>.Instance.ShowPlaneButton();
            }
            else
            {
                GameUI<GameUIInGame>.Instance.ShowFuelBar();
            }
            CustomAndroidAction(Pause);
        }
    }

    public void RestartGameFromPause()
    {
        // The currency and background steps after Hide run at once, while the restart waits in the
        // Hide callback, which is also where back is set to Pause.
        GameUI<GameUIPause>.Instance.Hide(() =>
        {
            Singleton<GameManager>.Instance.RestartGameFromPause();
            GameUI<GameUIInGame>.Instance.EnableStartGameArea(true);
            GameUI<GameUIInGame>.Instance.Show();
            GameUI<GameUIInGame>.Instance.ShowPlaneButton();
            GameUI<GameUICurrency>.Instance.ShowIngame();
            GameUI<GameUIBackground>.Instance.Show(0.2f, 0);
            SoundManager.PlayBGM("Gameplay" + optionProperty.OptionBGMID);

            CustomAndroidAction(Pause);
        });
        GameUI<GameUICurrency>.Instance.HideIngame();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 1f);
    }

    public void ExitGameFromPause()
    {
        // GameManager cleanup and MainStart wait for the pause panel to hide, while the start
        // area, badges, coin bar and opaque background change at once.
        GameUI<GameUIPause>.Instance.Hide(() =>
        {
            Singleton<GameManager>.Instance.ExitGameFromPause();
            MainStart();
        });
        GameUI<GameUIInGame>.Instance.EnableStartGameArea(false);
        Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        GameUI<GameUICurrency>.Instance.HideIngame();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 1f);
    }

    public void Result()
    {
        //Make sure that this stage has been played before
        PlayerStage stage = null;
        if (!Singleton<GameData>.Instance.GetPlayerStage(ref stage, Singleton<GameManager>.Instance.stageProperty.StageID))
        {
            // A new record gets Stars -1, the same locked value StartGameFromStage uses.
            stage = new PlayerStage { StageID = Singleton<GameManager>.Instance.stageProperty.StageID, Stars = -1, BestDistance = 0, IsNew = false };
            if (!Singleton<GameData>.Instance.AddPlayerStage(stage)) throw new System.InvalidOperationException("Already have a stage while trying to add new one");
        }

        // Gift time left is the gift timestamp minus now, clamped at 0: a gift due in 300 seconds
        // reports 300 and one already due reports 0. New best is reported when Score equals
        // BestScore.
        Singleton<GameAnalyticsManager>.Instance.ResultScreenDisplay(Singleton<PlayerDataManager>.Instance.playerData.Coins,
            Mathf.Clamp((int)(Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() - TimeStamp.Now), 0, int.MaxValue),
            Singleton<GachaponGiftManager>.Instance.GetCoinsToGoGachapon(),
            Singleton<GameManager>.Instance.Score == Singleton<GameManager>.Instance.BestScore,
            stage.Stars,
            Singleton<JalnovexUnityAds>.Instance.isCacheVideoAds);

        // Score is rounded to the nearest whole number for display.
        GameUI<GameUIResult>.Instance.Show(Mathf.RoundToInt(Singleton<GameManager>.Instance.Score),
                                               Singleton<GameManager>.Instance.BestScore, null);
        Singleton<GachaponGiftManager>.Instance.sessionAdsWatch = false;
        GameUI<GameUICurrency>.Instance.ShowNormal();
        // Cleared before server time is requested again; until it is true again,
        // UpdateFreeGemGiftTimer skips its badge check.
        Singleton<GachaponGiftManager>.Instance.getServerTime = false;
        Singleton<GameServer>.Instance.GetServerTime();
        Singleton<GachaponGiftManager>.Instance.UpdateServerTime();
        ShowBanner();
        Singleton<GameManager>.Instance.UpdateAchievement();
        GameUI<GameUIAchievements>.Instance.Refresh();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);
        CustomAndroidAction(ExitGameFromResult);
    }

    public void ExitGameFromResult()
    {
        // Coins collected in the run are credited only when the result screen is left, then zeroed
        // so they cannot be credited twice; with none collected nothing is saved.
        GameUI<GameUIBanner>.Instance.Hide();
        GameUI<GameUIResult>.Instance.Hide(() =>
        {
            if (Singleton<GameManager>.Instance.gameplayData.coinsCollected > 0)
            {
                Singleton<GameData>.Instance.AddCoin(Singleton<GameManager>.Instance.gameplayData.coinsCollected);
                GameUI<GameUICurrency>.Instance.Refresh();
                Singleton<PlayerDataManager>.Instance.Save();
                Singleton<GameData>.Instance.SavePlayerDataToOnline();
                Singleton<GameManager>.Instance.gameplayData.coinsCollected = 0;
            }
            Singleton<GameManager>.Instance.ExitFromGame();
            MainStart();
        });
        GameUI<GameUICurrency>.Instance.HideNormal();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 1f);
    }

    public void ShowResultExperience()
    {
        // Experience screen after a survival run; the first back completes its animation and the
        // second goes on to the result.
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        GameUI<GameUICurrency>.Instance.HideIngame();
        GameUI<GameUIResultExperience>.Instance.Show();
        CustomAndroidAction(CompleteExperienceResult);
    }

    public void CompleteExperienceResult()
    {
        GameUI<GameUIResultExperience>.Instance.CompleteExperience();
        CustomAndroidAction(ShowResultFromResultExperience);
    }

    public void ShowResultExperienceFromTutorial()
    {
        // Tutorial counterpart that leaves the currency bar alone and ends at
        // ExitGameFromResultExperienceTutorial.
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        GameUI<GameUIResultExperience>.Instance.Show();
        CustomAndroidAction(CompleteExperienceResultFromTutorial);
    }

    public void CompleteExperienceResultFromTutorial()
    {
        GameUI<GameUIResultExperience>.Instance.CompleteExperience();
        CustomAndroidAction(ExitGameFromResultExperienceTutorial);
    }

    public void ExitGameFromResultExperienceTutorial()
    {
        GameUI<GameUIResultExperience>.Instance.Hide(() =>
        {
            // The result after the tutorial uses a fixed banner set (gift timer, gift box and
            // mission, no gachapon or coin count) instead of ShowBanner's random pick.
            GameUI<GameUIResult>.Instance.Show(Mathf.RoundToInt(Singleton<GameManager>.Instance.Score), Singleton<GameManager>.Instance.BestScore, null);
            Singleton<BannerManager>.Instance.bannerData = new BannerData()
            {
                gameplay = true,
                gameplayGiftTimer = true,
                gameplayGiftBox = true,
                gameplayMission = true,
                gameplayGachapon = false,
                gameplayCoinToGo = false,
            };
            GameUI<GameUIBanner>.Instance.ShowAndRefresh();
            Singleton<GameManager>.Instance.UpdateAchievement();
            GameUI<GameUIAchievements>.Instance.Refresh();
        });
    }

    public void ShowResultFromResultExperience()
    {
        GameUI<GameUIResultExperience>.Instance.Hide(() =>
        {
            // Result runs only after the experience panel has hidden.
            Result();
        });
    }

    public void ShowResultAchievements()
    {
        // Same save, mute and restore pattern as ShowResultLeaderboard, for achievements over the
        // result screen.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        GameUI<GameUIAchievements>.Instance.Show(true, delegate
        {
            CustomAndroidAction(HideResultAchievements);
        });
    }

    public void HideResultAchievements()
    {
        GameUI<GameUIAchievements>.Instance.Hide(() =>
        {
            AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
        });
    }

    public void EnterFinish()
    {
        // The HUD is hidden when the stage finish begins and back stays muted until ShowFinish
        // sets it.
        GameUI<GameUIInGame>.Instance.Hide();
        GameUI<GameUIInGame>.Instance.HideFuelBar();
        CustomAndroidAction(null);
    }

    public void ShowFinish()
    {
        // Stars are computed from the stage property and the run's points once the finish panel is
        // shown, then animated and reported; new best is always reported as false here.
        GameUI<GameUIFinish>.Instance.Show(() =>
        {
            int stars = Singleton<GameData>.Instance.CalculateStar(Singleton<GameManager>.Instance.stageProperty, Singleton<GameManager>.Instance.Point);
            GameUI<GameUIFinish>.Instance.PlayResultStar(stars);
            Singleton<GameAnalyticsManager>.Instance.ResultScreenDisplay(Singleton<PlayerDataManager>.Instance.playerData.Coins,
                                                                         Mathf.Clamp((int)(Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() - TimeStamp.Now), 0, int.MaxValue),
                                                                         Singleton<GachaponGiftManager>.Instance.GetCoinsToGoGachapon(),
                                                                         false,
                                                                         stars,
                                                                         Singleton<JalnovexUnityAds>.Instance.isCacheVideoAds);
        });
        Singleton<GameManager>.Instance.UpdateAchievement();
        GameUI<GameUIAchievements>.Instance.Refresh();
        Singleton<GachaponGiftManager>.Instance.sessionAdsWatch = false;
        ShowBanner();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 0.5f);
        CustomAndroidAction(ExitGameFromFinish);
    }

    public void ExitGameFromFinish()
    {
        GameUI<GameUIBanner>.Instance.Hide();
        // GameManager cleanup and MainStart wait for the finish panel to hide.
        GameUI<GameUIFinish>.Instance.Hide(() =>
        {
            Singleton<GameManager>.Instance.ExitFromGame();
            MainStart();
        });
        GameUI<GameUIBackground>.Instance.Show(0.2f, 1f);
    }

    public void ShowFinishAchievements()
    {
        // Same pattern as ShowResultAchievements, over the finish screen.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        GameUI<GameUIAchievements>.Instance.Show(true, delegate
        {
            CustomAndroidAction(HideFinishAchievements);
        });
    }

    public void HideFinishAchievements()
    {
        GameUI<GameUIAchievements>.Instance.Hide(() =>
        {
            AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
        });
    }

    public void HideResultLeaderBoard()
    {
        // Same steps as HideResultLeaderboard; LeaderBoardClose calls this one.
        GameUI<GameUILeaderBoard>.Instance.Hide(() =>
        {
            AndroidManager.Instance.actionEscapeButton = lastAndroidAction;
        });
    }

    //-------------------------------
    // WORLD COMPLETE REWARD POPUP
    //-------------------------------
    public void WorldGivePlane(NewPlaneProperty plane, NewWorldProperty world)
    {
        // Grants the world's reward plane, marks the world's plane as obtained when the player has
        // a record for that world, saves, and shows the reward popup over a dark background.
        PlayerPlane planeGift = null;
        planeGift = new PlayerPlane
        {
            PlaneID = plane.PlaneID,
            IsNew = true
        };
        Singleton<GameData>.Instance.AddPlayerPlane(planeGift);
        planeGift.IsNew = true;
        PlayerWorld pw = null;
        if (Singleton<GameData>.Instance.GetPlayerWorld(ref pw, world.WorldID)) pw.IsObtainWorldPlane = true;
        Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        Singleton<PlayerDataManager>.Instance.Save();
        Singleton<GameManager>.Instance.StartGameBlank();
        GameUI<GameUIPlaneRewardPopup>.Instance.SetActionButton(WorldGivePlaneClose);
        GameUI<GameUIPlaneRewardPopup>.Instance.ShowContinue(plane);
        GameUI<GameUISystemBackground>.Instance.Show(0.9f);
        GameUI<GameUIStageSelection>.Instance.Refresh();

        // The handler in place is saved after the popup is set up and restored by
        // WorldGivePlaneClose once the popup hides.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(WorldGivePlaneClose);
    }

    public void WorldGivePlaneClose()
    {
        GameUI<GameUIPlaneRewardPopup>.Instance.Hide(() =>
        {
            GameUI<GameUISystemBackground>.Instance.Hide();
            CustomAndroidAction(lastAndroidAction);
        });
    }

    public void Localization()
    {
        // Language picker; back closes it, and the next back goes to CloseUI.
        GameUI<GameUISystemBackground>.Instance.Show(0.5f);
        GameUI<GameUILocalization>.Instance.Show();
        CustomAndroidAction(LocalizationClose);
    }

    public void LocalizationClose()
    {
        GameUI<GameUILocalization>.Instance.Hide(GameUI<GameUISystemBackground>.Instance.Hide);
        CustomAndroidAction(CloseUI);
    }

    public void ShowAbout()
    {
        // About panel over a half-dim background; back closes it, then CloseAbout hides it again
        // and points back at CloseUI.
        GameUI<GameUISystemBackground>.Instance.Show(0.5f);
        GameUI<GameUIAbout>.Instance.Show();
        CustomAndroidAction(AboutClose);
    }

    public void AboutClose()
    {
        GameUI<GameUIAbout>.Instance.Hide(GameUI<GameUISystemBackground>.Instance.Hide);
        CustomAndroidAction(CloseAbout);
    }

    public void ShowEula()
    {
        // Opens the licence page in the external browser.
        Application.OpenURL("https://docs.example/eula");
    }

    //---------------
    // DAILY LOGIN
    //---------------
    public void DailyLoginShow(int amout)
    {
        // amout goes to the panel unchanged; back hides it and then opens the quit confirmation.
        GameUI<GameUIDailyLogin>.Instance.Show(amout);
        CustomAndroidAction(DailyLoginHide);
    }

    public void DailyLoginHide()
    {
        GameUI<GameUIDailyLogin>.Instance.Hide();
        CustomAndroidAction(AndroidQuit);
    }

    public void UnityAdsShowVideo()
    {
        // Plays a rewarded video with UI animation flagged; the callback ends the animation and
        // counts the watch whether or not the video finished.
        GameUIManager.StartAnimate();
        JalnovexFlurryAnalytics.PageView();
        Singleton<JalnovexUnityAds>.Instance.ShowVideo(delegate (bool isSuccess)
        {
            GameUIManager.StopAnimate();
            Singleton<GachaponGiftManager>.Instance.sessionAdsWatch = true;
            Singleton<GachaponGiftManager>.Instance.sessionAdsWatchCount++;
            if (isSuccess)
            {
                // Only a completed view saves the current handler, credits
                // DataList.VideoAdsCoinAmount, saves locally and online and shows the coin popup
                // with back pointed at its close.
                lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
                Singleton<GameData>.Instance.AddCoin(DataList.VideoAdsCoinAmount);
                Singleton<PlayerDataManager>.Instance.Save();
                Singleton<GameData>.Instance.SavePlayerDataToOnline();
                GameUI<GameUICurrency>.Instance.Refresh();
                GameUI<GameUISystemBackground>.Instance.Show(0.9f);
                GameUI<GameUICoinsRewardPopup>.Instance.SetActionButton(CloseUnityAdsRewardPopup);
                GameUI<GameUICoinsRewardPopup>.Instance.Show(DataList.VideoAdsCoinAmount);
                GameUI<GameUICoinsRewardPopup>.Instance.PlayCoinParticle();

                CustomAndroidAction(CloseUnityAdsRewardPopup);

                Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerAdWatchCompleted();
            }
            else
            {
                Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerAdWatchAborted();
            }
        });
    }

    public void UnityAdsShowVideoAfterRevive()
    {
        // Revive by video: a finished view saves data and calls ResurrectGame; an aborted one
        // changes nothing further.
        GameUIManager.StartAnimate();
        JalnovexFlurryAnalytics.PageView();
        Singleton<JalnovexUnityAds>.Instance.ShowVideo(delegate (bool isSuccess)
        {
            GameUIManager.StopAnimate();
            Singleton<GachaponGiftManager>.Instance.sessionAdsWatch = true;
            Singleton<GachaponGiftManager>.Instance.sessionAdsWatchCount++;
            if (isSuccess)
            {
                lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
                Singleton<PlayerDataManager>.Instance.Save();
                Singleton<GameData>.Instance.SavePlayerDataToOnline();
                GameUI<GameUICurrency>.Instance.Refresh();
                Singleton<GameData>.Instance.SaveToOnline();
                Singleton<GameControl>.Instance.ResurrectGame();
            }
            else
            {

            }
        });
    }

    public void CloseUnityAdsRewardPopup()
    {
        // Updates banner flags after a video reward: the ads entry is hidden, the gift timer shown
        // and, when a gachapon can be played, the coin count entry swapped for the gachapon entry.
        GameUI<GameUICoinsRewardPopup>.Instance.Hide(() =>
        {
            Singleton<BannerManager>.Instance.bannerData.gameplayAds = false;
            Singleton<BannerManager>.Instance.bannerData.gameplayGiftTimer = true;
            if (Singleton<GachaponGiftManager>.Instance.CanPlayGachapon())
            {
                Singleton<BannerManager>.Instance.bannerData.gameplayGachapon = true;
                Singleton<BannerManager>.Instance.bannerData.gameplayCoinToGo = false;
            }
            GameUI<GameUIBanner>.Instance.RefreshGroupGameplay();
            GameUI<GameUISystemBackground>.Instance.Hide();
        });
        CustomAndroidAction(lastAndroidAction);
    }

    public void FacebookSuccessPopup()
    {
        // Back and the Done button both hide the alert and put back the handler saved before the
        // share began.
        CustomAndroidAction(() =>
        {
            GameUI<GameUIAlert>.Instance.Hide();
            CustomAndroidAction(lastAndroidAction);
        });
        GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("FACEBOOK_SHARE_SUCCESS"),
            GarnoviaLocalization.Get("DONE"), () =>
            {
                GameUI<GameUIAlert>.Instance.Hide();
                CustomAndroidAction(lastAndroidAction);
            });
    }

    public void FacebookCanceledPopup()
    {
        CustomAndroidAction(() =>
        {
            GameUI<GameUIAlert>.Instance.Hide();
            CustomAndroidAction(lastAndroidAction);
        });
        GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("FACEBOOK_SHARE_CANCELED"),
            GarnoviaLocalization.Get("DONE"), () =>
            {
                GameUI<GameUIAlert>.Instance.Hide();
                CustomAndroidAction(lastAndroidAction);
            });
    }

    public void FacebookShareResult()
    {
        // Shares the last survival run, with the header filled from the last distance and the
        // localized world name. The caller's handler is saved and back muted first; success and
        // failure each hide the loader and show their alert.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        GameUI<GameUILoader>.Instance.Show(() =>
        {
            Singleton<GameControl>.Instance.RefreshScoreboard();
            JalnovexFacebookFeedAPI feed = new JalnovexFacebookFeedAPI()
            {
                url = "https://share.example/app",
                header = GarnoviaLocalization.Get(
                    "FACEBOOK_SHARE_RESULT",
                    Singleton<GameManager>.Instance.LastDistance.ToString(),
                    GarnoviaLocalization.Get(Singleton<GameManager>.Instance.worldProperty.WorldNameKey)),
                caption = GarnoviaLocalization.Get("FACEBOOK_SHARE_DESC"),
                description = "Retro Wings",
                picture = "http://cdn.example/share_picture.png"
            };
            Singleton<JalnovexFacebookAPI>.Instance.FeedAPI(feed, delegate (bool isShareSuccess)
            {
                if (isShareSuccess)
                {
                    GameUI<GameUILoader>.Instance.Hide();
                    FacebookSuccessPopup();
                    Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerShareSuccess();
                }
                else
                {
                    GameUI<GameUILoader>.Instance.Hide();
                    FacebookCanceledPopup();
                    Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerShareFailure();
                }
            });
        });
    }

    public void FacebookShareFinish()
    {
        // Shares a finished quest stage after logging in; the header takes the stage id and the
        // star count computed as ShowFinish does. A failed login goes straight to the canceled
        // alert.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        GameUI<GameUILoader>.Instance.Show(() =>
        {
            Singleton<GameServer>.Instance.FacebookLogin(delegate (bool isSuccess)
            {
                if (isSuccess)
                {
                    Singleton<GameControl>.Instance.RefreshScoreboard();
                    JalnovexFacebookFeedAPI feed = new JalnovexFacebookFeedAPI()
                    {
                        url = "https://share.example/app",
                        header = GarnoviaLocalization.Get("FACEBOOK_SHARE_FINISHSTAGE",
                            Singleton<GameManager>.Instance.stageProperty.StageID.ToString(),
                            Singleton<GameData>.Instance.CalculateStar(Singleton<GameManager>.Instance.stageProperty, Singleton<GameManager>.Instance.Point).ToString()),
                        caption = GarnoviaLocalization.Get("FACEBOOK_SHARE_DESC"),
                        description = "Retro Wings",
                        picture = "http://cdn.example/share_picture.png"
                    };
                    Singleton<JalnovexFacebookAPI>.Instance.FeedAPI(feed, delegate (bool isShareSuccess)
                    {
                        if (isShareSuccess)
                        {
                            GameUI<GameUILoader>.Instance.Hide();
                            FacebookSuccessPopup();
                            Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerShareSuccess();
                        }
                        else
                        {
                            GameUI<GameUILoader>.Instance.Hide();
                            FacebookCanceledPopup();
                            Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerShareFailure();
                        }
                    });
                }
                else
                {
                    GameUI<GameUILoader>.Instance.Hide();
                    FacebookCanceledPopup();
                }
            });
        });
    }

    public void FacebookInviteFriends()
    {
        // Opens the friend invite dialog and restores back whatever the result.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
        GameUI<GameUILoader>.Instance.Show(() =>
        {
            Singleton<JalnovexFacebookAPI>.Instance.InviteFriendsModal(15, false, delegate (bool isSuccess)
            {
                CustomAndroidAction(lastAndroidAction);
                GameUI<GameUILoader>.Instance.Hide();
            });
        });
    }

    public void RestorePurchase()
    {
        // Starts a purchase restore behind the loader; PopupRestoreSuccessful and
        // PopupRestoreFailed hide that loader, and PopupRestoreClose puts the saved handler back.
        GameUI<GameUILoader>.Instance.Show(() =>
        {
            Singleton<GameData>.Instance.MonetizationQuery();
        });
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
    }

    public void PopupRestoreSuccessful()
    {
        GameUI<GameUILoader>.Instance.Hide();
        GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_RESTORE_SUCCESS"),
            GarnoviaLocalization.Get("DONE"), () =>
            {
                PopupRestoreClose();
            });
        CustomAndroidAction(PopupRestoreClose);
    }

    public void PopupRestoreFailed()
    {
        GameUI<GameUILoader>.Instance.Hide();
        GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("STORE_RESTORE_FAILED"),
            GarnoviaLocalization.Get("DONE"), () =>
            {
                PopupRestoreClose();
            });
        CustomAndroidAction(PopupRestoreClose);
    }
    public void PopupRestoreClose()
    {
        // The saved handler returns only after the alert has finished hiding.
        GameUI<GameUIAlert>.Instance.Hide(() =>
        {
            CustomAndroidAction(lastAndroidAction);
        });
    }

    public void ShowOutdate()
    {
        // Blocking update alert: OK and back both open the store page, hide the alert and quit, so
        // the app cannot be used past it.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        GameUI<GameUILoader>.Instance.Hide();
        GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("SYSTEM_UPDATE"),
            GarnoviaLocalization.Get("SYSTEM_OKAY"), () =>
            {
                Application.OpenURL("http://play.google.com/store/apps/details?id=com.garnovia.retrowingsgame");
                HideOutdateandNoInternet();
                Application.Quit();
            });
        CustomAndroidAction(() =>
        {
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.garnovia.retrowingsgame");
            HideOutdateandNoInternet();
            Application.Quit();
        });
    }

    public void ShowNoInternet()
    {
        // Lost-connection alert; closing restores the saved handler, and Facebook initialization
        // is retried straight away.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        GameUI<GameUILoader>.Instance.Hide();
        GameUI<GameUIAlert>.Instance.Show(GarnoviaLocalization.Get("SYSTEM_NOINTERNET"),
            GarnoviaLocalization.Get("SYSTEM_OKAY"), () =>
            {
                HideOutdateandNoInternet();
            });
        CustomAndroidAction(HideOutdateandNoInternet);
        InternetAction();
    }

    public void HideOutdateandNoInternet()
    {
        GameUI<GameUIAlert>.Instance.Hide();
        CustomAndroidAction(lastAndroidAction);
    }

    public void ShowBanner()
    {
        // Picks banners at random, works out the gameplay banner set, then shows and refreshes the
        // banner panel.
        Singleton<BannerManager>.Instance.RandomShowBanner();
        Singleton<BannerManager>.Instance.CalculateBannerGameplay();
        GameUI<GameUIBanner>.Instance.ShowAndRefresh();
    }

    public void BannerRedirectToFacebookPage()
    {
        // Opens the page, hides the banner and sets the FacebookPageLike status to true, creating
        // the record first if the player has none.
        Application.OpenURL("http://www.facebook.com/examplegame.page");
        GameUI<GameUIBanner>.Instance.Hide();
        PlayerStatus status = null;
        if (!Singleton<GameData>.Instance.GetPlayerStatus(ref status, "FacebookPageLike"))
        {
            status = new PlayerStatus { StatusID = "FacebookPageLike", Value = false };
            if (!Singleton<GameData>.Instance.AddPlayerStatus(status)) throw new System.InvalidOperationException("Already have a status while trying to add new one");
        }
        status.Value = true;
    }
    public void BannerRedirectToRateUs()
    {
        // Opens the store's review page and sets the GameReviewStore status the same way.
        Application.OpenURL("market://details?id=com.garnovia.retrowingsgame");
        GameUI<GameUIBanner>.Instance.Hide();
        PlayerStatus status = null;
        if (!Singleton<GameData>.Instance.GetPlayerStatus(ref status, "GameReviewStore"))
        {
            status = new PlayerStatus { StatusID = "GameReviewStore", Value = false };
            if (!Singleton<GameData>.Instance.AddPlayerStatus(status)) throw new System.InvalidOperationException("Already have a status while trying to add new one");
        }
        status.Value = true;
    }

    public void BannerRedirectToFeedback()
    {
        string email = "support@studio.example";

        string name = WWW.EscapeURL("Retro Wings Feedback").Replace("+", "%20");
        string text = WWW.EscapeURL("<Describe your feedback here>").Replace("+", "%20");
        Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", email, name, text));
        GameUI<GameUIBanner>.Instance.Hide();
        PlayerStatus status = null;
        if (!Singleton<GameData>.Instance.GetPlayerStatus(ref status, "FeedBackUs"))
        {
            status = new PlayerStatus { StatusID = "FeedBackUs", Value = false };
            if (!Singleton<GameData>.Instance.AddPlayerStatus(status)) throw new System.InvalidOperationException("Already have a status while trying to add new one");
        }
        status.Value = true;
    }

    //-------------------
    // GIFT & HANGAR
    //-------------------
    public void ShowGachaponHangar()
    {
        // Leaves the result screen for the gachapon popup; back closes it.
        GameUI<GameUIBanner>.Instance.Hide();
        GameUI<GameUIResult>.Instance.Hide(() =>
        {
            GameUI<GameUIGachaponPopup>.Instance.Show();
            CustomAndroidAction(CloseGachaponHangar);
        });
    }

    public void CloseGachaponHangar()
    {
        // Closing the gachapon ends the run and rebuilds the main menu once the popup hides; back
        // is muted meanwhile.
        GameUI<GameUIGachaponPopup>.Instance.Hide(() =>
        {
            Singleton<GameManager>.Instance.ExitFromGame();
            MainStart();
        });
        GameUI<GameUICurrency>.Instance.HideNormal();
        GameUI<GameUIBackground>.Instance.Show(0.2f, 1f);
        CustomAndroidAction(null);
    }

    public void OpenGachaponPlane()
    {
        // Hands the draw to GachaponGiftManager and mutes back until the reward details set a
        // handler.
        Singleton<GachaponGiftManager>.Instance.OpenGachapon();
        CustomAndroidAction(null);
    }

    public void ShowGachaponPlaneDetails(PlayerPlane planeReward)
    {
        // The plane's property is looked up for analytics before the opening plays.
        NewPlaneProperty plane = Singleton<GameData>.Instance.planeData.PlaneList.Find(
            x => x.PlaneID == planeReward.PlaneID);
        Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerReceivePlane(plane);
        GameUI<GameUIGachaponPopup>.Instance.Open(delegate
        {
            GameUI<GameUIPlaneDetails>.Instance.plane = planeReward;
            GameUI<GameUIPlaneDetails>.Instance.ShowFromRecruit();
            GameUI<GameUIPlaneDetails>.Instance.closeAction = CloseGachaponPlaneDetails;
            SoundManager.PlaySFX("GachaponNewPlane");
            CustomAndroidAction(CloseGachaponPlaneDetails);
        });
        GameUI<GameUICurrency>.Instance.Refresh();
    }

    public void CloseGachaponPlaneDetails()
    {
        // If another draw is possible, details close back to the gachapon popup; otherwise the run
        // ends and the main menu is rebuilt.
        if (Singleton<GachaponGiftManager>.Instance.CanPlayGachapon())
        {
            GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
            {
                GameUI<GameUIGachaponPopup>.Instance.Show();
                CustomAndroidAction(CloseGachaponHangar);
            });
        }
        else
        {
            GameUI<GameUIPlaneDetails>.Instance.Hide(() =>
            {
                Singleton<GameManager>.Instance.ExitFromGame();
                MainStart();
            });
            GameUI<GameUICurrency>.Instance.HideNormal();
            GameUI<GameUIBackground>.Instance.Show(0.2f, 1f);
            CustomAndroidAction(null);
        }
    }

    public void ShowGiftBox()
    {
        // Gift box over a dark background; the current handler is saved and back muted until
        // opening the box shows its reward.
        GameUI<GameUISystemBackground>.Instance.Show(0.9f);
        GameUI<GameUIGiftBoxPopup>.Instance.ShowGiftBox();
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        CustomAndroidAction(null);
    }

    public void OpenGiftBox()
    {
        Singleton<GachaponGiftManager>.Instance.OpenGiftBox();
    }

    public void ShowGiftBoxPopup(int coinAmount)
    {
        Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerReceiveCoin(coinAmount);
        // Coin popup after the box has opened; back closes it at once, even before the popup
        // appears.
        GameUI<GameUIGiftBoxPopup>.Instance.OpenGiftBox(() =>
        {
            GameUI<GameUICoinsRewardPopup>.Instance.SetActionButton(CloseGiftBoxPopup);
            GameUI<GameUICoinsRewardPopup>.Instance.Show(coinAmount);
            GameUI<GameUICoinsRewardPopup>.Instance.PlayCoinParticle();
            GameUI<GameUICurrency>.Instance.Refresh();
        });
        CustomAndroidAction(CloseGiftBoxPopup);
    }

    public void CloseGiftBoxPopup()
    {
        // Clears the gift box and ads banner flags, shows the gift timer, swaps in the gachapon
        // entry when one can be played, and two seconds later may ask about notifications.
        GameUI<GameUICoinsRewardPopup>.Instance.Hide(() =>
        {
            Singleton<BannerManager>.Instance.bannerData.gameplayGiftBox = false;
            Singleton<BannerManager>.Instance.bannerData.gameplayAds = false;
            Singleton<BannerManager>.Instance.bannerData.gameplayGiftTimer = true;
            if (Singleton<GachaponGiftManager>.Instance.CanPlayGachapon())
            {
                Singleton<BannerManager>.Instance.bannerData.gameplayGachapon = true;
                Singleton<BannerManager>.Instance.bannerData.gameplayCoinToGo = false;
            }
            GameUI<GameUIBanner>.Instance.RefreshGroupGameplay();
            GameUI<GameUISystemBackground>.Instance.Hide();

            StartCoroutine(GiftBoxPopupNotification());
        });
        CustomAndroidAction(lastAndroidAction);
    }

    /// <summary>
    /// Two seconds after a reward popup closes, a player with notifications off whose next gift is
    /// more than DataList.GiftTimers[1] and at most GiftTimers[2] seconds away is asked to turn
    /// them on; the array needs at least three entries. Yes sets OptionNotification, and both
    /// answers restore the saved handler.
    /// </summary>
    public IEnumerator GiftBoxPopupNotification()
    {
        yield return new WaitForSeconds(2f);
        if (!optionProperty.OptionNotification && Singleton<GachaponGiftManager>.Instance.GetIntTimeGiftLeft() > DataList.GiftTimers[1] && Singleton<GachaponGiftManager>.Instance.GetIntTimeGiftLeft() <= DataList.GiftTimers[2])
        {
            lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
            CustomAndroidAction(null);
            GameUI<GameUIConfilm>.Instance.Show(GarnoviaLocalization.Get("GIFTREWARD_NOTICE"), // Do you want to recieve gift more often
                GarnoviaLocalization.Get("QUIT_YES"), // Yes
                GarnoviaLocalization.Get("QUIT_NO"), // No
                delegate
                {
                    optionProperty.OptionNotification = true;
                    GameUI<GameUIConfilm>.Instance.Hide();
                    CustomAndroidAction(lastAndroidAction);
                },
               delegate
               {
                   GameUI<GameUIConfilm>.Instance.Hide();
                   CustomAndroidAction(lastAndroidAction);
               });
        }
    }

    //-------------------
    // MISSIONS SYSTEM
    //-------------------

    public void SetupMissionAndUpdate(string missionID)
    {
        // Sets up the mission and redraws the gameplay banners.
        Singleton<MissionManager>.Instance.SetupNewMission(missionID);
        GameUI<GameUIBanner>.Instance.RefreshGroupGameplay();
    }

    public void MissionGetLastReward()
    {
        // Pays out the first mission marked successful: the coin reward is added, the mission
        // removed, data saved and the popup shown. A mission whose coin reward is 0 stays in the
        // list.
        PlayerMission mission = Singleton<PlayerDataManager>.Instance.playerData.Missions.Find(x => x.IsSuccess);
        if (mission != null)
        {
            MissionProperty missionProperty = Singleton<GameData>.Instance.FindMissionProperty(x => x.missionID == mission.MissionID);
            if (missionProperty.missionRewardCoinsAmount > 0)
            {
                Singleton<GameData>.Instance.AddCoin(missionProperty.missionRewardCoinsAmount);
                Singleton<GameData>.Instance.RemovePlayerMission(mission.MissionID);
                Singleton<PlayerDataManager>.Instance.Save();
                Singleton<GameData>.Instance.SavePlayerDataToOnline();
                ShowMissionRewardPopup(missionProperty.missionRewardCoinsAmount);
            }
            if (missionProperty.missionRewardPlaneID.Count > 0)
            {
            }
        }
    }

    public void ShowMissionRewardPopup(int coinAmount)
    {
        // Saves the back handler before showing the coin popup; back closes it.
        lastAndroidAction = AndroidManager.Instance.actionEscapeButton;
        Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerReceiveCoin(coinAmount);
        GameUI<GameUISystemBackground>.Instance.Show(0.9f);
        GameUI<GameUICoinsRewardPopup>.Instance.SetActionButton(CloseMissionRewardPopup);
        GameUI<GameUICoinsRewardPopup>.Instance.Show(coinAmount);
        GameUI<GameUICoinsRewardPopup>.Instance.PlayCoinParticle();
        GameUI<GameUICurrency>.Instance.Refresh();
        CustomAndroidAction(CloseMissionRewardPopup);
    }

    public void CloseMissionRewardPopup()
    {
        // Swaps in the gachapon banner when one can be played, hides the background and schedules
        // the notification prompt.
        GameUI<GameUICoinsRewardPopup>.Instance.Hide(() =>
        {
            if (Singleton<GachaponGiftManager>.Instance.CanPlayGachapon())
            {
                Singleton<BannerManager>.Instance.bannerData.gameplayGachapon = true;
                Singleton<BannerManager>.Instance.bannerData.gameplayCoinToGo = false;
            }
            GameUI<GameUIBanner>.Instance.RefreshGroupGameplay();
            GameUI<GameUISystemBackground>.Instance.Hide();
            StartCoroutine(GiftBoxPopupNotification());
        });
        CustomAndroidAction(lastAndroidAction);
    }

    public void RefreshScoreboard()
    {
        // Sets the leaderboard's three reload flags; called after Facebook login or logout and
        // before a share.
        GameUI<GameUILeaderBoard>.Instance.toggleUpdate = true;
        GameUI<GameUILeaderBoard>.Instance.toggleRefreshTournaments = true;
        GameUI<GameUILeaderBoard>.Instance.toggleRefreshFriends = true;
    }

    public void UpdateFreeGemGiftTimer()
    {
        // Called every frame from Update; while server time is known and a free gem is available,
        // the badges are recomputed every frame.
        if (GameUI<GameUIShop>.Instance.IsShowing)
        {
            GameUI<GameUIShop>.Instance.UpdateGiftTimer();
        }
        if (Singleton<GachaponGiftManager>.Instance.getServerTime && Singleton<GachaponGiftManager>.Instance.CanGetFreeGem())
        {
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        }
    }

    public void UpdateLocalization()
    {
        // Pushes the current language to every panel; Start calls this first so text is set before
        // any panel is shown, and the option panel's flag icon is refreshed last.
        GameUI<GameUIStart>.Instance.UpdateLocalization();
        GameUI<GameUIStageSelection>.Instance.UpdateLocalization();
        GameUI<GameUIPlaneSelection>.Instance.UpdateLocalization();
        GameUI<GameUIPlaneInventory>.Instance.UpdateLocalization();
        GameUI<GameUIFlightTeam>.Instance.UpdateLocalization();
        GameUI<GameUIPlaneDetails>.Instance.UpdateLocalization();
        GameUI<GameUIPlaneSellConfirmation>.Instance.UpdateLocalization();
        GameUI<GameUIResultExperience>.Instance.UpdateLocalization();
        GameUI<GameUILevelUp>.Instance.UpdateLocalization();
        GameUI<GameUIRankUp>.Instance.UpdateLocalization();
        GameUI<GameUIRecruitPanel>.Instance.UpdateLocalization();
        GameUI<GameUIPlaneUpgrade>.Instance.UpdateLocalization();
        GameUI<GameUIAchievements>.Instance.UpdateLocalization();
        GameUI<GameUINoCoinsPopUp>.Instance.UpdateLocalization();
        GameUI<GameUIInGame>.Instance.UpdateLocalization();
        GameUI<GameUIPause>.Instance.UpdateLocalization();
        GameUI<GameUIResult>.Instance.UpdateLocalization();
        GameUI<GameUIFinish>.Instance.UpdateLocalization();
        GameUI<GameUIShop>.Instance.UpdateLocalization();
        GameUI<GameUIResurrection>.Instance.UpdateLocalization();
        GameUI<GameUIBanner>.Instance.UpdateLocalization();
        GameUI<GameUITutorial>.Instance.UpdateLocalization();
        GameUI<GameUIAchievementPopup>.Instance.UpdateLocalization();
        GameUI<GameUILeaderboardRewardPopup>.Instance.UpdateLocalization();
        GameUI<GameUILocalization>.Instance.UpdateLocalization();
        GameUI<GameUIDailyLogin>.Instance.UpdateLocalization();
        GameUI<GameUIAlert>.Instance.UpdateLocalization();
        GameUI<GameUIConfilm>.Instance.UpdateLocalization();
        GameUI<GameUILoader>.Instance.UpdateLocalization();
        GameUI<GameUIMusicSelect>.Instance.UpdateLocalization();
        GameUI<GameUIGiftBoxPopup>.Instance.UpdateLocalization();
        GameUI<GameUIPlaneRewardPopup>.Instance.UpdateLocalization();
        GameUI<GameUICoinsRewardPopup>.Instance.UpdateLocalization();
        GameUI<GameUIAbout>.Instance.UpdateLocalization();
        GameUI<GameUIOption>.Instance.UpdateLocalization();
        GameUI<GameUILeaderBoard>.Instance.UpdateLocalization();
        GameUI<GameUIHowToPlay>.Instance.UpdateLocalization();
        GameUI<GameUIOption>.Instance.RefreshFlag();
    }
}
