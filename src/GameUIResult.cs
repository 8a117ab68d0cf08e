/*
 * Shows the end-of-run result: the run's score plus either the best score or, when the run matched
 * it, an animated new-record badge, with buttons to leave or to share to Facebook. Show formats
 * the numbers, decides the record case by comparing the two scores, and passes that choice to
 * TweenShow. TweenShow activates only one of the best-score and new-record objects and builds a
 * different timeline for each. TweenHide slides every group out no matter which one was shown. The
 * shared GameUIManager animation guard blocks the buttons while either timeline runs.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GameUIResult : JalnovexBehavior
{
	#region Variables
	private Action animationCallback;
	
	[SerializeField] private LocalizationNode LCK_BestDistance;
	[SerializeField] private LocalizationNode LCK_BestScore;
	[SerializeField] private LocalizationNode LCK_NewRecord;
	[SerializeField] private LocalizationNode LCK_ButtonNext;

	[SerializeField] private GameObject objBestDistance;
	[SerializeField] private GameObject objBestScore;
	[SerializeField] private GameObject objNewRecord;

	[SerializeField] private UILabel labelDistance;
	[SerializeField] private UILabel labelScore;

	[Header("UI")]
	[SerializeField] private GameObject groupUICenter;

	[SerializeField] private Transform tGroupNewRecord;

	[SerializeField] private Transform tGroupDistance;
	[SerializeField] private Transform tGroupScore;
	[SerializeField] private Transform tGroupBestDistance;
	[SerializeField] private Transform tGroupBestScore;

	[SerializeField] private Transform tGroupButtonNext;
	[SerializeField] private Transform tGroupButtonShare;
	#endregion

	#region Properties
	public bool IsShowing
	{ 
		get; 
		private set; 
	}

	/// <summary>
	/// Set again on every Show from the score comparison; only this class can change it.
	/// </summary>
	public bool isNewRecord
	{ 
		get; 
		private set; 
	}
	#endregion

	#region MonoBehaviour Methods
	void Awake () 
	{
		GameUI<GameUIResult>.Instance = this;
	}
	#endregion
		
	#region Public Methods
	public void Show(int score, int bestScore, Action callback = null)
    {
		// A second Show while the panel is visible is ignored, so its score and best score are not
		// displayed.
		if (IsShowing)
		{
			return;
		}

		IsShowing = true;
		animationCallback = callback;

		// The format "#,##0" adds group separators and keeps at least one digit, so 1234567
		// becomes "1,234,567" and 0 stays "0".
		labelScore.text = score.ToString("#,##0");

		Debug.Log("Best Score: " + bestScore);
		// The best score is passed as an argument to the "BEST_X_S" text here, not in
		// UpdateLocalization, because its value is only known when Show runs.
		LCK_BestScore.Set("BEST_X_S", bestScore.ToString("#,##0"));

		// Only equality is tested, so the run counts as a record exactly when the passed best
		// equals the score. A score of 500 against a best of 500 shows the badge; 480 against 500
		// does not.
		isNewRecord = score == bestScore;
        TweenShow(isNewRecord);
    }

    public void Hide(Action callback = null)
    {       
		if (!IsShowing)
		{
			return;
		}
        
		IsShowing = false;
		animationCallback = callback;
		TweenHide();
    }

	public void UpdateLocalization()
	{
		// LCK_BestScore is left alone here because Show fills it with the current value.
		LCK_BestDistance.Set("BEST_X_M");
		LCK_ButtonNext.Set("SYSTEM_NEXT");
		LCK_NewRecord.Set("GAMEPLAY_NEWRECORD");
	}
	#endregion

	#region UI Event Handling
	public void OnButtonNextPressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.ExitGameFromResult();

		GameAnalyticsManager.Instance.ResultScreenTapHome();
	}

	public void OnButtonFacebookSharePressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.FacebookShareResult();

		GameAnalyticsManager.Instance.ResultScreenTapShare();
	}

	/// <summary>
	/// Passed to the show sequence as a callback at 0.6 s, when the new-record badge lands and
	/// starts to shake.
	/// </summary>
	public void PlaySoundStarStomp()
	{
		SoundManager.PlaySFX("StarStomp");
	}
	#endregion

	#region Tween Animations
	private void TweenShow(bool newRecord)
	{
		GameUIManager.StartAnimate();

		Sequence seq = DOTween.Sequence();

		if (newRecord)
		{
			// The badge starts 92 units above its resting y of 68 at double size, and it lands
			// there at normal size.
			tGroupNewRecord.localPosition = new Vector3(0, 160, 0);
			tGroupNewRecord.localScale = new Vector3(2, 2, 2);
			objBestScore.SetActive(false);
			objNewRecord.SetActive(true);
		}
		else
		{
			// Only the best-score group is positioned in this branch; it starts 480 units to the
			// right while the new-record object is hidden.
			tGroupBestScore.localPosition = new Vector3(480, 68, 0);
			objNewRecord.SetActive(false);
			objBestScore.SetActive(true);
		}

		tGroupScore.localPosition = new Vector3(-480, 96, 0);
		tGroupButtonNext.localPosition = new Vector3(480, -96, 0);
		tGroupButtonShare.localPosition = new Vector3(480, -96, 0);

		seq.AppendCallback(() => { groupUICenter.SetActive(true); });

		if (newRecord)
		{
			// The badge drops and shrinks together from 0.2 s to 0.6 s with InCubic easing, so it
			// speeds up into the landing. It then shakes for 0.5 s starting at 0.6 s.
			seq.Insert(0.2f, tGroupNewRecord.DOLocalMove(new Vector3(0, 68, 0), 0.4f).SetEase(Ease.InCubic));
			seq.Insert(0.2f, tGroupNewRecord.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.InCubic));
			seq.Insert(0.6f, tGroupNewRecord.DOShakePosition(0.5f, 16f, 64, 90f));

			seq.InsertCallback(0.6f, PlaySoundStarStomp);
			// Puts the badge back at its resting spot after the shake. This callback also
			// stretches the sequence to 1.2 s, so the caller's callback and StopAnimate wait until
			// then.
			seq.InsertCallback(1.2f, () => { tGroupNewRecord.localPosition = new Vector3(0, 68, 0); });
		}
		else
		{
			// Slides in over 0.2 s, bounces 16 units back toward the right by 0.3 s, and settles
			// at 0 by 0.4 s. The score group does the mirror image from the left.
			seq.Insert(0, tGroupBestScore.DOLocalMove(new Vector3(0, 68, 0f), 0.2f));
			seq.Insert(0.2f, tGroupBestScore.DOLocalMove(new Vector3(16, 68, 0f), 0.1f));
			seq.Insert(0.3f, tGroupBestScore.DOLocalMove(new Vector3(0, 68, 0f), 0.1f));
		}

		seq.Insert(0, tGroupScore.DOLocalMove(new Vector3(0, 96, 0), 0.2f));
		seq.Insert(0.2f, tGroupScore.DOLocalMove(new Vector3(-16, 96, 0), 0.1f));
		seq.Insert(0.3f, tGroupScore.DOLocalMove(new Vector3(0, 96, 0), 0.1f));

		// Next slides in over 0.4 s; Share starts 0.1 s later and ends at x 84. Without the
		// new-record branch, the whole sequence lasts 0.5 s.
		seq.Insert(0, tGroupButtonNext.DOLocalMove(new Vector3(0, -96, 0), 0.4f));
		seq.Insert(0.1f, tGroupButtonShare.DOLocalMove(new Vector3(84, -96, 0), 0.4f));

		Action showCallback = animationCallback;
		if (showCallback != null)
		{
			seq.AppendCallback(() => { showCallback(); });
		}
		
		seq.AppendCallback(() => { GameUIManager.StopAnimate(); });

		seq.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence seq = DOTween.Sequence();

		// Both the new-record and best-score groups are reset and slid out whichever one was
		// shown; the inactive one moves unseen.
		tGroupNewRecord.localPosition = new Vector3(0, 68, 0);
		tGroupScore.localPosition = new Vector3(0, 96, 0);
		tGroupBestScore.localPosition = new Vector3(0, 68, 0);
		tGroupButtonNext.localPosition = new Vector3(0, -96, 0);
		tGroupButtonShare.localPosition = new Vector3(84, -96, 0);

		// Each group first moves 16 units in its exit direction over 0.2 s, then slides on to 480
		// units out in the next 0.2 s. Together with the buttons' 0.4 s slide, the sequence lasts
		// 0.4 s.
		seq.Insert(0, tGroupNewRecord.DOLocalMove(new Vector3(16, 68, 0), 0.2f));
		seq.Insert(0.2f, tGroupNewRecord.DOLocalMove(new Vector3(480, 68, 0), 0.2f));

		seq.Insert(0, tGroupScore.DOLocalMove(new Vector3(-16, 96, 0), 0.2f));
		seq.Insert(0.2f, tGroupScore.DOLocalMove(new Vector3(-480, 96, 0), 0.2f));

		seq.Insert(0, tGroupBestScore.DOLocalMove(new Vector3(16, 68, 0f), 0.2f));
		seq.Insert(0.2f, tGroupBestScore.DOLocalMove(new Vector3(480, 68, 0f), 0.2f));

		seq.Insert(0, tGroupButtonNext.DOLocalMove(new Vector3(480, -96, 0), 0.4f));
		seq.Insert(0, tGroupButtonShare.DOLocalMove(new Vector3(480, -96, 0), 0.4f));

		Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			// The caller's callback runs once the groups are off screen but before groupUICenter
			// is deactivated.
			seq.AppendCallback(() => { hideCallback(); });
		}

		seq.AppendCallback(() => { groupUICenter.SetActive(false); });
		seq.AppendCallback(() => { GameUIManager.StopAnimate(); });

		seq.PlayForward();
	}
	#endregion
}
