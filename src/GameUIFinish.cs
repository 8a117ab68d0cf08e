/*
 * Runs the end-of-level results screen: it slides the star panel and buttons in or out and drops
 * up to three result stars with a stomp sound and a shake. Show and Hide flip IsShowing at once
 * and build a DOTween sequence bracketed by GameUIManager.StartAnimate and StopAnimate. The button
 * handlers ignore presses while that shared animating flag is set. Show resets the stars to their
 * raised, enlarged pose, and PlayResultStar is expected afterwards to animate them down.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIFinish : JalnovexBehavior {

	/// <summary>
	/// Set when Show or Hide is called, not when the animation ends, so a second Show during the
	/// show animation is ignored.
	/// </summary>
	public bool IsShowing { get; private set; }

	/// <summary>
	/// Last callback given to Show or Hide; each tween method copies it into a local before
	/// building its sequence.
	/// </summary>
	private System.Action animationCallback;

	#region Properties

	/// <summary>
	/// Reads only the notification object's own active flag, as set through
	/// ToggleAchievementNotification.
	/// </summary>
	public bool hasShowAchievementNotification {
		get {
			return notificationAchievement.activeSelf;
		}
	}

	[SerializeField]
	private LocalizationNode LCK_Restart;
	[SerializeField]
	private GameObject notificationAchievement;

	[Header("UI")]
	[SerializeField]
	private GameObject groupUICenter;
	[SerializeField]
	private GameObject groupUIBottomRight;
	[SerializeField]
	private Transform tResultStars;
	[SerializeField]
	private Transform tButtonMainMenu;
	[SerializeField]
	private Transform tButtonWorldMap;
	[SerializeField]
	private Transform tButtonShare;
	[SerializeField]
	private Transform tButtonAchievement;

	[Header("Stars")]
	[SerializeField]
	private Transform tGroupStar1;
	[SerializeField]
	private Transform tGroupStar2;
	[SerializeField]
	private Transform tGroupStar3;
	[SerializeField]
	private Transform tStar1;
	[SerializeField]
	private Transform tStar2;
	[SerializeField]
	private Transform tStar3;

	#endregion

	#region Unity Events

	void Awake() {
		// Registers this component as the shared GameUI instance on load, so that lookup only
		// works once Awake has run.
		GameUI<GameUIFinish>.Instance = this;
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Stars are reset before the panel slides in so they start out of place until PlayResultStar
	/// drops them.
	/// </summary>
	public void Show(System.Action callback = null) {
		if (IsShowing) return;
		IsShowing = true;
		animationCallback = callback;
		ResetStars();
		TweenShow();
	}
	
	public void Hide(System.Action callback = null) {
		if (!IsShowing) return;
		IsShowing = false;
		animationCallback = callback;
		TweenHide();
	}

	/// <summary>
	/// Values other than 1, 2 or 3 do nothing and leave the stars in their reset pose; 0 shows no
	/// star.
	/// </summary>
	public void PlayResultStar(int star) { 
		switch (star) { 
			case 1:
				TweenStar1();
				break;
			case 2:
				TweenStar2();
				break;
			case 3:
				TweenStar3();
				break;
		}
	}

	public void ToggleAchievementNotification(bool active) { 
		notificationAchievement.SetActive(active);
	}

	public void UpdateLocalization() {
		LCK_Restart.Set("FINISH_NEXT");
	}

	#endregion

	#region Public Events

	public void OnButtonBackToWorldMapPressed() {
		if (GameUIManager.IsAnimating) return;
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.ExitGameFromFinish();
	}

	public void OnButtonMenuPressed() {
		if (GameUIManager.IsAnimating) return;
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.ExitGameFromFinish();
	}

	public void OnButtonFacebookSharePressed() {
		if (GameUIManager.IsAnimating) return;
		SoundManager.PlaySFX("Accept");
		GameControl.Instance.FacebookShareFinish();
		GameAnalyticsManager.Instance.ResultScreenTapShare();
	}

	public void OnButtonAchievementPressed() {
		SoundManager.PlaySFX("Accept");
		if (GameUIManager.IsAnimating) return;
		GameControl.Instance.ShowFinishAchievements();
	}

	public void PlaySoundStarStomp() {
		SoundManager.PlaySFX("StarStomp");
	}

	#endregion

	#region Tween Methods

	/// <summary>
	/// The two leading AppendCallback calls run on an empty sequence, so both groups are activated
	/// at time 0 before any move. The later appended callbacks sit after the last insert, which
	/// ends at 0.5s (share button 0.1 + 0.4, achievement button 0.4 + 0.1).
	/// </summary>
	private void TweenShow() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		// reset
		tResultStars.localPosition = new Vector3(0, 160, 0);
		tButtonMainMenu.localPosition = new Vector3(-480, -96, 0);
		tButtonWorldMap.localPosition = new Vector3(480, -96, 0);
		tButtonShare.localPosition = new Vector3(480, -96, 0);
		tButtonAchievement.localPosition = new Vector3(24, 24, 0);

		s.AppendCallback(() => {
			groupUICenter.SetActive(true);
		});
		s.AppendCallback(() => {
			groupUIBottomRight.SetActive(true);
		});

		// Three chained moves on one target: down to y 80, bounce up to 96, back to 80, ending at
		// 0.4s.
		s.Insert(0, tResultStars.DOLocalMove(new Vector3(0, 80, 0), 0.2f, true));
		s.Insert(0.2f, tResultStars.DOLocalMove(new Vector3(0, 96, 0), 0.1f, true));
		s.Insert(0.3f, tResultStars.DOLocalMove(new Vector3(0, 80, 0), 0.1f, true));

		s.Insert(0, tButtonMainMenu.DOLocalMove(new Vector3(-68, -96, 0), 0.4f, true));
		s.Insert(0, tButtonWorldMap.DOLocalMove(new Vector3(0, -96, 0), 0.4f, true));
		s.Insert(0.1f, tButtonShare.DOLocalMove(new Vector3(84, -96, 0), 0.4f, true));
		s.Insert(0.4f, tButtonAchievement.DOLocalMove(new Vector3(-24, 24, 0), 0.1f, true));

		// Copied so a later Show or Hide that replaces the field cannot change which callback this
		// sequence runs.
		System.Action showCallback = animationCallback;
		if (showCallback != null) {
			s.AppendCallback(() => {
				showCallback();
			});
		}
		// Clears the shared animating flag only after the caller's callback, so button presses
		// stay blocked until it has run.
		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	/// <summary>
	/// Starts from the exact shown layout so a hide always animates from the same place; the
	/// longest move ends at 0.4s.
	/// </summary>
	private void TweenHide() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		// reset
		tResultStars.localPosition = new Vector3(0, 80, 0);
		tButtonMainMenu.localPosition = new Vector3(-68, -96, 0);
		tButtonWorldMap.localPosition = new Vector3(0, -96, 0);
		tButtonShare.localPosition = new Vector3(84, -96, 0);
		tButtonAchievement.localPosition = new Vector3(-24, 24, 0);

		s.Insert(0, tResultStars.DOLocalMove(new Vector3(0, 96, 0), 0.2f, true));
		s.Insert(0.2f, tResultStars.DOLocalMove(new Vector3(0, 160, 0), 0.2f, true));

		s.Insert(0, tButtonMainMenu.DOLocalMove(new Vector3(-480, -96, 0), 0.4f, true));
		s.Insert(0, tButtonWorldMap.DOLocalMove(new Vector3(480, -96, 0), 0.4f, true));
		s.Insert(0, tButtonShare.DOLocalMove(new Vector3(480, -96, 0), 0.4f, true));
		s.Insert(0, tButtonAchievement.DOLocalMove(new Vector3(24, 24, 0), 0.1f, true));

		System.Action hideCallback = animationCallback;
		if (hideCallback != null) {
			s.AppendCallback(() => {
				hideCallback();
			});
		}

		// Groups are turned off after the hide callback runs, so the callback still sees them
		// active.
		s.AppendCallback(() => {
			groupUICenter.SetActive(false);
		});
		s.AppendCallback(() => {
			groupUIBottomRight.SetActive(false);
		});

		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	/// <summary>
	/// Each star starts 128 units above and offset from its slot at four times its size; the tweens
	/// bring it to local zero and scale one.
	/// </summary>
	private void ResetStars() {
		tGroupStar1.localPosition = new Vector3(-48, 0, 0);
		tGroupStar2.localPosition = new Vector3(0, 0, 0);
		tGroupStar3.localPosition = new Vector3(48, 0, 0);
		tStar1.localPosition = new Vector3(-128, 128, 0);
		tStar1.localScale = new Vector3(4, 4, 0);
		tStar2.localPosition = new Vector3(0, 128, 0);
		tStar2.localScale = new Vector3(4, 4, 0);
		tStar3.localPosition = new Vector3(128, 128, 0);
		tStar3.localScale = new Vector3(4, 4, 0);
	}

	private void TweenStar1() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		// reset
		ResetStars();

		// The passed true snaps the move to whole units; the InCubic ease speeds the fall towards
		// the landing.
		s.Insert(0, tStar1.DOLocalMove(Vector3.zero, 0.2f, true).SetEase(Ease.InCubic));
		s.Insert(0, tStar1.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic));
		// The stomp sound and the shake of the star's group both start at 0.2s, when the star
		// lands.
		s.InsertCallback(0.2f, PlaySoundStarStomp);
		// Shake runs 0.5s with strength 16, vibrato 64 and randomness 90, so this sequence ends at
		// 0.7s.
		s.Insert(0.2f, tGroupStar1.DOShakePosition(0.5f, 16f, 64, 90f));

		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	/// <summary>
	/// Same first star as TweenStar1, then the second star falls 0.4s later and lands at 0.6s; the
	/// sequence ends at 1.1s.
	/// </summary>
	private void TweenStar2() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		// reset
		ResetStars();

		s.Insert(0, tStar1.DOLocalMove(Vector3.zero, 0.2f, true).SetEase(Ease.InCubic));
		s.Insert(0, tStar1.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic));
		s.InsertCallback(0.2f, PlaySoundStarStomp);
		s.Insert(0.2f, tGroupStar1.DOShakePosition(0.5f, 16f, 64, 90f));

		s.Insert(0.4f, tStar2.DOLocalMove(Vector3.zero, 0.2f, true).SetEase(Ease.InCubic));
		s.Insert(0.4f, tStar2.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic));
		s.InsertCallback(0.6f, PlaySoundStarStomp);
		s.Insert(0.6f, tGroupStar2.DOShakePosition(0.5f, 16f, 64, 90f));

		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	/// <summary>
	/// Each star starts 0.4s after the previous: landings at 0.2, 0.6 and 1.0s, and the last shake
	/// ends at 1.5s.
	/// </summary>
	private void TweenStar3() {
		GameUIManager.StartAnimate();
		Sequence s = DOTween.Sequence();

		// reset
		ResetStars();

		s.Insert(0, tStar1.DOLocalMove(Vector3.zero, 0.2f, true).SetEase(Ease.InCubic));
		s.Insert(0, tStar1.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic));
		s.InsertCallback(0.2f, PlaySoundStarStomp);
		s.Insert(0.2f, tGroupStar1.DOShakePosition(0.5f, 16f, 64, 90f));

		s.Insert(0.4f, tStar2.DOLocalMove(Vector3.zero, 0.2f, true).SetEase(Ease.InCubic));
		s.Insert(0.4f, tStar2.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic));
		s.InsertCallback(0.6f, PlaySoundStarStomp);
		s.Insert(0.6f, tGroupStar2.DOShakePosition(0.5f, 16f, 64, 90f));

		s.Insert(0.8f, tStar3.DOLocalMove(Vector3.zero, 0.2f, true).SetEase(Ease.InCubic));
		s.Insert(0.8f, tStar3.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic));
		s.InsertCallback(1f, PlaySoundStarStomp);
		s.Insert(1f, tGroupStar3.DOShakePosition(0.5f, 16f, 64, 90f));

		s.AppendCallback(() => {
			GameUIManager.StopAnimate();
		});
		s.PlayForward();
	}

	#endregion

}
