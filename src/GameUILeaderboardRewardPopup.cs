/*
 * Shows the tournament reward popup for a final rank, grants the matching coins and saves them
 * straight away. Show starts the slide-in and calls SetupReward at once, so the coins are added
 * when the popup opens, not when it closes. While the popup is showing, Update restarts the
 * firework sound whenever it stops.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class GameUILeaderboardRewardPopup : MonoBehaviour
{
    [SerializeField] private LocalizationNode LCK_Header;
    [SerializeField] private LocalizationNode LCK_CongratzText;
    [SerializeField] private LocalizationNode LCK_ButtonContinue;
    [SerializeField] private LocalizationNode LCK_1stPlace;
    [SerializeField] private LocalizationNode LCK_2ndPlace;
    [SerializeField] private LocalizationNode LCK_3rdPlace;
    
    private System.Action animationCallback;
    
    public bool IsShowing { get; private set; }

    private void Awake()
    {
        GameUI<GameUILeaderboardRewardPopup>.Instance = this;
    }

    private void Update()
    {
        // Fire work sfx
        if (IsShowing && !SoundManager.IsSFXPlaying("Firework"))
        {
            SoundManager.PlaySFX("Firework");
        }
    }
    
    /// <summary>
    /// A second Show while already showing returns early, so this path cannot add the reward twice.
    /// </summary>
    public void Show(int rank, System.Action callback = null)
    {
        if (IsShowing) return;

        IsShowing = true;
        animationCallback = callback;
        
        TweenShow();
        SetupReward(rank);
    }

    public void Hide(System.Action callback = null)
    {
        if (!IsShowing) return;
        
        IsShowing = false;
        animationCallback = callback;

        TweenHide();
    }
    
    public void OnButtonClosePressed()
    {
        if (GameUIManager.IsAnimating) return;
        
        // Sound
        SoundManager.PlaySFX("Accept");
        
        // Closing goes through GameControl.LeaderboardRewardClose rather than calling Hide here.
        GameControl.Instance.LeaderboardRewardClose();
    }

    public void UpdateLocalization()
    {
        LCK_Header.Set("LEADERBOARD_REWARD_HEADER");
        LCK_CongratzText.Set("LEADERBOARD_REWARD_CONGRATZ_TEXT");
        LCK_ButtonContinue.Set("GACHAPON_CONTINUE");
        LCK_1stPlace.Set("1ST_PLACE");
        LCK_2ndPlace.Set("2ND_PLACE");
        LCK_3rdPlace.Set("3RD_PLACE");
    }

    /// <summary>
    /// Only ranks 1 to 3 show a reward object and give coins; any other rank keeps all three hidden
    /// and adds 0. Example: rank 2 shows Reward2ndPlace and adds DataList.TournamentReward2ndPlace
    /// coins.
    /// </summary>
    private void SetupReward(int rank)
    {
        Reward1stPlace.SetActive(false);
        Reward2ndPlace.SetActive(false);
        Reward3rdPlace.SetActive(false);

        int playerReward = 0;
        switch (rank)
        {
            case 1:
                Reward1stPlace.SetActive(true);
                playerReward = DataList.TournamentReward1stPlace;
                break;
            case 2:
                Reward2ndPlace.SetActive(true);
                playerReward = DataList.TournamentReward2ndPlace;
                break;
            case 3:
                Reward3rdPlace.SetActive(true);
                playerReward = DataList.TournamentReward3rdPlace;
                break;
        }

        // The coins are added first, then saved locally and online, and then the currency display
        // is refreshed to show the new total.
        GameData.Instance.AddCoin(playerReward);

        PlayerDataManager.Instance.Save();
        GameData.Instance.SavePlayerDataToOnline();
        GameUI<GameUICurrency>.Instance.Refresh();
        
        // Written only after the grant and both saves have been issued.
        PlayerPrefs.SetInt("RewardForRank", -1);

        // Inserts the granted coin amount into the node's cached localized text.
        LCK_CongratzText.text = LCK_CongratzText.ProcessLocalizedString(LCK_CongratzText.cacheText, playerReward.ToString());
        
        GameAnalyticsManager.Instance.TriggerdLeaderboardWin(rank);
    }
    
#region Animation
    [Header("UI")]
    [SerializeField] private GameObject groupUI;
    [SerializeField] private Transform tGroupReward;
    [SerializeField] private GameObject Reward1stPlace;
    [SerializeField] private GameObject Reward2ndPlace;
    [SerializeField] private GameObject Reward3rdPlace;

    /// <summary>
    /// Drops the reward group from y 240 to y -6 over 0.2 s. The hide tween reverses this movement,
    /// and its callback runs before groupUI is turned off.
    /// </summary>
    private void TweenShow()
    {
        GameUIManager.StartAnimate();

        Sequence sequence = DOTween.Sequence();

        tGroupReward.localPosition = new Vector3(-16, 240, 0f);

        sequence.AppendCallback(() => groupUI.SetActive(true));
        sequence.Append(tGroupReward.DOLocalMove(new Vector3(-16, -6, 0f), 0.2f, true));
        System.Action showCallback = animationCallback;
        if (showCallback != null) sequence.AppendCallback(() => showCallback());
        sequence.AppendCallback(() => GameUIManager.StopAnimate());
            
        sequence.PlayForward();
    }

    private void TweenHide()
    {
        GameUIManager.StartAnimate();

        Sequence sequence = DOTween.Sequence();

        tGroupReward.localPosition = new Vector3(-16, -6, 0f);

        sequence.Append(tGroupReward.DOLocalMove(new Vector3(-16, 240, 0f), 0.2f, true));
        System.Action hideCallback = animationCallback;
        if (hideCallback != null) sequence.AppendCallback(() => hideCallback());
        sequence.AppendCallback(() => groupUI.SetActive(false));
        sequence.AppendCallback(() => GameUIManager.StopAnimate());

        sequence.PlayForward();
    }
#endregion
}
