/*
 * Drives the leaderboard panel, which has a tournament tab, a friends tab, an offline notice, a
 * nickname form and a loading modal. Show slides the panel in and, on first use, calls Refresh.
 * Refresh picks which child groups are active from offline mode, the selected tab, whether a
 * nickname is set, whether a Facebook session exists, and the cached server data. Requests for
 * scores, the countdown, the nickname and Facebook login run asynchronously, and their callbacks
 * set the groups again. Shared flags allow one request of each kind at a time, and isLoading
 * blocks most buttons until a callback clears it.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GameUILeaderBoard : JalnovexBehavior
{
    /// <summary>
    /// Localization keys passed to the LocalizationNode fields in UpdateLocalization. After a
    /// failed nickname submit, the name-error node is switched between the NAMEERROR and NAMEWRONG
    /// keys.
    /// </summary>
    private const string PARAM_LEADERBOARD_HEADER = "LEADERBOARD_HEADER";
    private const string PARAM_LEADERBOARD_GLOBAL = "LEADERBOARD_GLOBAL";
    private const string PARAM_LEADERBOARD_TOURNAMENTS_END = "LEADERBOARD_TOURNAMENTS_END";
    private const string PARAM_LEADERBOARD_FRIENDS = "LEADERBOARD_FRIENDS";
    private const string PARAM_LEADERBOARD_OFFLINE = "LEADERBOARD_OFFLINE";
    private const string PARAM_LEADERBOARD_SUMBIT = "SUBMIT";
    private const string PARAM_LEADERBOARD_NAMEERROR = "LEADERBOARD_ERROR_DESC";
    private const string PARAM_LEADERBOARD_NAMEWRONG = "LEADERBOARD_NAMEWRONG";
    private const string PARAM_LEADERBOARD_TITLE_NICKNAME = "LEADERBOARD_NAME_DESC";
	private const string PARAM_LEADERBOARD_LOGIN_LABEL = "LEADERBOARD_CHALLENGE";

    /// <summary>
    /// Completion callback stored by Show or Hide. Each tween copies it into a local when the
    /// sequence is built, so a later Show or Hide that replaces the field does not change which
    /// callback a running sequence invokes.
    /// </summary>
    private System.Action animationCallback;
    
    /// <summary>
    /// Refresh and the server callbacks turn the children of each tab root on and off as a set.
    /// SwitchTap only toggles the two roots themselves.
    /// </summary>
    [SerializeField] private GameObject groupTournament;
        [SerializeField] private GameObject groupTournamentList;
        [SerializeField] private GameObject groupTournamentTimer;
        [SerializeField] private GameObject groupTournamentRefresh;
        [SerializeField] private GameObject groupFriends;
        [SerializeField] private GameObject groupFriendsList;
        [SerializeField] private GameObject groupFriendsFacebook;
        [SerializeField] private GameObject groupFriendsRefresh;
        [SerializeField] private GameObject groupOfflineLabel;

    [SerializeField] private GameObject groupNameInput;
    [SerializeField] private GameObject grouploadingModal;

    /// <summary>
    /// Highlighted and plain tab button states. SwitchTap keeps exactly one of each ON/OFF pair
    /// active.
    /// </summary>
    [SerializeField] private GameObject tournament_ON;
    [SerializeField] private GameObject tournament_OFF;
    [SerializeField] private GameObject frineds_ON;
    [SerializeField] private GameObject frineds_OFF;

    [SerializeField] private GameObject inviteFriends_Button;

    [SerializeField] private LocalizationNode LCK_Header;
    [SerializeField] private LocalizationNode LCK_Tournaments;
    [SerializeField] private LocalizationNode LCK_TournamentsEnd;
    [SerializeField] private LocalizationNode LCK_Friends;
    [SerializeField] private LocalizationNode LCK_OfflineLabel;
    [SerializeField] private LocalizationNode LCK_Submit;
    [SerializeField] private LocalizationNode LCK_NameErrorOutput;
    [SerializeField] private LocalizationNode LCK_TitleNickname;
	[SerializeField] private LocalizationNode LCK_LoginLabel;

    [SerializeField] private UILabel countDownTimer;
    [SerializeField] private UILabel playerName;
    [SerializeField] private UILabel errorDesc;

    /// <summary>
    /// Show sets this true and Hide sets it false before their tweens start. A second Show or Hide
    /// is therefore ignored even while the slide is still playing.
    /// </summary>
    public bool IsShowing { get; private set; }
    private void Awake()
    {
        // Stores this component in GameUI<GameUILeaderBoard>.Instance during Awake, which runs
        // before any Update.
        GameUI<GameUILeaderBoard>.Instance = this;
    }

	[SerializeField] private Color32 colorLabelNormal = new Color32(255, 255, 255, 255);
	[SerializeField] private Color32 colorLabelError = new Color32(160, 0, 0, 255);
    /// <summary>
    /// Selected tab: 0 is tournament and 1 is friends. Refresh branches on it, and the tab buttons
    /// ignore a press on the tab already selected.
    /// </summary>
    public int tapID;
    /// <summary>
    /// Request gates. toggleUpdate lets Show call Refresh. The two refresh flags make the next
    /// Refresh fetch that tab's scores instead of reusing cached data. toggleGetCountdown is
    /// cleared while a countdown request is pending, so only one is in flight.
    /// </summary>
    public bool toggleUpdate = true;
    public bool toggleRefreshTournaments = true;
    public bool toggleRefreshFriends = true;
    public bool toggleGetCountdown = true;
    /// <summary>
    /// Countdown seconds from the last successful reply, and the realtimeSinceStartup value when it
    /// arrived. Update subtracts the elapsed whole seconds from countdonwTick to get currentTick.
    /// </summary>
    private long countdonwTick;
    private long currentTick;
    private float lastStartup;
    private float timerTournament;
    /// <summary>
    /// True while a score, nickname or Facebook request is pending. The tab, refresh, invite and
    /// Facebook buttons return early while it is set; the submit and close buttons do not check it.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Runs every frame, whether or not the panel is showing. Example: a reply of 120 received 30.7
    /// s ago gives 120 - (long)30.7 = 90, shown as 0d 0h 01m 30s. Because the tick fields start at
    /// 0, currentTick is at or below zero from the first frame, which triggers the first countdown
    /// request.
    /// </summary>
    private void Update()
    {
        timerTournament = Time.realtimeSinceStartup - lastStartup;
        currentTick = countdonwTick - (long)timerTournament;
        countDownTimer.text = GetStringTournamentCountdown(currentTick);

        // At zero a new countdown is requested, but only if no earlier request is pending. A
        // failed reply leaves the gate closed until the tournament refresh button reopens it.
        if (currentTick <= 0)
        {
            if (toggleGetCountdown)
            {
                GameServer.Instance.GetStringTournamentCountdown(UpdateCountdownCallback);
                toggleGetCountdown = false;
            }
        }
    }

    /// <summary>
    /// background decides whether groupUIBackground is turned on during the slide-in.
    /// </summary>
    public void Show(bool background = false, System.Action callback = null)
    {
        if (IsShowing) return;

        IsShowing = true;
        animationCallback = callback;

        // Refresh runs here only while toggleUpdate is true, and the flag is then cleared. Later
        // shows reuse the panel state left by the last Refresh or callback.
        if (toggleUpdate)
        {
            toggleUpdate = false;
            Refresh();
        }
        
        TweenShow(background);
    }

    public void Hide(System.Action callback = null)
    {
        if (!IsShowing) return;

        IsShowing = false;
        animationCallback = callback;

        TweenHide();
    }

	#region Tournament
    /// <summary>
    /// Negative values clamp to zero. Example: 90061 seconds is 1 day, 1 hour, 1 minute and 1
    /// second, formatted as 1d 1h 01m 01s. Minutes and seconds are padded to two digits; days and
    /// hours are not.
    /// </summary>
    public string GetStringTournamentCountdown(long timeLeft)
    {
        TimeSpan ts = timeLeft < 0 ? TimeSpan.Zero : TimeSpan.FromSeconds((double.Parse(timeLeft.ToString())));
        return string.Format("{0:D}d {1:D}h {2:D2}m {3:D2}s", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
    }

	/// <summary>
	/// Sets the groups for the current state from scratch, so it can be called again after any
	/// change. Checks run in this order: offline mode, tab, Facebook session (friends tab only),
	/// nickname, pending refresh flag, and finally cached data.
	/// </summary>
	public void Refresh()
    {
        // Get time from server, one request at a time.
        if (toggleGetCountdown)
        {
            // The gate is cleared before the request is sent. If the callback runs at once and
            // reopens the gate, that reset is not overwritten.
            toggleGetCountdown = false;
            GameServer.Instance.GetStringTournamentCountdown(UpdateCountdownCallback);
        }

        // Offline mode hides both tabs and returns before any score request. The countdown request
        // above has already been sent by this point.
        if (ConnectionManager.Instance.IsOfflineMode)
        {
            groupOfflineLabel.SetActive(true);
            groupTournament.SetActive(false);
            groupFriends.SetActive(false);
            return;
        }
        groupOfflineLabel.SetActive(false);

        // Re-applies the tab button states and the tab root for the stored tapID.
        SwitchTap(tapID);

        if (tapID == 0)
        {
            // Without a nickname the form replaces the list, and no score request is made until a
            // name is accepted.
            if (!GameData.Instance.IsSetOnlineName)
            {
                groupNameInput.SetActive(true);
                groupTournamentList.SetActive(false);
                groupTournamentTimer.SetActive(false);
                groupTournamentRefresh.SetActive(false);
            }
            else if (toggleRefreshTournaments)
            {
                // Clearing the flag means later calls reuse scoreboardTournamentData until a
                // refresh button or an accepted nickname sets the flag again. All children stay
                // hidden while the loading modal shows.
                toggleRefreshTournaments = false;

                groupNameInput.SetActive(false);
                groupTournamentList.SetActive(false);
                groupTournamentTimer.SetActive(false);
                groupTournamentRefresh.SetActive(false);

                grouploadingModal.SetActive(true);
                isLoading = true;
                GameServer.Instance.UpdateTournament(UpdateTournamentCallback);
            }
            else if (GameServer.Instance.scoreboardTournamentData.Count > 0)
            {
                // Viewing a non-empty cached tournament list clears the new-ranking flag, and the
                // menu badge is then rechecked.
                PlayerDataManager.Instance.IsNewRanking = false;
                GameControl.Instance.CheckMenuNotificationBadge();
                groupNameInput.SetActive(false);
                groupTournamentList.SetActive(true);
                groupTournamentTimer.SetActive(true);
                groupTournamentRefresh.SetActive(false);
            }
            else
            {
                // The cached list is empty, so only the retry button is offered.
                groupNameInput.SetActive(false);
                groupTournamentList.SetActive(false);
                groupTournamentTimer.SetActive(false);
                groupTournamentRefresh.SetActive(true);
            }
        }
        else if (tapID == 1)
        {
            // The friends tab needs a Facebook session before anything else. Without one only the
            // login group shows, even when no nickname is set.
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                groupNameInput.SetActive(false);
                groupFriendsList.SetActive(false);
                groupFriendsFacebook.SetActive(true);
                groupFriendsRefresh.SetActive(false);
                inviteFriends_Button.SetActive(false);
            }
            else if (!GameData.Instance.IsSetOnlineName)
            {
                groupNameInput.SetActive(true);
                groupFriendsList.SetActive(false);
                groupFriendsFacebook.SetActive(false);
                groupFriendsRefresh.SetActive(false);
                inviteFriends_Button.SetActive(false);
            }
            else if (toggleRefreshFriends)
            {
                // Works like the tournament tab: one fetch per set flag, after which the cached
                // scoreboardFriendsData decides between the list and the retry button.
                toggleRefreshFriends = false;

                groupNameInput.SetActive(false);
                groupFriendsList.SetActive(false);
                groupFriendsFacebook.SetActive(false);
                groupFriendsRefresh.SetActive(false);
                inviteFriends_Button.SetActive(false);

                grouploadingModal.SetActive(true);
                isLoading = true;
                GameServer.Instance.UpdateFriendsScoreboard(UpdateFriendsCallback);
            }
            else if (GameServer.Instance.scoreboardFriendsData.Count > 0)
            {
                groupNameInput.SetActive(false);
                groupFriendsList.SetActive(true);
                groupFriendsFacebook.SetActive(false);
                groupFriendsRefresh.SetActive(false);
                inviteFriends_Button.SetActive(true);
            }
            else
            {
                groupNameInput.SetActive(false);
                groupFriendsList.SetActive(false);
                groupFriendsFacebook.SetActive(false);
                groupFriendsRefresh.SetActive(true);
                inviteFriends_Button.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only ids 0 and 1 are handled; any other id leaves tapID and every group unchanged. It swaps
    /// only the tab visuals and roots, so callers follow it with Refresh to set the children.
    /// </summary>
    public void SwitchTap(int id)
    {
        if (id == 0)
        {
            tapID = 0;

            tournament_ON.gameObject.SetActive(true);
            tournament_OFF.gameObject.SetActive(false);
            frineds_ON.gameObject.SetActive(false);
            frineds_OFF.gameObject.SetActive(true);

            groupTournament.SetActive(true);
            groupFriends.SetActive(false);

        }
        else if (id == 1)
        {
            tapID = 1;

            tournament_ON.gameObject.SetActive(false);
            tournament_OFF.gameObject.SetActive(true);
            frineds_ON.gameObject.SetActive(true);
            frineds_OFF.gameObject.SetActive(false);

            groupTournament.SetActive(false);
            groupFriends.SetActive(true);
        }
    }

    /// <summary>
    /// Filled only by the success callbacks. Setup receives true for the friends list and false for
    /// the tournament list.
    /// </summary>
    public LeaderBoardList tournamentsList;
    public LeaderBoardList friendsList;

    /// <summary>
    /// Clears the loading state whatever the outcome. On failure toggleRefreshTournaments stays
    /// false, so a later Refresh falls back to whatever scoreboardTournamentData holds.
    /// </summary>
    private void UpdateTournamentCallback(GameServerState state)
    {
        grouploadingModal.SetActive(false);
        isLoading = false;

        if (state == GameServerState.GetDataSuccess)
        {
            tournamentsList.Setup(GameServer.Instance.scoreboardTournamentData, false);
            groupTournamentList.SetActive(true);
            groupTournamentTimer.SetActive(true);
            groupTournamentRefresh.SetActive(false);
        }
        else
        {
            groupTournamentList.SetActive(false);
            groupTournamentTimer.SetActive(false);
            groupTournamentRefresh.SetActive(true);
        }

    }

    /// <summary>
    /// On success the invite button appears with the list; on failure the retry button replaces
    /// both.
    /// </summary>
    private void UpdateFriendsCallback(GameServerState state)
    {
        grouploadingModal.SetActive(false);
        isLoading = false;

        if (state == GameServerState.GetDataSuccess)
        {
            friendsList.Setup(GameServer.Instance.scoreboardFriendsData, true);
            groupFriendsList.SetActive(true);
            groupFriendsFacebook.SetActive(false);
            groupFriendsRefresh.SetActive(false);
            inviteFriends_Button.SetActive(true);
        }
        else
        {
            groupFriendsList.SetActive(false);
            groupFriendsFacebook.SetActive(false);
            groupFriendsRefresh.SetActive(true);
            inviteFriends_Button.SetActive(false);
        }
    }

    /// <summary>
    /// A negative tick means the countdown request failed. The timer is hidden and a retry is
    /// offered, and the old countdown stays in place. A countdown that arrives lets the next one
    /// be fetched.
    /// </summary>
    private void UpdateCountdownCallback(long tick)
    {
        if (tick < 0)
        {
            groupTournamentList.SetActive(false);
            groupTournamentTimer.SetActive(false);
            groupTournamentRefresh.SetActive(true);
            return;
        }
        toggleGetCountdown = true;
        // Records when the reply arrived, so Update counts down from this moment rather than from
        // when the request was sent.
        this.lastStartup = Time.realtimeSinceStartup;
        this.countdonwTick = tick;
    }
	#endregion

    /// <summary>
    /// Reapplies every key. This also resets the name-error text to the generic message after a
    /// WrongName reply swapped it.
    /// </summary>
    public void UpdateLocalization()
    {
        LCK_Header.Set(PARAM_LEADERBOARD_HEADER);
        LCK_Tournaments.Set(PARAM_LEADERBOARD_GLOBAL);
        LCK_TournamentsEnd.Set(PARAM_LEADERBOARD_TOURNAMENTS_END);
        LCK_Friends.Set(PARAM_LEADERBOARD_FRIENDS);
        LCK_OfflineLabel.Set(PARAM_LEADERBOARD_OFFLINE);
        LCK_NameErrorOutput.Set(PARAM_LEADERBOARD_NAMEERROR);
        LCK_Submit.Set(PARAM_LEADERBOARD_SUMBIT);
        LCK_TitleNickname.Set(PARAM_LEADERBOARD_TITLE_NICKNAME);
        LCK_LoginLabel.Set(PARAM_LEADERBOARD_LOGIN_LABEL);
    }

#region Toggle

    /// <summary>
    /// Ignored during any UI animation, while a request is pending, or when this tab is already
    /// selected.
    /// </summary>
    public void OnTournamentButton()
    {
        if (GameUIManager.IsAnimating) return;
        if (isLoading) return;
        if (tapID == 0) return;

        // Sound
        SoundManager.PlaySFX("Accept");
        
        SwitchTap(0);
        Refresh();
        GameAnalyticsManager.Instance.LeaderboardTapTournament();
    }

    public void OnFriendsButton()
    {
        if (GameUIManager.IsAnimating) return;
        if (isLoading) return;
        if (tapID == 1) return;
    
        // Sound
        SoundManager.PlaySFX("Accept");
    
        SwitchTap(1);
        Refresh();
        GameAnalyticsManager.Instance.LeaderboardTapFriends();
    }

    /// <summary>
    /// Hides both tabs and the form while the name is sent, and the callback reshows what fits the
    /// result. Unlike the tab buttons, this does not check isLoading.
    /// </summary>
    public void OnSubmitNameInputPressed()
    {
        if (GameUIManager.IsAnimating) return;

        // Sound
        SoundManager.PlaySFX("Accept");
        
        groupTournament.SetActive(false);
        groupFriends.SetActive(false);
        groupNameInput.SetActive(false);
        grouploadingModal.SetActive(true);
        isLoading = true;

        GameServer.Instance.SetPlayerName(playerName.text, OnSetPlayernameCallback);
        GameAnalyticsManager.Instance.LeaderboardTapSubmitNickname();
    }

    /// <summary>
    /// On SetNameComplete both refresh flags are set, so the Refresh that follows fetches fresh
    /// tournament scores. The name is then saved locally and online, and a score of 0 is submitted;
    /// its reply triggers one more Refresh.
    /// </summary>
    private void OnSetPlayernameCallback(GameServerState state)
    {
        grouploadingModal.SetActive(false);
        isLoading = false;

        if (state == GameServerState.SetNameComplete)
        {
            errorDesc.color = colorLabelNormal;
            PlayerDataManager.Instance.playerData.PlayerName = playerName.text;
            GameData.Instance.IsSetOnlineName = true;
            toggleRefreshTournaments = true;
            toggleRefreshFriends = true;
            SwitchTap(0);
            Refresh();
            PlayerDataManager.Instance.Save();
            GameData.Instance.SaveToOnline();
            GameServer.Instance.UpdateScore(0, (GameServerState stateScore) =>
            {
                Refresh();
            });
            GameAnalyticsManager.Instance.LeaderboardTriggerNicknameSuccess();
        }
        else if (state == GameServerState.WrongName)
        {
            // Both name-error replies reshow the form in the error color. They differ only in the
            // message key.
            errorDesc.color = colorLabelError;
            groupNameInput.SetActive(true);
            LCK_NameErrorOutput.Set(PARAM_LEADERBOARD_NAMEWRONG);
            GameAnalyticsManager.Instance.LeaderboardTriggerNicknameError();
        }
        else if (state == GameServerState.ErrorName)
        {
            errorDesc.color = colorLabelError;
            groupNameInput.SetActive(true);
            LCK_NameErrorOutput.Set(PARAM_LEADERBOARD_NAMEERROR);
            GameAnalyticsManager.Instance.LeaderboardTriggerNicknameError();
        }
        else if (state == GameServerState.TokenException)
        {
            // A token error logs in again first. The form comes back only when that login reports
            // LoginSuccess.
            GameServer.Instance.RequestNewTokenAndLoginToServer((GameServerState serverState) =>
            {
                if (serverState == GameServerState.LoginSuccess)
                {
                    errorDesc.color = colorLabelError;
                    groupNameInput.SetActive(true);
                    LCK_Submit.Set(PARAM_LEADERBOARD_SUMBIT);
                }
            });
        }
    }

    /// <summary>
    /// Closing goes through GameControl.LeaderBoardClose, not Hide directly, and is not blocked by
    /// isLoading.
    /// </summary>
    public void OnButtonClosePressed()
    {
        if (GameUIManager.IsAnimating) return;

        // Sound
        SoundManager.PlaySFX("Accept");
        
        GameControl.Instance.LeaderBoardClose();
        GameAnalyticsManager.Instance.HomeTapLeaderboard();
    }

    /// <summary>
    /// Reopens both the tournament fetch and the countdown gate. This is what lets a countdown
    /// request go out again after a failed reply.
    /// </summary>
    public void OnButtonTournamentsRefreshPressed()
    {
        if (GameUIManager.IsAnimating) return;
        if (isLoading) return;

        // Sound
        SoundManager.PlaySFX("Accept");

        toggleRefreshTournaments = true;
        toggleGetCountdown = true;
        Refresh();
    }

    public void OnButtonFriendsRefreshPressed()
    {
        if (GameUIManager.IsAnimating) return;
        if (isLoading) return;

        // Sound
        SoundManager.PlaySFX("Accept");

        // Makes the next Refresh fetch friends scores instead of reusing the cached list.
        toggleRefreshFriends = true;
        Refresh();
    }

    public void OnButtonInviteFriendsPressed()
    {
        if (GameUIManager.IsAnimating) return;
        if (isLoading) return;

        // Sound
        SoundManager.PlaySFX("Accept");

        GameControl.Instance.FacebookInviteFriends();
        GameAnalyticsManager.Instance.FacebookInviteFriends();
    }

    /// <summary>
    /// Starts the login only once the loader's show callback runs. Either result clears the loading
    /// state and switches to the friends tab. There, Refresh shows the list path if a session now
    /// exists, or the login prompt again if not.
    /// </summary>
    public void OnButtonFacebookLoginPressed()
    {
        if (GameUIManager.IsAnimating) return;
        if (isLoading) return;

        // Sound
        SoundManager.PlaySFX("Accept");

        groupTournament.SetActive(false);
        groupFriends.SetActive(false);
        grouploadingModal.SetActive(true);
        isLoading = true;

        GameUI<GameUILoader>.Instance.Show(() =>
        {
            GameServer.Instance.FacebookLogin((bool isSuccess) =>
            {
                GameUI<GameUILoader>.Instance.Hide();
                grouploadingModal.SetActive(false);
                isLoading = false;
                if (isSuccess)
                {
                    GameControl.Instance.RefreshScoreboard();
                    SwitchTap(1);
                    Refresh();
                    GameAnalyticsManager.Instance.LeaderboardTriggerFacebookSuccess();
                }
                else
                {
                    grouploadingModal.SetActive(false);
                    isLoading = false;
                    SwitchTap(1);
                    Refresh();
                    GameAnalyticsManager.Instance.LeaderboardTriggerFacebookError();
                }
            });
        });
    }
#endregion


#region Animation
    [Header("UI")]
    [SerializeField] private GameObject groupUI;
    [SerializeField] private GameObject groupUIBackground;
    [SerializeField] private Transform tGroup;
    
    /// <summary>
    /// Jumps the group to x -480 and slides it to x -16 over 0.2 s, snapping to whole units.
    /// StartAnimate here and StopAnimate as the last step bracket the sequence, so buttons that
    /// check IsAnimating are ignored until the slide and the stored callback finish.
    /// </summary>
    private void TweenShow(bool isShowBackground)
    {
        GameUIManager.StartAnimate();

        Sequence sequence = DOTween.Sequence();

        tGroup.localPosition = new Vector3(-480, -6, 0f);

        sequence.AppendCallback(() =>groupUI.SetActive(true));
        sequence.AppendCallback(() => groupUIBackground.SetActive(isShowBackground));
        sequence.Append(tGroup.DOLocalMove(new Vector3(-16, -6, 0f), 0.2f, true));
        System.Action showCallback = animationCallback;
        if (showCallback != null) sequence.AppendCallback(() => showCallback());
        sequence.AppendCallback(() => GameUIManager.StopAnimate());
            
        sequence.PlayForward();
    }

    /// <summary>
    /// Reverse slide. The callback runs after the group is off screen but before groupUI and the
    /// background are turned off.
    /// </summary>
    private void TweenHide()
    {
        GameUIManager.StartAnimate();

        Sequence sequence = DOTween.Sequence();

        tGroup.localPosition = new Vector3(-16, -6, 0f);

        sequence.Append(tGroup.DOLocalMove(new Vector3(-480, -6, 0f), 0.2f, true));
        System.Action hideCallback = animationCallback;
        if (hideCallback != null) sequence.AppendCallback(() => hideCallback());
        sequence.AppendCallback(() => groupUI.SetActive(false));
        sequence.AppendCallback(() => groupUIBackground.SetActive(false));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }
#endregion
}
