/*
 * Runs the language selection panel. Each language button switches the active language, asks
 * GameControl to refresh localized text, reports the choice to analytics, and then updates the
 * checkmarks. Show and Hide drop the panel in and lift it out with tweens bracketed by
 * GameUIManager.StartAnimate and StopAnimate. Every button handler returns early while that
 * animation flag is set.
 */
using UnityEngine;
using DG.Tweening;

public class GameUILocalization : JalnovexBehavior
{
    private System.Action animationCallback;

    [SerializeField]
    private LocalizationNode LCK_Header;

	[Header("Flags")]
	public UISprite checkBoxEN;
	public UISprite checkBoxTH;
	public UISprite checkBoxDE;
	public UISprite checkBoxPT;
	public UISprite checkBoxFR;

	[Header("UI")]
	[SerializeField]
	private GameObject groupUI;
	[SerializeField]
	private Transform tGroup;

	public bool IsShowing { get; private set; }

	private void Awake()
	{
		GameUI<GameUILocalization>.Instance = this;
	}

	public void Show(System.Action callback = null)
	{
		if (IsShowing) return;

		IsShowing = true;

        animationCallback = callback;
		TweenShow();
		// Checkmarks are set as soon as Show is called, so they are correct before the tween
		// reveals the group.
		ShowCheckBoxLanguage();
	}

	public void Hide(System.Action callback = null)
	{
		if (!IsShowing) return;

		IsShowing = false;

        animationCallback = callback;
		TweenHide();
	}

    public void UpdateLocalization()
	{
		LCK_Header.Set("LANGUAGE");
	}

	public void OnButtonClosePressed()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		Singleton<GameControl>.Instance.LocalizationClose();
	}

    public void OnButtonLocalizationEN()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		// Text refresh and analytics run only after the switch, so both see the new language.
		GarnoviaLocalization.SwitchLanguage(LanguageCode.EN);
		Singleton<GameControl>.Instance.UpdateLocalization();
		Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.EN);
		// The checkmark is refreshed last, from the current language rather than the pressed
		// button.
		ShowCheckBoxLanguage();
	}

    public void OnButtonLocalizationTH()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		GarnoviaLocalization.SwitchLanguage(LanguageCode.TH);
		Singleton<GameControl>.Instance.UpdateLocalization();
		Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.TH);
		ShowCheckBoxLanguage();
	}

    public void OnButtonLocalizationDE()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		GarnoviaLocalization.SwitchLanguage(LanguageCode.DE);
		Singleton<GameControl>.Instance.UpdateLocalization();
		Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.DE);
		ShowCheckBoxLanguage();
	}

    public void OnButtonLocalizationPT()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		GarnoviaLocalization.SwitchLanguage(LanguageCode.PT);
		Singleton<GameControl>.Instance.UpdateLocalization();
		Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.PT);
		ShowCheckBoxLanguage();
	}

    public void OnButtonLocalizationFR()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		GarnoviaLocalization.SwitchLanguage(LanguageCode.FR);
		Singleton<GameControl>.Instance.UpdateLocalization();
		Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.FR);
		ShowCheckBoxLanguage();
	}
    
    public void OnButtonLocalizationES()
    {
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Accept");

        // The same sequence as the other language buttons; ES has no checkbox field, so
        // ShowCheckBoxLanguage leaves all five off afterwards.
        GarnoviaLocalization.SwitchLanguage(LanguageCode.ES);
        Singleton<GameControl>.Instance.UpdateLocalization();
        Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.ES);
        ShowCheckBoxLanguage();
    }
    
    public void OnButtonLocalizationRU()
    {
        if (GameUIManager.IsAnimating) return;

        SoundManager.PlaySFX("Accept");
        
        // RU also has no checkbox field, so after this switch no checkmark is shown.
        GarnoviaLocalization.SwitchLanguage(LanguageCode.RU);
        Singleton<GameControl>.Instance.UpdateLocalization();
        Singleton<GameAnalyticsManager>.Instance.SettingsTriggerSwitchLanguage(LanguageCode.RU);
        ShowCheckBoxLanguage();
    }

    public void ShowCheckBoxLanguage()
	{
		// Default Turn all off
		checkBoxEN.gameObject.SetActive(false);
		checkBoxTH.gameObject.SetActive(false);
		checkBoxDE.gameObject.SetActive(false);
		checkBoxPT.gameObject.SetActive(false);
		checkBoxFR.gameObject.SetActive(false);
		
		// Languages without a case here, such as ES and RU, leave every checkbox off.
		switch (GarnoviaLocalization.CurrentLanguage)
		{
			case LanguageCode.EN: checkBoxEN.gameObject.SetActive(true); break;
			case LanguageCode.TH: checkBoxTH.gameObject.SetActive(true); break;
			case LanguageCode.DE: checkBoxDE.gameObject.SetActive(true); break;
			case LanguageCode.PT: checkBoxPT.gameObject.SetActive(true); break;
			case LanguageCode.FR: checkBoxFR.gameObject.SetActive(true); break;
		}
	}

	private void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence s = DOTween.Sequence();
		// The panel keeps x = -16 throughout and enters from 240 units above.
		tGroup.localPosition = new Vector3(-16f, 240f, 0f);
		s.AppendCallback(() => groupUI.SetActive(true));
		// Drops to 0 in 0.2 s, bounces up 16 in 0.1 s and settles in 0.1 s before the callback.
		s.Append(tGroup.DOLocalMove(new Vector3(-16f, 0f, 0f), 0.2f, true));
		s.Append(tGroup.DOLocalMove(new Vector3(-16f, 16f, 0f), 0.1f, true));
		s.Append(tGroup.DOLocalMove(new Vector3(-16f, 0f, 0f), 0.1f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null) s.AppendCallback(() => showCallback());
		s.AppendCallback(() => GameUIManager.StopAnimate());
		s.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence s = DOTween.Sequence();
		tGroup.localPosition = new Vector3(-16f, 0f, 0f);
		// Hide first lifts the panel 32 units, then slides it to 240, 0.4 s in total, before the
		// callback and deactivation.
		s.Append(tGroup.DOLocalMove(new Vector3(-16f, 32f, 0f), 0.2f, true));
		s.Append(tGroup.DOLocalMove(new Vector3(-16f, 240f, 0f), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null) s.AppendCallback(() => hideCallback());
		s.AppendCallback(() => groupUI.SetActive(false));
		s.AppendCallback(() => GameUIManager.StopAnimate());
		s.PlayForward();
	}
}
