/*
 * Drives the pause panel, which has a full form and a tutorial form. Awake registers it as
 * GameUI<GameUIPause>.Instance and Start takes optionProperty from the GameOption singleton;
 * Refresh mirrors the music and sound flags onto paired ON/OFF objects. Show/Hide and
 * ShowTutorial/HideTutorial share IsShowing and animationCallback, and each runs a DOTween
 * sequence bracketed by GameUIManager.StartAnimate and StopAnimate. Button handlers play a click
 * sound, hand the action to GameControl or flip an option, and log an analytics event.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class GameUIPause : JalnovexBehavior
{
    /// <summary>
    /// Callback for the next tween, overwritten by each Show, Hide, ShowTutorial or HideTutorial
    /// call and copied into a local by the tween that uses it.
    /// </summary>
    private System.Action animationCallback;

    // BUTTONGROUP

    [SerializeField]
    private GameObject _option_BGM_ON;
    [SerializeField]
    private GameObject _option_BGM_OFF;

    [SerializeField]
    private GameObject _option_SFX_ON;

    [SerializeField]
    private GameObject _option_SFX_OFF;

    // LOCALIZATION
    [SerializeField]
    private LocalizationNode LCK_Header;

    [SerializeField]
    private LocalizationNode LCK_Resume;

    [SerializeField]
    private LocalizationNode LCK_Restart;

    private GameOption.GameOptionProperty optionProperty;

    /// <summary>
    /// Shared by the full and tutorial forms: after Show, a ShowTutorial call returns early, and
    /// after ShowTutorial, Hide runs the full hide tween.
    /// </summary>
    public bool IsShowing { get; private set; }

    private void Awake()
    {
        GameUI<GameUIPause>.Instance = this;
    }

    private void Start()
    {
        this.optionProperty = Singleton<GameOption>.Instance.optionProperty;
    }

    public void Show(System.Action callback = null)
    {
        if (IsShowing)
            return;

        IsShowing = true;
        animationCallback = callback;

        // The full form refreshes its toggles before sliding in; the tutorial form below skips
        // Refresh.
        Refresh();
        TweenShow();
    }

    public void Hide(System.Action callback = null)
    {
        if (!IsShowing)
            return;

        IsShowing = false;
        animationCallback = callback;

        TweenHide();
    }

    /// <summary>
    /// Tutorial form: only the header and the resume button slide in, and the top-left group is not
    /// activated.
    /// </summary>
    public void ShowTutorial(System.Action callback = null)
    {
        if (IsShowing)
            return;

        IsShowing = true;
        animationCallback = callback;

        TweenShowTutorial();
    }

    public void HideTutorial(System.Action callback = null)
    {
        if (!IsShowing)
            return;

        IsShowing = false;
        animationCallback = callback;

        TweenHideTutorial();
    }

    public void UpdateLocalization()
    {
        LCK_Header.Set("PAUSE_HEADER");
        LCK_Resume.Set("PAUSE_RESUME");
        LCK_Restart.Set("PAUSE_RESTART");
    }

    /// <summary>
    /// Each setting drives a pair of objects so exactly one of ON or OFF is active; e.g. OptionBGM
    /// false hides _option_BGM_ON and shows _option_BGM_OFF.
    /// </summary>
    public void Refresh()
    {
        if (optionProperty.OptionBGM)
        {
            _option_BGM_ON.SetActive(true);
            _option_BGM_OFF.SetActive(false);
        }
        else
        {
            _option_BGM_ON.SetActive(false);
            _option_BGM_OFF.SetActive(true);
        }

        if (optionProperty.OptionSFX)
        {
            _option_SFX_ON.SetActive(true);
            _option_SFX_OFF.SetActive(false);
        }
        else
        {
            _option_SFX_ON.SetActive(false);
            _option_SFX_OFF.SetActive(true);
        }
    }

    #region ACTION CONTROLLER | BUTTONS

    public void OnButtonResumePressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        // Resume acts only while the game is paused, and also returns early while GameUIManager
        // reports an animation.
        if (!Singleton<GameManager>.Instance.IsPaused)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.Resume();

        Singleton<GameAnalyticsManager>.Instance.PauseScreenTapResume();
    }

    public void OnButtonMenuPressed()
    {
        // The Menu and Restart handlers are gated only on the paused state.
        if (!Singleton<GameManager>.Instance.IsPaused)
            return;
        
        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.ExitGameFromPause();

        Singleton<GameAnalyticsManager>.Instance.PauseScreenTapHome();
    }

    public void OnButtonRestartPressed()
    {
        if (!Singleton<GameManager>.Instance.IsPaused)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.RestartGameFromPause();

        Singleton<GameAnalyticsManager>.Instance.PauseScreenTapRestart();
    }

    public void OnButtonBGMPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        // Turning music off repeats the steps of GameUIOption.MusicOff (pause BGM, clear both BGM
        // flags, refresh both screens) but logs only PauseScreenTapMusic below; turning it on
        // defers to MusicSelect.
        if (optionProperty.OptionBGM)
        {
            SoundManager.PauseBGM(0);

            optionProperty.OptionBGM = false;
            optionProperty.OptionEnableRandomBGM = false;
        
            // Both screens are refreshed so the options sliders and these ON/OFF objects agree
            // after the change.
            GameUI<GameUIOption>.Instance.Refresh();
            GameUI<GameUIPause>.Instance.Refresh();
        }
        else
        {
            // play music
            Singleton<GameControl>.Instance.MusicSelect();
        }

        Singleton<GameAnalyticsManager>.Instance.PauseScreenTapMusic();
    }

    public void OnButtonSFXPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        // The flag is flipped before SFXSelect, and the click sound plays last, after the new
        // setting is in place.
        if (optionProperty.OptionSFX)
        {
            optionProperty.OptionSFX = false;

        }
        else
        {
            optionProperty.OptionSFX = true;

        }

        Singleton<GameControl>.Instance.SFXSelect();

        Singleton<GameAnalyticsManager>.Instance.PauseScreenTriggerSwitchSound(optionProperty.OptionSFX);

        SoundManager.PlaySFX("Accept");
    }

    #endregion

    // ANIMATION

    [Header("UI")]
    [SerializeField]
    private GameObject groupUICenter;

    [SerializeField]
    private GameObject groupUITopLeft;

    [SerializeField]
    private Transform tGroupHeader;

    [SerializeField]
    private Transform tGroupButtonMainMenu;

    [SerializeField]
    private Transform tGroupButtonRestart;

    [SerializeField]
    private Transform tGroupButtonResume;

    [SerializeField]
    private Transform tGroupTopLeft;

    /// <summary>
    /// Five groups start off-screen (header and main-menu button at x = -480, restart and resume at
    /// x = 480, top-left at x = -128) and slide to their resting spots together in 0.2 s: Append
    /// starts the header move and each Join runs alongside it, snapping to whole units.
    /// </summary>
    private void TweenShow()
    {
        GameUIManager.StartAnimate();

        Sequence seqAnimateShow = DOTween.Sequence();

        tGroupHeader.localPosition = new Vector3(-480, 48, 0);
        tGroupButtonMainMenu.localPosition = new Vector3(-480, -96, 0);
        tGroupButtonRestart.localPosition = new Vector3(480, -96, 0);
        tGroupButtonResume.localPosition = new Vector3(480, -52, 0);
        tGroupTopLeft.localPosition = new Vector3(-128, 0, 0);

        // Both UI groups are activated by callbacks at the start of the sequence, before any
        // movement.
        seqAnimateShow.AppendCallback(() =>
        {
            groupUICenter.SetActive(true);
        });

        seqAnimateShow.AppendCallback(() =>
        {
            groupUITopLeft.SetActive(true);
        });

        seqAnimateShow.Append(tGroupHeader.DOLocalMove(new Vector3(0, 48, 0), 0.2f, true));
        seqAnimateShow.Join(tGroupButtonMainMenu.DOLocalMove(new Vector3(-48, -96, 0), 0.2f, true));
        seqAnimateShow.Join(tGroupButtonRestart.DOLocalMove(new Vector3(18, -96, 0), 0.2f, true));
        seqAnimateShow.Join(tGroupButtonResume.DOLocalMove(new Vector3(0, -52, 0), 0.2f, true));
        seqAnimateShow.Join(tGroupTopLeft.DOLocalMove(new Vector3(0f, 0), 0.2f, true));

        // Captured locally so this sequence runs the callback passed to this call, even if
        // animationCallback is overwritten before it ends.
        System.Action showCallback = animationCallback;
        if (showCallback != null)
        {
            seqAnimateShow.AppendCallback(() =>
            {
                showCallback();
            });
        }

        // StopAnimate is appended last so it follows the moves and the caller's callback.
        seqAnimateShow.AppendCallback(() =>
        {
            GameUIManager.StopAnimate();
        });

        seqAnimateShow.PlayForward();
    }

    /// <summary>
    /// Reverse of TweenShow: snaps every group to its resting position, slides all five back
    /// off-screen together in 0.2 s, runs the callback, then deactivates both groups.
    /// </summary>
    private void TweenHide()
    {
        GameUIManager.StartAnimate();

        Sequence seqAnimateHide = DOTween.Sequence();

        tGroupHeader.localPosition = new Vector3(0, 48, 0);
        tGroupButtonMainMenu.localPosition = new Vector3(-48, -96, 0);
        tGroupButtonRestart.localPosition = new Vector3(18, -96, 0);
        tGroupButtonResume.localPosition = new Vector3(0, -52, 0);
        tGroupTopLeft.localPosition = new Vector3(0, 0, 0);

        seqAnimateHide.Append(tGroupHeader.DOLocalMove(new Vector3(-480, 48, 0), 0.2f, true));
        seqAnimateHide.Join(tGroupButtonMainMenu.DOLocalMove(new Vector3(-480, -96, 0), 0.2f, true));
        seqAnimateHide.Join(tGroupButtonRestart.DOLocalMove(new Vector3(480, -96, 0), 0.2f, true));
        seqAnimateHide.Join(tGroupButtonResume.DOLocalMove(new Vector3(480, -52, 0), 0.2f, true));
        seqAnimateHide.Join(tGroupTopLeft.DOLocalMove(new Vector3(-128, 0, 0), 0.2f, true));

        System.Action hideCallback = animationCallback;
        if (hideCallback != null)
        {
            seqAnimateHide.AppendCallback(() =>
            {
                hideCallback();
            });
        }

        // Deactivation waits until after the slide and callback, so the groups stay visible while
        // moving out.
        seqAnimateHide.AppendCallback(() =>
        {
            groupUICenter.SetActive(false);
        });

        seqAnimateHide.AppendCallback(() =>
        {
            groupUITopLeft.SetActive(false);
        });

        seqAnimateHide.AppendCallback(() =>
        {
            GameUIManager.StopAnimate();
        });

        seqAnimateHide.PlayForward();
    }

    /// <summary>
    /// Same starting positions as TweenShow, but only groupUICenter is activated and only the
    /// header and resume button move; e.g. resume goes from x = 480 to 0 while the main-menu and
    /// restart buttons stay at x = -480 and 480.
    /// </summary>
    private void TweenShowTutorial()
    {
        GameUIManager.StartAnimate();

        Sequence seqAnimateShow = DOTween.Sequence();

        tGroupHeader.localPosition = new Vector3(-480, 48, 0);
        tGroupButtonMainMenu.localPosition = new Vector3(-480, -96, 0);
        tGroupButtonRestart.localPosition = new Vector3(480, -96, 0);
        tGroupButtonResume.localPosition = new Vector3(480, -52, 0);
        tGroupTopLeft.localPosition = new Vector3(-128, 0, 0);

        seqAnimateShow.AppendCallback(() =>
        {
            groupUICenter.SetActive(true);
        });

        seqAnimateShow.Append(tGroupHeader.DOLocalMove(new Vector3(0, 48, 0), 0.2f, true));
        seqAnimateShow.Join(tGroupButtonResume.DOLocalMove(new Vector3(0, -52, 0), 0.2f, true));

        System.Action showCallback = animationCallback;
        if (showCallback != null)
        {
            seqAnimateShow.AppendCallback(() =>
            {
                showCallback();
            });
        }

        seqAnimateShow.AppendCallback(() =>
        {
            GameUIManager.StopAnimate();
        });

        seqAnimateShow.PlayForward();
    }

    private void TweenHideTutorial()
    {
        GameUIManager.StartAnimate();

        Sequence seqAnimateHide = DOTween.Sequence();

        // Header and resume start at their resting spots; the other three are parked at their
        // off-screen positions, matching where TweenShowTutorial left them.
        tGroupHeader.localPosition = new Vector3(0, 48, 0);
        tGroupButtonMainMenu.localPosition = new Vector3(-480, -96, 0);
        tGroupButtonRestart.localPosition = new Vector3(480, -96, 0);
        tGroupButtonResume.localPosition = new Vector3(0, -52, 0);
        tGroupTopLeft.localPosition = new Vector3(-128, 0, 0);

        seqAnimateHide.Append(tGroupHeader.DOLocalMove(new Vector3(-480, 48, 0), 0.2f, true));
        seqAnimateHide.Join(tGroupButtonResume.DOLocalMove(new Vector3(480, -52, 0), 0.2f, true));

        System.Action hideCallback = animationCallback;
        if (hideCallback != null)
        {
            seqAnimateHide.AppendCallback(() =>
            {
                hideCallback();
            });
        }

        // Only groupUICenter is deactivated, the one group the tutorial show activates.
        seqAnimateHide.AppendCallback(() =>
        {
            groupUICenter.SetActive(false);
        });

        seqAnimateHide.AppendCallback(() =>
        {
            GameUIManager.StopAnimate();
        });

        seqAnimateHide.PlayForward();
    }
}
