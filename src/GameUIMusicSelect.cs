using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Music selection: turning the music on picks one of the three gameplay tracks, or a random one
/// each time a track starts. Opened from the option and pause screens through GameControl.
/// </summary>
public class GameUIMusicSelect : JalnovexBehavior
{
	public bool IsShowing { get; private set; }

	Action animationCallback;

	[SerializeField] LocalizationNode LCK_Header, LCK_Random, LCK_ButtonBack;
	[SerializeField] LocalizationNode[] LCK_Tracks;

	[Header("UI")]
	[SerializeField] GameObject groupUI;
	[SerializeField] Transform tGroup;

	void Awake()
	{
		GameUI<GameUIMusicSelect>.Instance = this;
	}

	public void Show(Action callback = null)
	{
		if (IsShowing)
			return;

		IsShowing = true;
		animationCallback = callback;

		TweenShow();
	}

	public void Hide(Action callback = null)
	{
		if (!IsShowing)
			return;

		IsShowing = false;
		animationCallback = callback;

		TweenHide();
	}

	public void UpdateLocalization()
	{
		LCK_Header.Set("MUSIC_HEADER");
		LCK_Random.Set("MUSIC_RANDOM");
		LCK_ButtonBack.Set("SYSTEM_BACK");
		for (int i = 0; i < LCK_Tracks.Length; i++)
			LCK_Tracks[i].Set("MUSIC_TRACK", (i + 1).ToString());
	}

	public void OnButtonTrack1Pressed() { SelectMusic(1, false); }

	public void OnButtonTrack2Pressed() { SelectMusic(2, false); }

	public void OnButtonTrack3Pressed() { SelectMusic(3, false); }

	public void OnButtonRandomPressed() { SelectMusic(0, true); }

	/// <summary>
	/// The chosen track is stored (random reads pick a new track each time), the music turns on and
	/// plays it, and the screen closes back to where it was opened from.
	/// </summary>
	void SelectMusic(int id, bool random)
	{
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");

		GameOption.GameOptionProperty option = Singleton<GameOption>.Instance.optionProperty;
		option.OptionEnableRandomBGM = random;
		if (!random)
			option.OptionBGMID = id;
		option.OptionBGM = true;

		SoundManager.PlayBGM("Gameplay" + option.OptionBGMID);
		GameUI<GameUIOption>.Instance.UpdateGameAnalyticsMusicSetting();
		GameUI<GameUIPause>.Instance.Refresh();

		Singleton<GameControl>.Instance.MusicSelectClose();
	}

	public void OnButtonClosePressed()
	{
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.MusicSelectClose();
	}

	void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence sequence = DOTween.Sequence();

		tGroup.localPosition = new Vector3(0, 240, 0);

		sequence.AppendCallback(() => groupUI.SetActive(true));
		sequence.Append(tGroup.DOLocalMove(Vector3.zero, 0.2f));

		Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback(() => showCallback());

		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}

	void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence sequence = DOTween.Sequence();

		sequence.Append(tGroup.DOLocalMove(new Vector3(0, 240, 0), 0.2f));
		sequence.AppendCallback(() => groupUI.SetActive(false));

		Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback(() => hideCallback());

		sequence.AppendCallback(() => GameUIManager.StopAnimate());
		sequence.PlayForward();
	}
}
