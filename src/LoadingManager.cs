/*
 * Runs the loading screen. Once the intro has appeared, one coroutine works through the
 * connection, maintenance, live-event, social SDK, local and social data, version and server login
 * steps, and then loads the scene given by sceneID. Callbacks from other managers set private done
 * flags, and the coroutine polls these every frame. A blocking result (a failed connection,
 * maintenance or an outdated version) hides the modal, shows an alert or popup and ends the
 * coroutine, and the offline popup actions restart it through Initialize. Every dialog also
 * rebinds the escape button through CustomAndroidAction, so the key does the same as the dialog's
 * main button.
 */
using UnityEngine;
using System.Collections;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using System;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Ez;
using Newtonsoft.Json;

public class LoadingManager : Singleton<LoadingManager>
{
    /// <summary>
    /// Build index of the scene loaded at the end of LoadLevelAsync.
    /// </summary>
    [SerializeField]
    private int sceneID;
    private bool isCheckVersionDone;
    /// <summary>
    /// Set false before the maintenance lookups and true once they finish; LoadLevelAsync polls it.
    /// </summary>
    private bool isCheckMaintenanceDone;
    /// <summary>
    /// Set by the CheckEvent callback whatever the result, so a failed event check never stops
    /// loading. Only this class sets it, and only ever to true.
    /// </summary>
    private bool isCheckEventDone;
    /// <summary>
    /// Gates scene loading. Set false when a server login begins, and true when offline, in
    /// LoginToServerCallback, or in PlayOfflineAccept.
    /// </summary>
    private bool isCheckSaveData;
    /// <summary>
    /// Assigned in the Inspector; LoadLevelAsync polls its hasVersionBeenChecked and isVersionValid
    /// after CheckVersion.
    /// </summary>
    public VersionCheck versionCheck;
    public string maintenanceGlobalURL = "https://maintenance.example/global/maintenance.txt";
    public string maintenanceGameURL = "https://maintenance.example/game/maintenance.txt";
    public bool IsCheckingEvent { get; private set; }
    public bool IsEventChecked { get; private set; }
    public bool IsCheckingVersion { get; private set; }
    public bool IsLoadingPlaneWeights { get; private set; }
    public bool IsVersionChecked { get; private set; }

    /// <summary>
    /// Maps event id to an active flag, rebuilt from each successful EVENTCHECK reply.
    /// </summary>
    public Dictionary<string, bool> Event = new Dictionary<string, bool>();

    private Action<bool> checkVersionCallback;
    private Action<bool> checkEventCallback;
    /// <summary>
    /// Kept so Initialize can stop a running load before starting another.
    /// </summary>
    private Coroutine loadLevelCoroutine;
    private GameUILoadingBar gameUILoadingBar;


    void Awake()
    {
        // Registers this instance so other scripts can reach it through Singleton<LoadingManager>.
        Singleton<LoadingManager>.Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Texts are localized and SDK initialization is started first, and the loading coroutine
        // begins only after the intro has finished appearing.
        UpdateLocalization();
        InternetAction();
        Singleton<GameAnalyticsManager>.Instance.GarnoviaLogoDisplay();
        GameUI<GameUIIntro>.Instance.Appear(() =>
        {
            Singleton<GameAnalyticsManager>.Instance.LoadingScreenDisplay();
            Initialize();
        });
    }

    private void Initialize()
    {
        // Stopping the earlier run keeps two coroutines from polling flags and loading the scene
        // at the same time.
        if (loadLevelCoroutine != null)
        {
            StopCoroutine(loadLevelCoroutine);
        }
        loadLevelCoroutine = StartCoroutine(LoadLevelAsync());
    }

    private void InternetAction()
    {
        // Starts SDK initialization; LoadLevelAsync later waits on FB.IsInitialized.
        Singleton<JalnovexFacebookAPI>.Instance.Init(Singleton<JalnovexFacebookAPI>.Instance.ActiveApplication);
    }

    private void CheckVersion()
    {
        versionCheck.CheckVersion(Singleton<ConnectionManager>.Instance.arknet);
    }

    public void CheckEvent(Action<bool> callback = null)
    {
        // While a request is in flight, a second caller's callback is dropped and never invoked.
        if (IsCheckingEvent) return;
        if (IsEventChecked && callback != null) { callback(true); return; }

        IsCheckingEvent = true;
        checkEventCallback = callback;
        // The reply arrives in CheckEventCallback as a success flag and a JArray of event rows.
        Singleton<ConnectionManager>.Instance.SendSyncQueue("EVENTCHECK", null, CheckEventCallback);
    }

    private void CheckEventCallback(bool isSuccess, JArray obj)
    {
        // Cleared first, so a failed reply still allows a new check.
        IsCheckingEvent = false;
        if (isSuccess)
        {
            // On success the dictionary is replaced wholesale; on failure the previous entries
            // stay. Duplicate event_id values in one reply would make Add throw.
            Event.Clear();
            for (int i = 0; i < obj.Count; i++)
            {
                // Example: a row with event_id 7 and event_state 1 becomes Event["7"] = true, and
                // any other state gives false.
                Event.Add(obj[i]["event_id"].ToString(), (int)obj[i]["event_state"] == 1);
            }
            IsEventChecked = true;
        }

        // The caller hears about both success and failure.
        if (checkEventCallback != null)
        {
            checkEventCallback(isSuccess);
        }
    }

    private void CheckMaintenance()
    {
        isCheckMaintenanceDone = false;
        // The second file is requested only when the first load reports true. Either way the step
        // ends with isCheckMaintenanceDone true, and the outcome is read afterwards from
        // MaintenanceControl.isMaintenance.
        Singleton<MaintenanceControl>.Instance.Load(
            maintenanceGlobalURL,
            isGlobalSuccess =>
            {
                if (isGlobalSuccess == true)
                {
                    Singleton<MaintenanceControl>.Instance.Load(
                        maintenanceGameURL,
                        a =>
                        {
                            // Only the completion of this second load matters here; its flag is
                            // ignored.
                            isCheckMaintenanceDone = true;
                        }
                    );
                }
                else
                {
                    isCheckMaintenanceDone = true;
                }
            }
        );
    }

    IEnumerator LoadLevelAsync()
    {
        // Starting at 0.5 shows the bar half full, and it moves only once the scene's load
        // progress passes that value.
        float percent = 0.5f;
        // Start time for the loading duration that is reported to analytics at the end.
        float loadStartTime = Time.realtimeSinceStartup;

        GameUILoadingBar gameUILoadingBar = GameUI<GameUILoadingBar>.Instance;
        GameUILoadingModal gameUILoadingModal = GameUI<GameUILoadingModal>.Instance;
        gameUILoadingBar.Show();
        gameUILoadingModal.Show();

        // Reconnects stay off during the pre-login checks and are turned back on just before the
        // server login.
        Singleton<ConnectionManager>.Instance.IsReconnectable = false;
        // Also waits out a connection attempt started by PlayOfflineTryAgain before IsError is
        // read.
        while (Singleton<ConnectionManager>.Instance.IsConnecting == true)
        {
            yield return null;
        }
        // A connection error shows the offline popup unless offline mode was already chosen, and
        // the error flag is cleared either way.
        if (Singleton<ConnectionManager>.Instance.IsError == true)
        {
            Singleton<ConnectionManager>.Instance.IsError = false;
            if (Singleton<ConnectionManager>.Instance.IsOfflineMode == false)
            {
                gameUILoadingModal.Hide();
                ShowPlayOffline();
                // The coroutine ends here; PlayOfflineAccept or PlayOfflineTryAgain restarts it
                // through Initialize.
                yield break;
            }
        }

        CheckMaintenance();
        Debug.Log("Checking Maintenance...");
        while (isCheckMaintenanceDone == false)
        {
            yield return null;
        }
        if (Singleton<MaintenanceControl>.Instance.isMaintenance == true)
        {
            gameUILoadingModal.Hide();
            ShowMaintenance();
            yield break;
        }

        Debug.Log("Checking Event...");
        // The step counts as done whatever isEventSuccess is, so the event check never blocks
        // loading.
        CheckEvent(isEventSuccess =>
        {
            isCheckEventDone = true;
        });
        while (isCheckEventDone == false)
        {
            yield return null;
        }

        Debug.Log("Loading Facebook Plugins...");
        while (FB.IsInitialized == false)
        {
            yield return null;
        }

        Debug.Log("Loading Local Data...");
        Singleton<PlayerDataManager>.Instance.LoadData();

        Debug.Log("Loading Facebook Data...");
        Singleton<PlayerDataManager>.Instance.LoadFacebookData();
        // Profile and friend data are waited for only when the user is logged in; otherwise
        // loading goes straight on.
        if (FB.IsLoggedIn == true)
        {
            while (Singleton<PlayerDataManager>.Instance.IsFacebookDataLoaded == false)
            {
                yield return null;
            }
            while (Singleton<PlayerDataManager>.Instance.IsFacebookDataFriendsLoaded == false)
            {
                yield return null;
            }
        }

        Debug.Log("Loading Online Data...");
        // The version check and server login run only with a live connection, and offline play
        // skips to scene loading.
        if (Singleton<ConnectionManager>.Instance.IsConnected == true)
        {
            CheckVersion();
            Debug.Log("Checking Version...");
            while (versionCheck.hasVersionBeenChecked == false)
            {
                yield return null;
            }

            // An outdated version stops loading and leaves the update alert on screen.
            if (versionCheck.isVersionValid == false)
            {
                gameUILoadingModal.Hide();
                ShowVersionOutOfDate();
                yield break;
            }

            // Cleared before login, so the wait below holds until LoginToServerCallback, or the
            // save dialog it opens, sets it.
            isCheckSaveData = false;
            Singleton<ConnectionManager>.Instance.IsReconnectable = true;
            Singleton<GameServer>.Instance.LoginToServer(LoginToServerCallback);
        }
        else
        {
            isCheckSaveData = true;
        }

        Debug.Log("Loading Save Data...");
        while (isCheckSaveData == false)
        {
            yield return null;
        }

        gameUILoadingModal.Hide();
        // Activation is held back, so the bar can reach full and pause before the scene switches.
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneID);
        async.allowSceneActivation = false;

        // Unity's progress stops at 0.9 while activation is held, which is why 0.9 ends the loop.
        // percent never drops: progress 0.3 leaves it at 0.5, and progress 0.7 raises it to 0.7.
        while (percent < 0.9f)
        {
            percent = async.progress > percent ? async.progress : percent;
            gameUILoadingBar.UpdateProgressBar(percent);
            yield return null;
        }

        gameUILoadingBar.UpdateProgressBar(1.0f);
        Singleton<GameAnalyticsManager>.Instance.LoadingScreenLoaded(Time.realtimeSinceStartup - loadStartTime);

        // Half a second of scaled time with the bar full, then the new scene activates.
        yield return new WaitForSeconds(0.5f);
        async.allowSceneActivation = true;
    }

    private void LoginToServerCallback(GameServerState state)
    {
        switch (state)
        {
            case GameServerState.LoginSuccess:
                {
                    // FreshInstall is 0 when missing, so the online save dialog is shown. Only
                    // that dialog's callback sets the flag to 1 and releases the loading wait.
                    int freshInstall = PlayerPrefs.GetInt("FreshInstall", 0);

                    if (freshInstall == 0)
                    {
                        GameUI<GameUIOnlineSave>.Instance.Show(() =>
                        {
                            isCheckSaveData = true;
                            PlayerPrefs.SetInt("FreshInstall", 1);
                        });
                    }
                    else
                    {
                        isCheckSaveData = true;
                    }
                }
                break;
            case GameServerState.NewPlayer:
                {
                    // New players skip the save dialog and loading continues at once.
                    isCheckSaveData = true;
                }
                break;
            case GameServerState.NoPlayerFound:
                isCheckSaveData = true;
                break;
            case GameServerState.FailedToRegister:
                isCheckSaveData = true;
                break;
            case GameServerState.TokenException:
                {
                    // Token errors retry with a new token, and the result comes back into this
                    // same method.
                    Singleton<GameServer>.Instance.RequestNewTokenAndLoginToServer(LoginToServerCallback);
                }
                break;
            case GameServerState.UnknowException:
                {
                    Debug.LogError("Cached Unknow Exception From Server, Need To Restart The Game.");
                    isCheckSaveData = true;
                }
                break;
            case GameServerState.Timeout:
                isCheckSaveData = true;
                break;
        }
    }

    /// <summary>
    /// Hides the loader and shows a one-button alert; both the button and the escape key hide it
    /// and quit.
    /// </summary>
    public void ShowMaintenance()
    {
        GameUI<GameUILoader>.Instance.Hide();
        GameUI<GameUIAlert>.Instance.Show
        (
            GarnoviaLocalization.Get("SYSTEM_MAINTENANCE"),
            GarnoviaLocalization.Get("SYSTEM_OKAY"),
            () =>
            {
                HideMaintenance();
                Application.Quit();
            }
        );
        CustomAndroidAction(() => 
        {
            HideMaintenance();
            Application.Quit();
        });
    }

    public void HideMaintenance()
    {
        GameUI<GameUIAlert>.Instance.Hide();
        // Passing null still installs a handler, which plays the accept sound and does nothing
        // else.
        CustomAndroidAction(null);
    }

    /// <summary>
    /// Both the button and the escape key open the game's store page, hide the alert and quit.
    /// </summary>
    public void ShowVersionOutOfDate()
    {
        GameUI<GameUIAlert>.Instance.Show
        (
           GarnoviaLocalization.Get("SYSTEM_UPDATE"),
           GarnoviaLocalization.Get("SYSTEM_OKAY"),
           () =>
           {
               Application.OpenURL("http://play.google.com/store/apps/details?id=com.garnovia.retrowingsgame");
               HideVersionOutOfDate();
               Application.Quit();
           }
        );

        CustomAndroidAction(() =>
        {
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.garnovia.retrowingsgame");
            HideVersionOutOfDate();
            Application.Quit();
        });
    }

    public void HideVersionOutOfDate()
    {
        GameUI<GameUIAlert>.Instance.Hide();
        CustomAndroidAction(null);
    }

    /// <summary>
    /// Continue requests a new token and retries login through LoginToServerCallback; declining or
    /// pressing escape quits.
    /// </summary>
    public void ShowSwitchTokenDialog()
    {
        GameUI<GameUIConfilm>
        .Instance.Show(GarnoviaLocalization.Get("ACCOUNT_RELOGIN"), GarnoviaLocalization.Get("GACHAPON_CONTINUE"), GarnoviaLocalization.Get("QUIT_NO"), () =>
        {
            HideSwitchTokenDialog();
            Singleton<GameServer>.Instance.RequestNewTokenAndLoginToServer(LoginToServerCallback);
        }, () =>
        {
            HideSwitchTokenDialog();
            Application.Quit();
        });
        CustomAndroidAction(() =>
        {
            HideSwitchTokenDialog();
            Application.Quit();
        });
    }

    public void HideSwitchTokenDialog()
    {
        GameUI<GameUIConfilm>
        .Instance.Hide();
    }

    public void ShowPlayOffline()
    {
        GameUI<GameUIOfflinePopup>.Instance.Show();

        CustomAndroidAction(() =>
        {
            HideSwitchTokenDialog();
            Application.Quit();
        });
        Singleton<GameAnalyticsManager>.Instance.LoadingScreenNoInternetPopupDisplay();
    }

    /// <summary>
    /// The hide callback sets offline mode and clears IsError, so the restarted coroutine passes
    /// the connection check without showing this popup again.
    /// </summary>
    public void PlayOfflineAccept()
    {
        GameUI<GameUIOfflinePopup>.Instance.Hide(
        () =>
        {
            // These steps run only after the popup has finished hiding, so the restart never
            // overlaps its animation.
            Singleton<ConnectionManager>.Instance.IsOfflineMode = true;
            Singleton<ConnectionManager>.Instance.IsError = false;
            isCheckSaveData = true;
            Initialize();
        });
        CustomAndroidAction(null);
        Singleton<GameAnalyticsManager>.Instance.LoadingScreenNoInternetPopupTapOffline();
    }

    public void PlayOfflineTryAgain()
    {
        GameUI<GameUIOfflinePopup>.Instance.Hide(
        () =>
        {
            // IsConnecting is set right after Connect, so the restarted coroutine waits for this
            // attempt to end before it reads IsError.
            Singleton<ConnectionManager>.Instance.Connect();
            Singleton<ConnectionManager>.Instance.IsConnecting = true;
            Initialize();
        });
        CustomAndroidAction(null);
        Singleton<GameAnalyticsManager>.Instance.LoadingScreenNoInternetPopupTapRetry();
    }

    public void CustomAndroidAction(Action action)
    {
        // Replaces the single global escape handler, and each call overwrites the previous one.
        AndroidManager.Instance.actionEscapeButton = () =>
        {
            // Presses during UI animation are ignored; otherwise the accept sound plays before the
            // action, if one is given.
            if (GameUIManager.IsAnimating == true)
            {
                return;
            }
            SoundManager.PlaySFX("Accept");

            if (action != null)
            {
                action();
            }
        };
    }

    public void UpdateLocalization()
    {
        // Runs first in Start, before any of these views can be shown.
        GameUI<GameUILoadingBar>.Instance.UpdateLocalization();
        GameUI<GameUIOfflinePopup>.Instance.UpdateLocalization();
        GameUI<GameUIOnlineSave>.Instance.UpdateLocalization();
    }
}
