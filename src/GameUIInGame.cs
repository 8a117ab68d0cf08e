/*
 * Drives the in-game HUD. Setter methods format score, distance, time, items and fuel into NGUI
 * labels and a progress bar, and Enable and Toggle methods switch whole groups on or off.
 * Show/Hide pairs slide the three main corner groups, the bottom-left plane group or the fuel
 * group in and out with DOTween sequences. Each pair guards on its own flag and stores its
 * callback in one shared animationCallback field. Every sequence is bracketed by
 * GameUIManager.StartAnimate/StopAnimate, and the button handlers return early while
 * GameUIManager.IsAnimating is set. UpdateLocalization must run before any distance setter, and
 * Start must run before the record button works.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GameUIInGame : JalnovexBehavior
{
	//	---------------------------	//
	//	Properties
	//	---------------------------	//
	public bool IsShowing { get; private set; }
	public bool IsShowingPlane { get; private set; }
	public bool IsShowingFuel { get; private set; }
	
	//	---------------------------	//
	//	Public Methods
	//	---------------------------	//
	public void Friend(string val)
	{
		// "Me" switches the label to a localized key through Set; any other name is written as raw
		// text with a colon appended, so "Pilot" shows as "Pilot:".
		if (val == "Me")
			LCK_FriendName.Set("MY_BEST");
		else
			LCK_FriendName.text = val + ":";
	}
	
	public void Time(float val)
	{
		// The float goes in unformatted, so 12.5 shows as "Time: 12.5" and long fractions are not
		// trimmed.
		time.text = string.Format("Time: {0}", val);
	}
	
	public void Distance(float val)
	{
		// metersFormat is assigned only in UpdateLocalization. Until that runs, string.Format gets a
		// null format and throws. Values are rounded first, so 12.6 shows as "13 m".
		distance.text = string.Format(metersFormat, Mathf.RoundToInt(val));
	}

	public void BestDistanceLeft(float val)
	{
		distanceBestLeft.text = string.Format(metersFormat, Mathf.RoundToInt(val));
	}

	public void GoalDistanceLeft(float val)
	{
		distanceGoalLeft.text = string.Format(metersFormat, Mathf.RoundToInt(val));
	}
	
	public void SetTeamPixelPower(float value)
	{
		// "N1" keeps one decimal and adds group separators, so 1234.56 shows as "X 1,234.6" under
		// an English culture.
		teamPixelPower.text = string.Format ("X {0}", value.ToString ("N1"));
	}
	
	public void Score(int val)
	{
		// "#,##0" groups thousands and still prints a single 0 for zero, so 1234567 shows as
		// "1,234,567".
		currentScore.text = val.ToString("#,##0");
	}

	public void BestScore(float val)
	{	
		// The value is rounded to an int before the same grouping format, so 999.6 shows as
		// "1,000".
		scoreBest.text = Mathf.RoundToInt(val).ToString("#,##0");
	}
	
	public void Fuel(float val)
	{
		// Writes are dropped while the fuel group is inactive, and the value is clamped to the
		// bar's 0..1 range, so 1.3 fills the bar and -0.2 empties it.
		if (groupFuel.activeSelf)
			fuel.value = Mathf.Clamp01(val);
	}
	
	private void Awake()
	{
		// Awake registers this object in the static slot that other code reads, so it is set
		// before any Start method looks it up.
		GameUI<GameUIInGame>.Instance = this;
	}
	
	private void Start()
	{
		// OnButtonRecordPressed reads and writes through this cached reference, so a record tap
		// before Start has run finds it null.
		optionProperty = Singleton<GameOption>.Instance.optionProperty;
	}
	
	public void Show(Action callback = null)
	{
		if (IsShowing)
			return;
		
		// The flag flips before the tween starts, so a second Show during the slide-in is ignored.
		IsShowing = true;
		animationCallback = callback;
		TweenShow();
	}
	
	public void Hide(Action callback = null)
	{
		if (!IsShowing)
			return;
		
		// The flag is cleared at once, so a duplicate Hide is ignored and a Show can start while
		// the slide-out is still running.
		IsShowing = false;
		animationCallback = callback;
		TweenHide();
	}
	
	public void ShowPlaneButton(Action callback = null)
	{
		if (IsShowingPlane)
			return;
		
		IsShowingPlane = true;
		// All six Show/Hide methods write this single field. The tween copies it at build time, so
		// only the most recent caller's callback is stored here.
		animationCallback = callback;
		
		// Refresh runs before the tween so the record button state and the fuel listeners are
		// already updated when the group slides in.
		Refresh();
		TweenShowPlaneButton();
	}
	
	public void HidePlaneButton(Action callback = null)
	{
		if (!IsShowingPlane)
			return;
		
		IsShowingPlane = false;
		animationCallback = callback;
		TweenHidePlaneButton();
	}
	
	public void ShowFuelBar(Action callback = null)
	{
		if (IsShowingFuel)
			return;
		
		IsShowingFuel = true;
		animationCallback = callback;
		TweenShowFuelBar();
	}
	
	public void HideFuelBar(Action callback = null)
	{
		if (!IsShowingFuel)
			return;
		
		IsShowingFuel = false;
		animationCallback = callback;
		TweenHideFuelBar();
	}
	
	public void Refresh()
	{
		buttonRecord.SetActive(false);
		
		// Runs the progress bar's onChange listeners without changing its value, so anything bound
		// to the fuel bar re-reads the current value.
		EventDelegate.Execute(fuel.onChange);
	}
	
	public void UpdateLocalization()
	{
		// Distance, BestDistanceLeft and GoalDistanceLeft all format through this string.
		metersFormat = "{0} m";
		LCK_Score.Set("INGAME_SCORE");
	}
	
	public void Items(int current, int maximum)
	{
		// Plain concatenation, so 3 and 10 show as "3 / 10".
		item.text = current + " / " + maximum;
	}

	public void EnableStartGameArea(bool enable)
	{
		groupAreaBeginGame.SetActive(enable);
	}
	
	public void EnablePointCounter(bool isEnable)
	{
		groupPoint.SetActive(isEnable);
	}

	public void EnableScoreCounter(bool isEnable)
	{
		groupScore.SetActive(isEnable);
	}

	public void EnableFuel(bool isEnable)
	{
		groupFuel.SetActive(isEnable);
	}
	
	public void EnableBestScore(bool isEnable)
	{
		groupBestScore.SetActive(isEnable);
	}

	public void EnableBestDistanceLeft(bool isEnable)
	{
		groupBestDistanceLeft.SetActive(isEnable);
	}

	public void EnableGoalDistanceLeft(bool isEnable)
	{
		groupGoalDistanceLeft.SetActive(isEnable);		
	}

	public void RefreshItems( string name )
	{
		spriteItems.spriteName = name;
	}
	
	public void ToggleDistance()
	{
		// The new state is the inverse of activeSelf, so two calls restore the original
		// visibility.
		distance.gameObject.SetActive(!distance.gameObject.activeSelf);
	}
	
	public void ToggleTimeInGame()
	{
		time.gameObject.SetActive(!time.gameObject.activeSelf);
	}
	
	//	---------------------------	//
	//	EXTERNAL EVENTS
	//	---------------------------	//
	public void OnButtonPausePressed()
	{
		// Taps are ignored while any UI tween runs. The StartAnimate/StopAnimate pair in the tween
		// methods keeps this flag set.
		if (GameUIManager.IsAnimating)
			return;

		// A second pause tap while already paused does nothing, so the sound and analytics event
		// fire once per pause.
		if (Singleton<GameManager>.Instance.IsPaused)
			return;
		
		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.Pause();
		Singleton<GameAnalyticsManager>.Instance.GameplayTapPause();
	}
	
	public void OnButtonFlightTeamPressed()
	{
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.ShowFlightTeamInGame();
	}
	
	public void OnButtonHowToPlayPressed()
	{
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.ShowHowToPlay();
	}
	
	public void OnBeginGameTapped()
	{
		if (GameUIManager.IsAnimating)
			return;
		
		// A tap that reaches the start area while the pause or flight-team panel is open does not
		// start the game.
		if (GameUI<GameUIPause>.Instance.IsShowing || GameUI<GameUIFlightTeam>.Instance.IsShowing)
			return;
		
		Singleton<GameControl>.Instance.StartGameSkipFlightTeam();
		// The start area is hidden after starting so it cannot be tapped a second time.
		groupAreaBeginGame.SetActive(false);
	}

	public void OnButtonRecordPressed()
	{
		if (GameUIManager.IsAnimating)
			return;
		
		SoundManager.PlaySFX("Accept");
		// Flips the stored option. Analytics below receives the new value, not the old one.
		if (optionProperty.OptionEveryplayEnabled)
			optionProperty.OptionEveryplayEnabled = false;
		else
			optionProperty.OptionEveryplayEnabled = true;

		Refresh();
		Singleton<GameAnalyticsManager>.Instance.GameplayTapRecordVideo(optionProperty.OptionEveryplayEnabled);
	}
	
	//	---------------------------	//
	//	PRIVATES
	//	---------------------------	//
	private System.Action animationCallback;

	[SerializeField]
	private UILabel time;
	[SerializeField]
	private UILabel distance;
	[SerializeField]
	private UILabel distanceBestLeft;
	[SerializeField]
	private UILabel distanceGoalLeft;
	[SerializeField]
	private LocalizationNode LCK_Score;
	[SerializeField]
	private UILabel currentScore;
	[SerializeField]
	private UILabel teamPixelPower;
	[SerializeField]
	private UILabel scoreBest;
	[SerializeField]
	private LocalizationNode LCK_FriendName;
	[SerializeField]
	private UILabel item;
	[SerializeField]
	private UISprite spriteItems;
	[SerializeField]
	private UIProgressBar fuel;
	
	[SerializeField]
	private GameObject groupPoint;
	[SerializeField]
	private GameObject groupScore;
	[SerializeField]
	private GameObject groupBestScore;
	[SerializeField]
	private GameObject groupBestDistanceLeft;
	[SerializeField]
	private GameObject groupGoalDistanceLeft;
	[SerializeField]
	private GameObject groupAreaBeginGame;
	[SerializeField]
	private GameObject groupFuel;
	[SerializeField]
	private GameObject buttonRecord;
	[SerializeField]
	GameObject _buttonRecordOn;
	[SerializeField]
	GameObject _buttonRecordOff;
	
	/// <summary>
	/// Holds the GameOption settings that Start copies from the singleton.
	/// </summary>
	GameOption.GameOptionProperty optionProperty;
	/// <summary>
	/// Stays null until UpdateLocalization assigns it.
	/// </summary>
	private string metersFormat;
	
	[SerializeField, Header("UI")]
	private GameObject groupUITopLeft;
	[SerializeField]
	private GameObject groupUITopRight;
	[SerializeField]
	private GameObject groupUIBottomRight;
	[SerializeField]
	private GameObject groupUIBottomLeft;
	[SerializeField]
	private GameObject groupUIBottomLeftFuel;
	
	/// <summary>
	/// These transforms are what the tweens move, while the groupUI objects above are only switched
	/// active or inactive.
	/// </summary>
	[SerializeField]
	private Transform tGroupTopLeft;
	[SerializeField]
	private Transform tGroupTopRight;
	[SerializeField]
	private Transform tGroupBottomRight;
	[SerializeField]
	private Transform tGroupBottomLeft;
	[SerializeField]
	private Transform tGroupBottomLeftFuel;

	/// <summary>
	/// The groups start off-screen: top-left 48 up, top-right at x 48 instead of 4, bottom-right 24
	/// down. The activation callbacks come first, so each group becomes visible already at its
	/// offset.
	/// </summary>
	private void TweenShow()
	{
		GameUIManager.StartAnimate();
		
		Sequence seq = DOTween.Sequence();
		
		// prepare
		tGroupTopLeft.localPosition = new Vector3(0, 48, 0);
		tGroupTopRight.localPosition = new Vector3(48, -12, 0);
		tGroupBottomRight.localPosition = new Vector3(0, -24, 0);
		
		seq.AppendCallback(delegate () {
			groupUITopLeft.SetActive(true);
		});
		seq.AppendCallback(delegate () {
			groupUITopRight.SetActive(true);
		});
		seq.AppendCallback(delegate () {
			groupUIBottomRight.SetActive(true);
		});
		
		// show
		seq.Append(tGroupTopLeft.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
		// Join runs this move in parallel with the previous Append, so all three groups take the
		// same 0.2 s. The true argument snaps positions to whole units.
		seq.Join(tGroupTopRight.DOLocalMove(new Vector3(4, -12, 0), 0.2f, true));
		seq.Join(tGroupBottomRight.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));

		// The callback is copied while the sequence is built, so a later Show or Hide call that
		// replaces the field does not change what this step runs.
		Action showCallback = animationCallback;
		if (showCallback != null)
			seq.AppendCallback(delegate() {
				showCallback();
			});
		
		// StopAnimate is the last step, so IsAnimating stays set until the caller's callback has
		// run.
		seq.AppendCallback(delegate() {
			GameUIManager.StopAnimate();
		});
		
		seq.PlayForward();
	}
	
	/// <summary>
	/// Positions are reset to the resting layout first, so the slide-out always covers the full
	/// distance even if a show was interrupted.
	/// </summary>
	private void TweenHide()
	{
		GameUIManager.StartAnimate();
		
		Sequence seq = DOTween.Sequence();
		
		// prepare
		tGroupTopLeft.localPosition = new Vector3(0, 0, 0);
		tGroupTopRight.localPosition = new Vector3(4, -12, 0);
		tGroupBottomRight.localPosition = new Vector3(0, 0, 0);
		
		seq.Append(tGroupTopLeft.DOLocalMove(new Vector3(0, 48, 0), 0.2f, true));
		seq.Join(tGroupTopRight.DOLocalMove(new Vector3(48, -12, 0), 0.2f, true));
		seq.Join(tGroupBottomRight.DOLocalMove(new Vector3(0, -24, 0), 0.2f, true));
		
		// The callback runs before the groups are deactivated, so the caller still sees them
		// active.
		Action hideCallback = animationCallback;
		if (hideCallback != null)
			seq.AppendCallback(delegate() {
				hideCallback();
			});
		
		// Deactivation happens only after the groups have moved out of view.
		seq.AppendCallback(delegate () {
			groupUITopLeft.SetActive(false);
		});
		seq.AppendCallback(delegate () {
			groupUITopRight.SetActive(false);
		});
		seq.AppendCallback(delegate () {
			groupUIBottomRight.SetActive(false);
		});
		
		seq.AppendCallback(delegate () {
			GameUIManager.StopAnimate();
		});
		
		seq.PlayForward();
	}
	
	/// <summary>
	/// This uses the same pattern as TweenShow for the single bottom-left plane group, which rises
	/// from 96 units below.
	/// </summary>
	private void TweenShowPlaneButton()
	{
		GameUIManager.StartAnimate();
		
		Sequence seq = DOTween.Sequence();
		
		// prepare
		tGroupBottomLeft.localPosition = new Vector3(0, -96, 0);
		
		seq.AppendCallback(delegate () {
			groupUIBottomLeft.SetActive(true);
		});
		
		// show
		seq.Append(tGroupBottomLeft.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
		
		Action showCallback = animationCallback;
		if (showCallback != null)
			seq.AppendCallback(delegate() {
				showCallback();
			});
		
		seq.AppendCallback(delegate() {
			GameUIManager.StopAnimate();
		});
		
		seq.PlayForward();
	}
	
	/// <summary>
	/// This mirrors TweenHidePlaneButton's show: it slides down 96 units, runs the callback, then
	/// deactivates the group.
	/// </summary>
	private void TweenHidePlaneButton()
	{
		GameUIManager.StartAnimate();
		
		Sequence seq = DOTween.Sequence();
		
		// prepare
		tGroupBottomLeft.localPosition = new Vector3(0, 0, 0);

		seq.Append(tGroupBottomLeft.DOLocalMove(new Vector3(0, -96, 0), 0.2f, true));
		
		Action hideCallback = animationCallback;
		if (hideCallback != null)
			seq.AppendCallback(delegate() {
				hideCallback();
			});
		
		seq.AppendCallback(delegate () {
			groupUIBottomLeft.SetActive(false);
		});

		seq.AppendCallback(delegate() {
			GameUIManager.StopAnimate();
		});
		
		seq.PlayForward();
	}
	
	/// <summary>
	/// This uses the same slide-in as the plane button, but moves the fuel group's own transform
	/// and object.
	/// </summary>
	private void TweenShowFuelBar()
	{
		GameUIManager.StartAnimate();
		
		Sequence seq = DOTween.Sequence();
		
		// prepare
		tGroupBottomLeftFuel.localPosition = new Vector3(0, -96, 0);
		
		seq.AppendCallback(delegate () {
			groupUIBottomLeftFuel.SetActive(true);
		});
		
		// show
		seq.Append(tGroupBottomLeftFuel.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
		
		Action showCallback = animationCallback;
		if (showCallback != null)
			seq.AppendCallback(delegate() {
				showCallback();
			});
		
		seq.AppendCallback(delegate() {
			GameUIManager.StopAnimate();
		});
		
		seq.PlayForward();
	}
	
	/// <summary>
	/// The fuel group slides down 96 units, then the callback runs, then the group is deactivated.
	/// </summary>
	private void TweenHideFuelBar()
	{
		GameUIManager.StartAnimate();
		
		Sequence seq = DOTween.Sequence();
		
		// prepare
		tGroupBottomLeftFuel.localPosition = new Vector3(0, 0, 0);
		
		seq.Append(tGroupBottomLeftFuel.DOLocalMove(new Vector3(0, -96, 0), 0.2f, true));
		
		Action hideCallback = animationCallback;
		if (hideCallback != null)
			seq.AppendCallback(delegate() {
				hideCallback();
			});
		
		seq.AppendCallback(delegate () {
			groupUIBottomLeftFuel.SetActive(false);
		});
		
		seq.AppendCallback(delegate() {
			GameUIManager.StopAnimate();
		});
		
		seq.PlayForward();
	}
}
