/*
 * Drives the options panel. It mirrors the settings in optionProperty, taken from the GameOption
 * singleton in Start, onto slider bars, the Facebook login/logout buttons and a language flag.
 * Button taps become changes to those settings or calls on GameControl, and each is followed by an
 * analytics event. Awake registers the component as GameUI<GameUIOption>.Instance, which is how
 * MusicOff and the pause screen reach it to refresh it. Show and Hide flip IsShowing, store the
 * caller's callback and run a DOTween slide bracketed by GameUIManager.StartAnimate and
 * StopAnimate, and most tap handlers return early while GameUIManager.IsAnimating is set.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Options
/// </summary>
public class GameUIOption : JalnovexBehavior
{
    // LOCALIZATION
    private const string LCK_HEADER = "OPTION_CREDITS";
    private const string LCK_MUSIC_HEADER = "OPTION_MUSIC";
    private const string LCK_SOUND_HEADER = "OPTION_SOUND";
    private const string LCK_NOTIFICATION_HEADER = "OPTION_NOTIFICATION";
    private const string LCK_LANGUAGE_HEADER = "OPTION_LANGUAGE";


    /// <summary>
    /// Callback for the next Show or Hide tween; each call overwrites it, and the tween methods
    /// copy it into a local before building their sequence.
    /// </summary>
    private Action animationCallback;

    // BUTTONGROUP
    [SerializeField]
    private UISliderBar _option_BGM;

    [SerializeField]
    private UISliderBar _option_SFX;

    [SerializeField]
    private UISliderBar _option_Notification;

    [SerializeField]
    private GameObject _option_GroupAndroid;

    [SerializeField]
    private GameObject _option_GroupiOS;

    [SerializeField]
    private GameObject _option_Everyplay_ON;

    [SerializeField]
    private GameObject _option_Everyplay_OFF;

    [SerializeField]
    private GameObject _option_Facebook_Login;

    [SerializeField]
    private GameObject _option_Facebook_Logout;

    [SerializeField]
    private UISprite _flags;

    // LOCALIZATION
    [SerializeField]
    private LocalizationNode LCK_Header;

    [SerializeField]
    private LocalizationNode LCK_Music_Header;

    [SerializeField]
    private LocalizationNode LCK_Sound_Header;

    [SerializeField]
    private LocalizationNode LCK_Notification_Header;

    [SerializeField]
    private LocalizationNode LCK_Language_Header;

    private bool isAvailable = false;
    private bool isLatest = false;

    private GameOption.GameOptionProperty optionProperty;

    /// <summary>
    /// True from Show until Hide; both return early when it already holds the requested value, so
    /// repeated calls don't restart the tween.
    /// </summary>
    public bool IsShowing { get; private set; }

    private void Awake()
    {
        // Registers this instance so code outside the panel, including MusicOff and
        // GameUIPause.OnButtonBGMPressed, can call Refresh on it.
        GameUI<GameUIOption>.Instance = this;
    }

    private void Start()
    {
        // Assigned in Start, and Refresh and every handler read it, so they depend on Start having
        // run first.
        this.optionProperty = Singleton<GameOption>.Instance.optionProperty;
    }

    public void Show(System.Action callback = null)
    {
        if (IsShowing)
            return;

        IsShowing = true;
        animationCallback = callback;

        // Refresh runs before the tween so the panel slides in already showing the current
        // settings.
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
    /// Syncs the controls with optionProperty: a true setting shows the right-hand slider position,
    /// false the left. It also pushes the notification setting to OneSignal on every call, so a
    /// notification toggle takes effect through this method.
    /// </summary>
    public void Refresh()
    {
        if (optionProperty.OptionBGM)
        {
            _option_BGM.ShowRightSlideBar();
        }
        else
        {
            _option_BGM.ShowLeftSlideBar();
        }

        if (optionProperty.OptionSFX)
        {
            _option_SFX.ShowRightSlideBar();
        }
        else
        {
            _option_SFX.ShowLeftSlideBar();
        }

        if (optionProperty.OptionNotification)
        {
            _option_Notification.ShowRightSlideBar();
            OneSignal.SetSubscription(true);
        }
        else
        {
            _option_Notification.ShowLeftSlideBar();
            OneSignal.SetSubscription(false);

        }

        // The Android group is always shown and the iOS group hidden, whatever the platform.
        _option_GroupAndroid.SetActive(true);
        _option_GroupiOS.SetActive(false);

        // FACEBOOK
        if (Facebook.Unity.FB.IsInitialized && Facebook.Unity.FB.IsLoggedIn)
        {
            ButtonFacebookLogin(false);
        }
        else
        {
            ButtonFacebookLogin(true);
        }

        // REFRESH FLAG
        RefreshFlag();
    }

    public void RefreshFlag()
    {
        // Sets the flag sprite to the code of the current language, e.g. LanguageCode.DE selects
        // sprite "DE"; a language not listed leaves the previous sprite in place.
        switch (GarnoviaLocalization.CurrentLanguage)
        {
            case LanguageCode.EN:
                {
                    _flags.spriteName = "EN";
                    break;
                }
            case LanguageCode.TH:
                {
                    _flags.spriteName = "TH";
                    break;
                }
			case LanguageCode.DE:
				{
                    _flags.spriteName = "DE";
					break;
				}
			case LanguageCode.PT:
				{
                    _flags.spriteName = "PT";
					break;
				}
            case LanguageCode.FR:
			{
                _flags.spriteName = "FR";
				break;
			}
            case LanguageCode.ES: _flags.spriteName = "ES"; break;
            case LanguageCode.RU: _flags.spriteName = "RU"; break;
        }
    }

    // FACEBOOK LOGIN
    public void ButtonFacebookLogin(bool isLogin)
    {
        _option_Facebook_Login.SetActive(isLogin);
        _option_Facebook_Logout.SetActive(!isLogin);
    }

    public void UpdateLocalization()
    {
        LCK_Header.Set(LCK_HEADER);
        LCK_Music_Header.Set(LCK_MUSIC_HEADER);
        LCK_Sound_Header.Set(LCK_SOUND_HEADER);
        LCK_Notification_Header.Set(LCK_NOTIFICATION_HEADER);
        LCK_Language_Header.Set(LCK_LANGUAGE_HEADER);
    }

    public void OnButtonClosePressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.CloseUI();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapClose();
    }

    public void OnButtonBGMPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        // Decided by the slider's current value: below 0.5, e.g. 0.3, calls MusicSelect; 0.5 or
        // above, e.g. 1, calls MusicOff.
        if (_option_BGM.slider.value < 0.5f)
        {
            SoundManager.PlaySFX("Accept");

            Singleton<GameControl>.Instance.MusicSelect();
        }
        else
        {
            SoundManager.PlaySFX("Accept");

            MusicOff();
        }

        Singleton<GameAnalyticsManager>.Instance.SettingsTapMusic();
    }

    /// <summary>
    /// Same outcome as OnButtonBGMPressed but decided by the stored OptionBGM flag rather than the
    /// slider value, so where the slider was released doesn't matter.
    /// </summary>
    public void OnReleaseBGM()
    {
        if (GameUIManager.IsAnimating)
            return;

        if (!optionProperty.OptionBGM)
        {
            SoundManager.PlaySFX("Accept");

            Singleton<GameControl>.Instance.MusicSelect();
        }
        else
        {
            SoundManager.PlaySFX("Accept");

            MusicOff();
        }

        Singleton<GameAnalyticsManager>.Instance.SettingsTapMusic();
    }

    /// <summary>
    /// Stops the music and clears both the BGM and random-BGM flags, then refreshes both the
    /// options and pause screens so their controls agree, and finally reports the new state to
    /// analytics.
    /// </summary>
    private void MusicOff()
    {
        SoundManager.PauseBGM(0);

        optionProperty.OptionBGM = false;
        optionProperty.OptionEnableRandomBGM = false;

        GameUI<GameUIOption>.Instance.Refresh();
        GameUI<GameUIPause>.Instance.Refresh();

        UpdateGameAnalyticsMusicSetting();
    }

    public void OnButtonSFXPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        // The flag is flipped before SFXSelect is called, so SFXSelect sees the new value.
        if (optionProperty.OptionSFX)
        {
            optionProperty.OptionSFX = false;

        }
        else
        {
            optionProperty.OptionSFX = true;

        }

        Singleton<GameControl>.Instance.SFXSelect();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapToggleSound(optionProperty.OptionSFX);

        // The click sound plays after the toggle and SFXSelect, not before as in the other
        // handlers.
        SoundManager.PlaySFX("Accept");
    }

    public void OnButtonNotificationPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        // Only the flag is flipped here; the Refresh call below updates the slider and sends the
        // new subscription state to OneSignal.
        if (optionProperty.OptionNotification)
        {
            optionProperty.OptionNotification = false;

        }
        else
        {
            optionProperty.OptionNotification = true;

        }

        Refresh();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapToggleNotification(optionProperty.OptionNotification);
    }

    public void OnButtonEveryplayPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");
        if (optionProperty.OptionEveryplay)
        {
            optionProperty.OptionEveryplay = false;

        }
        else
        {
            optionProperty.OptionEveryplay = true;

        }

        Refresh();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapToggleEveryplay(optionProperty.OptionEveryplay);
    }

    public void OnButtonFacebookPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.FacebookSelect();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapFacebook();
    }

    public void OnButtonRestorePurchasePressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.RestorePurchase();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapRestorePurchase();
    }

    public void OnButtonLocalizationPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.Localization();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapSwitchLanguage();
    }

    public void OnButtonAboutPressed()
    {
        if (GameUIManager.IsAnimating)
            return;

        SoundManager.PlaySFX("Accept");

        Singleton<GameControl>.Instance.ShowAbout();

        Singleton<GameAnalyticsManager>.Instance.SettingsTapAbout();
    }

    public void UpdateGameAnalyticsMusicSetting()
    {
        // The same music change is logged as a settings event when no game is playing and as a
        // pause-screen event during play.
        if (!Singleton<GameManager>.Instance.IsPlaying)
        {
            Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchMusic(optionProperty.OptionBGM, optionProperty.OptionEnableRandomBGM, optionProperty.OptionBGMID);
        }
        else
        {
            Singleton<GameAnalyticsManager>.Instance.PauseScreenTriggerSwitchMusic(optionProperty.OptionBGM, optionProperty.OptionEnableRandomBGM, optionProperty.OptionBGMID);
        }
    }


    #region Animation

    [Header("UI")]
    [SerializeField]
    private GameObject groupUI;

    [SerializeField]
    private Transform tGroup;

    /// <summary>
    /// Starts the panel at x = -480 and slides it to x = -16 in 0.2 s with y fixed at -6, snapping
    /// to whole units; groupUI is activated by the first callback, as the move begins.
    /// </summary>
    private void TweenShow()
    {
        GameUIManager.StartAnimate();

        Sequence seqAnimateShow = DOTween.Sequence();

        tGroup.localPosition = new Vector3(-480, -6, 0);

        seqAnimateShow.AppendCallback(() =>
        {
            groupUI.SetActive(true);
        });

        seqAnimateShow.Append(tGroup.DOLocalMove(new Vector3(-16, -6, 0), 0.2f, true));

        // Captured in a local so the sequence runs the callback given to this Show, even if a
        // later Show or Hide overwrites animationCallback before the tween ends.
        Action showCallback = animationCallback;
        if (showCallback != null)
        {
            seqAnimateShow.AppendCallback(() =>
            {
                showCallback();
            });
        }

        // StopAnimate is appended last, so it follows the move and the caller's callback.
        seqAnimateShow.AppendCallback(() =>
        {
            GameUIManager.StopAnimate();
        });

        seqAnimateShow.PlayForward();
    }

    /// <summary>
    /// Mirror of TweenShow: snaps the panel to x = -16 and slides it back to x = -480 in 0.2 s.
    /// </summary>
    private void TweenHide()
    {
        GameUIManager.StartAnimate();

        Sequence seqAnimateHide = DOTween.Sequence();

        tGroup.localPosition = new Vector3(-16, -6, 0);

        seqAnimateHide.Append(tGroup.DOLocalMove(new Vector3(-480, -6, 0), 0.2f, true));

        Action hideCallback = animationCallback;
        if (hideCallback != null)
        {
            seqAnimateHide.AppendCallback(() =>
            {
                hideCallback();
            });
        }

        // groupUI is deactivated only after the slide and the caller's callback, so the panel
        // stays visible while it moves out.
        seqAnimateHide.AppendCallback(() =>
        {
            groupUI.SetActive(false);
        });

        seqAnimateHide.AppendCallback(() =>
        {
            GameUIManager.StopAnimate();
        });

        seqAnimateHide.PlayForward();
    }

    #endregion
}
