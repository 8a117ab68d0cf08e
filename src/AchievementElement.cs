/*
 * Shows one achievement row and lets the player claim its coin reward. Set binds the row to an
 * AchievementProperty and finds the player's PlayerAchievement record in GameData, creating one if
 * needed, then paints the row and its text. Refresh turns the achieved and claimed flags into
 * colours and visible widgets, and the claim handler pays out, saves and repaints. Set must run
 * before any other method, since they all read the bound property and record.
 */
using UnityEngine;

public class AchievementElement : MonoBehaviour {
    
    [SerializeField]
    private GameObject cleared;
    [SerializeField]
    private GameObject getReward;
    [SerializeField]
    private GameObject rewardClaimed;
    [SerializeField]
    private GameObject notification;
    [SerializeField]
    private UISprite bg;

    [SerializeField]
    private UILabel rewardAmout;
    
    [SerializeField]
    private LocalizationNode LCK_AchievementText;

    [SerializeField]
    private LocalizationNode LCK_Cleared;

    [SerializeField]
    private LocalizationNode LCK_RewardClaimed;

    [SerializeField]
    private Color cUnachieve = new Color32(255,192,64,255);

    [SerializeField]
    private Color cAchieved = new Color32(64,192,128,255);

    private AchievementProperty achievementProperty;

    private PlayerAchievement achievement;

    public void Set(AchievementProperty achieve)
    {
        achievementProperty = achieve;

        // A false return means no record exists yet, so a new one starts neither achieved nor
        // claimed; a failed add throws instead of leaving the row without a record.
        if (!Singleton<GameData>.Instance.GetPlayerAchievement(ref achievement, achievementProperty.achievementID))
        {
            achievement = new PlayerAchievement
            {
                AchievementID = achievementProperty.achievementID,
                IsAchieved = false,
                IsClaimed = false
            };
            if (!Singleton<GameData>.Instance.AddPlayerAchievement(achievement))
                throw new System.InvalidOperationException("Already have an achievement while trying to add new one");
        }

        Refresh();
        UpdateLocalization();
    }

    public void Refresh()
    {
        // There are three states. Not achieved hides every reward widget. Achieved but unclaimed
        // shows the coin amount, the claim button and the notification. Claimed shows only the
        // claimed marker.
        if (achievement.IsAchieved)
        {
            bg.color = cAchieved;

            if (!achievement.IsClaimed)
            {
                rewardAmout.text = achievementProperty.achievementCoinReward.ToString();
                getReward.SetActive(true);
                rewardClaimed.SetActive(false);
                notification.SetActive(true);
            }
            else
            {
                getReward.SetActive(false);
                rewardClaimed.SetActive(true);   
                notification.SetActive(false);
            }
        }
        else
        {
            bg.color = cUnachieve;
            getReward.SetActive(false);
            rewardClaimed.SetActive(false);
            notification.SetActive(false);
        }
    }

    public void OnButtonClaimRewardPressed()
    {
         // Presses during a UI animation are dropped entirely, with no payout, sound or analytics.
         if( GameUIManager.IsAnimating)
			return;
		
        if (achievement.IsAchieved && !achievement.IsClaimed)
        {
            // The flag is set before coins are added, so a repeated press finds IsClaimed true and
            // pays nothing.
            achievement.IsClaimed = true;
            Singleton<GameData>.Instance.AddCoin(achievementProperty.achievementCoinReward);
            GameUI<GameUICurrency>.Instance.Refresh();
            Singleton<PlayerDataManager>.Instance.Save();
            Singleton<GameData>.Instance.SavePlayerDataToOnline();
        }

        // These steps run on every accepted press, even when nothing was claimable.
        Singleton<GameControl>.Instance.CheckMenuNotificationBadge();

        Refresh();

        SoundManager.PlaySFX("Accept");
		
        Singleton<GameAnalyticsManager>.Instance.AchievementTapClaim(achievementProperty.achievementID, achievementProperty.achievementCoinReward);
    }

	public void UpdateLocalization()
	{
        var displayParam = achievementProperty.achievementParam;
        // For these two keys the shown number is the parameter divided by 60, so 300 displays as
        // 5.
        if(achievementProperty.achievementNameKey == "ACHIEVEMENT_PLAYTIME" || achievementProperty.achievementNameKey == "ACHIEVEMENT_SURVIVEOVERALL"){
            displayParam = displayParam / 60;
        }
        LCK_AchievementText.Set(achievementProperty.achievementNameKey, new string[] { displayParam + string.Empty });
        LCK_RewardClaimed.Set("CLAIMED");
	}
}
