/*
 * Shows achievement and plane-unlock popups one at a time from two queues. The Set methods enqueue
 * an entry and call Show, and while a popup plays, isAnimate turns later calls into no-ops. Each
 * tween ends with OnTweenFinish, which clears the flag and starts the next entry, achievements
 * ahead of unlocks.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class GameUIAchievementPopup : MonoBehaviour
{
	[SerializeField]
	private LocalizationNode LCK_achieveHeader;
	[SerializeField]
	private LocalizationNode LCK_achieveText;
	[SerializeField]
	private LocalizationNode LCK_unlockPlaneHeader;
	[SerializeField]
	private LocalizationNode LCK_unlockPlaneText;

	private bool isAnimate;

	[SerializeField, Header("UI")]
	private GameObject groupUI;
	[SerializeField]
	private Transform tGroupAchievement;
	[SerializeField]
	private Transform tGroupUnlockPlane;

	private Queue<AchievementPopupAttribute> achievement = new Queue<AchievementPopupAttribute>();
	private Queue<AchievementPopupAttribute> unlockplane = new Queue<AchievementPopupAttribute>();
	
	private void Awake()
	{
		GameUI<GameUIAchievementPopup>.Instance = this;
	}

	public void SetAchievement(string words, int starAmout)
	{
		achievement.Enqueue(new AchievementPopupAttribute()
		{
			key = words,
			star = starAmout,
		});
		Show();
	}

	/// <summary>
	/// The star value is stored and never read here.
	/// </summary>
	public void SetUnlockPlane(string words, int star)
	{
		unlockplane.Enqueue(new AchievementPopupAttribute()
		{
			key = words,
			star = star,
		});
		Show();
	}

	public void Show()
	{
		if (isAnimate)
			return;

		isAnimate = true;

		if (achievement.Count > 0)
		{
			AchievementPopupAttribute entry = achievement.Dequeue();
			// The key is assigned to the label text as it is, without a lookup.
			LCK_achieveText.text = entry.key;
			TweenTriggerAchievement();
			SoundManager.PlaySFX("Achievement");
		}
		else if (unlockplane.Count > 0)
		{
			AchievementPopupAttribute entry = unlockplane.Dequeue();
			LCK_unlockPlaneText.text = entry.key;
			TweenTriggerUnlockPlane();
			SoundManager.PlaySFX("UnlockPlane");
		}
	}

	public void OnTweenFinish()
	{
		isAnimate = false;

		if (achievement.Count > 0)
		{
			Show();
		}
		else if (unlockplane.Count > 0)
		{
			Show();
		}
	}

	public void UpdateLocalization()
	{
		LCK_achieveHeader.Set("ACHIEVEPOPUP_HEADER");
		// These texts are placeholders; Show overwrites each one with the entry's key.
		LCK_achieveText.Set("ACHIEVEPOPUP_HEADER");
		LCK_unlockPlaneHeader.Set("UNLOCKPOPUP_PLANE");
		LCK_unlockPlaneText.Set(string.Empty);
	}

	private void TweenTriggerAchievement()
	{
		Sequence sequence = DOTween.Sequence();
		tGroupAchievement.localPosition = new Vector3(0, -50, 0);

		sequence.AppendCallback(delegate {
			groupUI.SetActive(true);
		});
		// Slides up from y=-50 in 0.2s, holds until 2.5s, and drops back by 2.7s.
		sequence.Insert(0, tGroupAchievement.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
		sequence.Insert(2.5f, tGroupAchievement.DOLocalMove(new Vector3(0, -50, 0), 0.2f, true));
		// OnTweenFinish runs before groupUI is hidden, so the next popup's sequence is already
		// built when this one deactivates the shared group; that sequence's opening callback turns
		// it back on.
		sequence.AppendCallback(OnTweenFinish);
		sequence.AppendCallback(delegate {
			groupUI.SetActive(false);
		});
		sequence.PlayForward();
	}

	private void TweenTriggerUnlockPlane()
	{
		Sequence sequence = DOTween.Sequence();
		tGroupUnlockPlane.localPosition = new Vector3(0, -50, 0);

		sequence.AppendCallback(delegate {
			groupUI.SetActive(true);
		});
		// Same timing as the achievement popup, on its own transform.
		sequence.Insert(0, tGroupUnlockPlane.DOLocalMove(new Vector3(0, 0, 0), 0.2f, true));
		sequence.Insert(2.5f, tGroupUnlockPlane.DOLocalMove(new Vector3(0, -50, 0), 0.2f, true));
		sequence.AppendCallback(OnTweenFinish);
		sequence.AppendCallback(delegate {
			groupUI.SetActive(false);
		});
		sequence.PlayForward();
	}
}

/// <summary>
/// A queued popup: the text key and a star count.
/// </summary>
public class AchievementPopupAttribute
{
	public string key;
	public int star;
}
