/*
 * Shows one team plane on the result screen: sprite, level, XP bar and texts, pixel power and rank
 * pips, plus a level-up popup tween. Set must run first, since it caches the plane's static
 * property and the starting level that Refresh compares against. AnimateProgressBar is a coroutine
 * that feeds the plane's FlightXP in over time and calls Refresh after each step. When Refresh
 * sees a higher level it plays the tween, and only releases the coroutine through its callback
 * once the tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using P31UP;

// UI element of result team
// To display every plane of the team, LV, Image and their progress to next levelup
public class ResultTeamElement : PlaneSlotElement
{
	[SerializeField] private UIProgressBar progressBar;
	[SerializeField] private UISprite xpBar;
	[SerializeField] private UILabel currentExperience;
	[SerializeField] private UILabel experienceForLevel;
	[SerializeField] private LocalizationNode LCK_LevelUp;
	[SerializeField] private LocalizationNode LCK_Max;

	[Header("Plane Details")]
	[SerializeField] private UISprite planeSprite;
	[SerializeField] private UILabel planeLevel;
	[SerializeField] private UILabel planePixelPower;
	[SerializeField] private List<UISprite> planeMaxRank;
	[SerializeField] private List<UISprite> planeRank;
	[SerializeField] private Color normalColor;
	[SerializeField] private Color maxLevelColor;
	[HideInInspector] public bool isAnimating = true;
	private bool isSlotEmpty;
	public bool IsSlotEmpty
	{
		get
		{
			return isSlotEmpty;
		}
		set
		{
			isSlotEmpty = value;
		}
	}

	private int oldlevel;

	[SerializeField] private GameObject	levelUpPopUp;
	[SerializeField] private Transform	tLevel;	
	[SerializeField] private Transform	tPixelPower;
	
	public void Set(PlayerPlane plane)
	{
		this.PlaneElement = plane;
		if (this.PlaneElement != null)
		{
			planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find(x => x.PlaneID == this.PlaneElement.PlaneID);
			// Baseline level, so the Refresh right after Set never counts as a level-up.
			oldlevel = this.PlaneElement.Level;
		}

		UpdateLocalization();
		Refresh();
	}
	
	public void Refresh(System.Action callback = null)
	{	
		if (PlaneElement != null)
		{
			// Plane Image
			planeSprite.spriteName = planeProperty.PlaneName;

			// Plane Level
			planeLevel.text = string.Format("LV{0}", PlaneElement.Level);

			if (PlaneElement.Level < PlaneElement.LevelCap)
			{
				LCK_Max.gameObject.SetActive(false);

				currentExperience.gameObject.SetActive(true);
				experienceForLevel.gameObject.SetActive(true);

				// Xp Progress Bar
				progressBar.value = Mathf.Clamp01((float)PlaneElement.Experience / PlaneElement.ExperienceForLevel);

				// Xp Texts
				currentExperience.text = PlaneElement.Experience.ToString();
				experienceForLevel.text = string.Format(" / {0}", PlaneElement.ExperienceForLevel);

				// Progress bar color
				xpBar.color = normalColor;
			}
			else
			{
				LCK_Max.gameObject.SetActive(true);

				currentExperience.gameObject.SetActive(false);
				experienceForLevel.gameObject.SetActive(false);

				xpBar.color = maxLevelColor;
				progressBar.value = 1;
			}

			// Plane PixelPower
			planePixelPower.text = string.Format("X{0}", PlaneElement.PixelPower.ToString("N1"));

			// Plane Rank
			for (int i = 0; i < planeMaxRank.Count; i++)
			{
				// Only show number of rank allows
				planeMaxRank[i].gameObject.SetActive(i < PlaneElement.MaxRank);
				planeRank[i].gameObject.SetActive(i < PlaneElement.Rank);
			}

			// A level-up since the last Refresh; oldlevel is updated at the end, so each level
			// gain triggers this once.
			if (oldlevel < PlaneElement.Level)
			{
				// Animate only when level is below max
				if (isAnimating && PlaneElement.Level < PlaneElement.LevelCap)
				{
					// Restarts the bar at zero after a level-up, overriding the values set above.
					currentExperience.text = "0";
					progressBar.value = 0;
				}

				// The callback waits for the tween to finish, which is what holds
				// AnimateProgressBar between XP steps.
				TweenAnimation(() =>
				{
					if(callback != null)
						callback();
				});

				// Update pixel Power
				GameUI<GameUIResultExperience>.Instance.UpdateTeamPixelPower();
			}
			else
			{
				if (callback != null)
					callback();
			}
			oldlevel = PlaneElement.Level;
		}
	}

	public IEnumerator AnimateProgressBar(System.Action callback = null)
	{
		if (PlaneElement != null)
		{	
			// Animation vars
			float	secondsPassed			= 0f;
			// Longer for larger rewards: 1000 FlightXP gives 1.5 + 2 = 3.5 seconds.
			float	secondsTotal			= 1.5f + PlaneElement.FlightXP / 500.0f;
			float	ratio					= 0f;
			int		alreadyAddedXP			= 0;
			bool	waitForLevelUpAnimation = false;
			
			// Exp Animation
			while (ratio < 1.0f)
			{
				if (!isAnimating)
					break;
				
				// Animate only when level is not max
				if(!waitForLevelUpAnimation)
				{
					secondsPassed += Time.deltaTime;
					ratio = Mathf.Clamp01(secondsPassed / secondsTotal);

					// Add the earned xp
					PlaneElement.AddEXP(Mathf.RoundToInt(PlaneElement.FlightXP * ratio) - alreadyAddedXP, true);
					alreadyAddedXP = Mathf.RoundToInt(PlaneElement.FlightXP * ratio);

					// Set before Refresh, because Refresh calls its callback immediately when no
					// level-up occurs; in the other order the flag would stay true and the loop
					// would stall.
					waitForLevelUpAnimation = true;
					this.Refresh(()=> waitForLevelUpAnimation = false);
				}
				yield return null;
			}

			// Add the remaning xp
			PlaneElement.AddEXP(PlaneElement.FlightXP - alreadyAddedXP, true);
			PlaneElement.FlightXP = 0;
			Refresh();

			// Analytics event : ResultScreenTriggerMlaneMaxLevelReached
			if (PlaneElement.Level == PlaneElement.LevelCap)
				Singleton<GameAnalyticsManager>.Instance.ResultScreenTriggerMlaneMaxLevelReached(PlaneElement, PlaneElement.Rank, PlaneElement.Level);
		}

		if (callback != null)
			callback();
	}

	public void UpdateLocalization()
    {
        LCK_LevelUp.Set("PLANE_LEVEL_UP");
        LCK_Max.Set("SYSTEM_MAX");
    }
	
	// Level Up Tween Animation
	private void TweenAnimation(System.Action callback = null)
	{
		Sequence anim = DOTween.Sequence();
		
		anim.Restart();

		// Display level up popup
		anim.AppendCallback(()=> 
		{
			levelUpPopUp.SetActive(true);
		});

		// Pixel power scales to 2 and moves during the first 0.1 s, then scales back to 1 over the
		// next 0.1 s.
		anim.Insert(0, tPixelPower.DOScale(new Vector3(2.0f, 2.0f, 0.0f), 0.1f));
		anim.Insert(0, tPixelPower.DOLocalMove(new Vector3(-24, -22, 0), 0.1f, true));
		anim.Insert(0.1f, tPixelPower.DOScale(Vector3.one, 0.1f));
			
		// The popup stays visible for one second after the scale tweens, then it is hidden and the
		// callback runs.
		anim.AppendInterval(1.0f);
		
		// Hide level up popup
		anim.AppendCallback(()=> 
		{
			levelUpPopUp.SetActive(false);
		});

		// Execute callback
		if (callback != null)
		{
			anim.AppendCallback(()=> 
			{
				callback();
			});
		}

		anim.PlayForward();
	}

}
