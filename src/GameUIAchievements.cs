/*
 * Slides the achievements panel in from the left and back out with DOTween, refreshing its list on
 * a show while toggleUpdate is set. Show and Hide flip IsShowing and store a completion callback
 * that the tween sequence runs at its end. Both sequences are bracketed by
 * GameUIManager.StartAnimate and StopAnimate, and the close button ignores presses while
 * GameUIManager.IsAnimating is true.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIAchievements : JalnovexBehavior
{
	/// <summary>
	/// Set by Show or Hide just before their tween is built; each sequence copies it into a local,
	/// so a later call replacing it does not change the callback of a sequence already running.
	/// </summary>
	System.Action animationCallback;

	[SerializeField]
	LocalizationNode LCK_Header;

	public AchievementList achievementList;

	#region UI

	[Header("UI")]
	[SerializeField]
	GameObject groupUI;
	[SerializeField]
	GameObject groupUIBackground;
	[SerializeField]
	Transform tGroup;

	public bool IsShowing { get; private set; }

	#endregion

	#region Essentials

	void Awake ()
	{
		GameUI<GameUIAchievements>.Instance = this;
	}
	/// <summary>
	/// When true, the next Show refreshes the list once and clears the flag; being public, it can
	/// be set again to force another refresh.
	/// </summary>
	public bool toggleUpdate = true;
	#endregion

	#region Public methods

	public void Show (bool background = false, System.Action callback = null)
	{
		// A repeat call while already shown returns at once, leaving the stored callback unchanged
		// and never invoking the new one.
		if (IsShowing)
			return;
		IsShowing = true;

		animationCallback = callback;

		if (toggleUpdate) {
			toggleUpdate = false;
			achievementList.Refresh ();
		}
		TweenShow (background);
	}

	public void Hide (System.Action callback = null)
	{
		if (!IsShowing)
			return;
		IsShowing = false;

		animationCallback = callback;
		TweenHide ();
	}

	public void UpdateLocalization ()
	{
		LCK_Header.Set ("ACHIEVEMENT_HEADER");

		achievementList.UpdateLocalization ();
	}

	public void Refresh ()
	{
		achievementList.Refresh ();
	}

	#endregion

	#region Button Methods

	public void OnButtonClosePressed ()
	{
		if (GameUIManager.IsAnimating)
			return;

		// Play sound

		SoundManager.PlaySFX ("Accept");

		// Send event
		Singleton<GameControl>.Instance.AchievementsClose ();
		// Send analytics
		Singleton<GameAnalyticsManager>.Instance.AchievementTapClose ();
	}

	#endregion

	#region Animations

	void TweenShow (bool isShowBackground)
	{
		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		// The panel always starts at x -480 and slides to x -16 over 0.2 s, snapping to whole
		// units, with y kept at -6.
		tGroup.localPosition = new Vector3 (-480, -6, 0);

		sequence.AppendCallback(delegate {
			groupUI.SetActive(true);
		});
		sequence.AppendCallback(delegate {
			groupUIBackground.SetActive(isShowBackground);
		});
		sequence.Append(tGroup.DOLocalMove (new Vector3 (-16, -6, 0), 0.2f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback (delegate {
				showCallback ();
			});
		sequence.AppendCallback (delegate {
			GameUIManager.StopAnimate ();
		});
		sequence.PlayForward ();
	}

	void TweenHide ()
	{
		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		tGroup.localPosition = new Vector3 (-16, -6, 0);

		sequence.Append(tGroup.DOLocalMove (new Vector3 (-480, -6, 0), 0.2f, true));
		System.Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback (delegate {
				hideCallback ();
			});
		sequence.AppendCallback(delegate {
			groupUI.SetActive(false);
		});
		sequence.AppendCallback (delegate {
			groupUIBackground.SetActive(false);
		});
		sequence.AppendCallback (delegate {
			GameUIManager.StopAnimate ();
		});
		sequence.PlayForward ();
	}

	#endregion
}
