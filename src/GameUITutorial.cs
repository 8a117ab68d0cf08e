/*
 * Displays the tutorial overlay and refreshes its prompt text on each show; a restart shows the
 * overlay without the tap-to-takeoff prompt.
 */
using UnityEngine;

public class GameUITutorial : JalnovexBehavior
{
    [SerializeField] private GameObject group;
    [SerializeField] private GameObject TapToTakeoff;
    [SerializeField] private LocalizationNode LCK_Tap_To_Takeoff;

    private void Awake()
    {
        GameUI<GameUITutorial>.Instance = this;
    }

    public void Show(bool isRestart)
    {
        group.SetActive(true);
        UpdateLocalization();
        if (isRestart)
        {
            TapToTakeoff.SetActive(false);
        }
        else
        {
            TapToTakeoff.SetActive(true);
        }
    }

    public void UpdateLocalization()
    {
        LCK_Tap_To_Takeoff.Set("TUTORIAL_TAKEOFF");
    }

    public void Hide()
    {
        // The prompt is cleared along with the group, so each Show sets it again from isRestart.
        TapToTakeoff.SetActive(false);
        group.SetActive(false);
    }
}
