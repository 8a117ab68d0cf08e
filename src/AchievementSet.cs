/*
 * Shows one achievement header with the player's progress on the status it tracks. Set binds the
 * header and calls Refresh. Refresh fetches or creates the PlayerStatus, formats its value and
 * pushes the header and progress text to the localization nodes.
 */
using UnityEngine;

public class AchievementSet : MonoBehaviour {

    public UITable uiTable;
    [SerializeField]
    private LocalizationNode LCK_Header;
    [SerializeField]
    private LocalizationNode LCK_Progress;
    private AchievementHeaderProperty achievementHeaderPorperty;
    private PlayerStatus status;
    private string progressFormat = string.Empty;

    public void Set(AchievementHeaderProperty header)
    {
        achievementHeaderPorperty = header;
        Refresh();
    }

    public void Refresh()
    {
        // A missing status is created with value 0 and registered. Value must hold a boxed int for
        // the casts below.
        if (!Singleton<GameData>.Instance.GetPlayerStatus(ref status, achievementHeaderPorperty.headerStatus))
        {
            status = new PlayerStatus
            {
                StatusID = achievementHeaderPorperty.headerStatus,
                Value = 0
            };
            if (!Singleton<GameData>.Instance.AddPlayerStatus(status))
                throw new System.InvalidOperationException("Already have a status while trying to add new one");
        }

        // The TimeSpan format reads the value as seconds, so 3725 becomes "01:02:05". Otherwise
        // the integer is printed as is.
        if (achievementHeaderPorperty.displayFormat == AchievementDisplayFormat.TimeSpan)
            progressFormat = new System.TimeSpan(0, 0, (int)status.Value).ToString();
        else
            progressFormat = ((int)status.Value).ToString();

        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
        LCK_Header.Set(achievementHeaderPorperty.headerNameKey);

        LCK_Progress.Set(achievementHeaderPorperty.headerProgressKey, new string[] { progressFormat });
    }
}
