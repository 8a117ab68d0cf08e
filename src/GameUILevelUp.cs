/*
 * Runs the plane level-up screen. Planes placed in sacrifice slots add up to an experience gain,
 * and that gain sets a coin price. Pressing level-up spends the coins, adds the experience to the
 * main plane, removes the sacrificed planes from the player's data and saves. ConfigurePlane fills
 * experienceGain and priceInCoins, which the level-up button reads, and Show calls it each time
 * the screen opens. Show and Hide play slide tweens between GameUIManager.StartAnimate and
 * StopAnimate, and the button handlers ignore presses while that animation flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameUILevelUp : JalnovexBehavior 
{
	/// <summary>
	/// Holds the callback for the next tween only; each tween copies it into a local when it builds
	/// its sequence, so a later Show or Hide can't swap the callback of a sequence already running.
	/// </summary>
	private System.Action animationCallback;

	[SerializeField]
	private LocalizationNode LCK_Header;
	[SerializeField]
	private LocalizationNode LCK_LevelUp;
	[SerializeField]
	private UILabel coinCost;

	[SerializeField]
	private List<PlaneLevelSacrificeElement> sacrificeElements;
	[SerializeField]
	private PlaneLevelUpElement planeLevelUpElement;

	[HideInInspector]
	public PlayerPlane plane;
	/// <summary>
	/// Set by ConfigurePlane; it stays zero when no slot holds a plane, and then the level-up
	/// button does nothing.
	/// </summary>
	private int experienceGain;

	[HideInInspector]
	public int priceInCoins;

	[Header("UI")]
	[SerializeField]
	private GameObject groupCenter;
	[SerializeField]
	private GameObject groupTopRight;
	[SerializeField]
	private Transform tGroupTop;
	[SerializeField]
	private Transform tGroupBottom;
	[SerializeField]
	private Transform tButtonClose;

	public bool IsShowing { get; private set; }

	private void Awake()
	{
		GameUI<GameUILevelUp>.Instance = this;
	}

	public void Show(System.Action callback = null)
	{
		// A repeated Show while already showing is ignored, and the callback passed with it never
		// runs.
		if (IsShowing) return;

		IsShowing = true;

        animationCallback = callback;

		// Configuring before the tween starts means the gain, price label and plane display are
		// already filled when the screen slides in.
		ConfigurePlane();
		TweenShow();
		GameUI<GameUINoCoinsPopUp>.Instance.currentScreen = GameUINoCoinsPopUp.CurrentScreen.LevelUp;
	}

	public void Hide(System.Action callback = null)
	{
		if (!IsShowing) return;

		IsShowing = false;

        animationCallback = callback;

		TweenHide();
	}

	public void ConfigurePlane()
	{
		// Reset first so the total reflects only the current slot contents and not a previous
		// configuration.
		experienceGain = 0;

		// Check which sacrifice place are actually have plane in them
		for (int i = 0; i < sacrificeElements.Count; i++)
		{
			// Each slot is refreshed before its PlaneElement is read. A filled slot adds the
			// plane's collected experience plus the flat per-sacrifice bonus, so planes with 40
			// and 60 collected give 100 plus twice the flat bonus.
			sacrificeElements[i].Refresh();

			if (sacrificeElements[i].PlaneElement != null)
				experienceGain += sacrificeElements[i].PlaneElement.TotalExperienceCollected + DataList.FlatExperiencePerSacrifice;
		}

		planeLevelUpElement.Set(plane);
		planeLevelUpElement.Refresh(experienceGain);

		// Price is round((gain × CoinCoefficient) ^ LevelUpCostPowerMultiplier); if those were 0.5
		// and 1.2, a gain of 100 gives round(50^1.2) = round(109.3) = 109.
		priceInCoins = Mathf.RoundToInt(Mathf.Pow(experienceGain * DataList.CoinCoefficient, DataList.LevelUpCostPowerMultiplier));
		coinCost.text = priceInCoins.ToString();
	}

	public void EmptySacrificeSlots()
	{
		for (int i = 0; i < sacrificeElements.Count; i++)
		{
			sacrificeElements[i].PlaneElement = null;
		}
	}

	public void OpenPlaneSelection(PlaneSlotElement planeSlotElement)
	{
		// A copy is taken so removing the main plane below leaves the player's own plane list
		// untouched.
		List<PlayerPlane> sendPlaneElements = new List<PlayerPlane>(Singleton<PlayerDataManager>.Instance.playerData.PlaneList);
		// Remove the main plane
		sendPlaneElements.Remove(planeLevelUpElement.PlaneElement);
		// Planes already sitting in sacrifice slots are gathered separately and passed along with
		// the candidate list.
		List<PlayerPlane> insideSlots = new List<PlayerPlane>();
		for (int i = 0; i < sacrificeElements.Count; i++)
		{
			if (sacrificeElements[i].PlaneElement != null)
				insideSlots.Add(sacrificeElements[i].PlaneElement);
		}
		Singleton<GameControl>.Instance.ShowPlaneSelectionFromLevelUp(planeSlotElement, sendPlaneElements, null, insideSlots);
	}

	public void UpdateLocalization()
	{
		LCK_Header.Set("PLANE_LEVEL_UP");
		LCK_LevelUp.Set("PLANE_LEVEL_UP");

		planeLevelUpElement.UpdateLocalization();
	}

	public void OnButtonClosePressed()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		Singleton<GameControl>.Instance.BackToDetailsFromLevelUp();
	}

	public void OnButtonLevelUpPressed()
	{
		if (GameUIManager.IsAnimating) return;

		SoundManager.PlaySFX("Accept");

		// The sound plays even when nothing is sacrificed; only the level-up itself is skipped.
		if (experienceGain == 0)
			return;

		// The player's coin total is compared with the price from the last ConfigurePlane call,
		// not a freshly computed one.
		if (Singleton<PlayerDataManager>.Instance.playerData.Coins < priceInCoins)
		{
			Singleton<GameControl>.Instance.ShowNoCoinPopupFromPlaneUpgrade();
		}
		else
		{
			// Experience is granted before the sacrificed planes are removed, and the analytics
			// call below still receives the filled slot list.
			planeLevelUpElement.PlaneElement.AddEXP(experienceGain, false);

			Singleton<GameAnalyticsManager>.Instance.TriggerPlaneEarnXp();
			Singleton<GameAnalyticsManager>.Instance.LevelUpScreenTapLevelUp(planeLevelUpElement.PlaneElement, experienceGain, sacrificeElements);

			for (int i = 0; i < sacrificeElements.Count; i++)
			{
				if (sacrificeElements[i].PlaneElement != null)
				{
					// Each sacrificed plane leaves the plane list, and if its ID appears in the
					// team, that team entry is set to null before GetFirstPlane is called.
					Singleton<PlayerDataManager>.Instance.playerData.PlaneList.Remove(sacrificeElements[i].PlaneElement);
					int teamIndex = Singleton<PlayerDataManager>.Instance.playerData.PlaneTeam.FindIndex(x => x == sacrificeElements[i].PlaneElement.ID);
					if (teamIndex != -1)
					{
						Singleton<PlayerDataManager>.Instance.playerData.PlaneTeam[teamIndex] = null;
						Singleton<PlayerDataManager>.Instance.playerData.GetFirstPlane();
					}
				}
			}

			// Consume coins
			Singleton<GameData>.Instance.RemoveCoin(priceInCoins);
			GameUI<GameUICurrency>.Instance.Refresh();

			// Send to server
			Singleton<PlayerDataManager>.Instance.Save();
			// Both saves run after the coins and the plane list have changed, so they store the
			// finished trade.
			Singleton<GameData>.Instance.SaveToOnline();

			Singleton<GameControl>.Instance.ShowPlaneUpgradefromLevelUp(planeLevelUpElement.PlaneElement, "PLANE_LEVEL_UP");
		}
	}

	private void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence s = DOTween.Sequence();
		// The panels start off-screen: top 150 up, bottom 150 down, and the close button shifted
		// 50 to the right of where it ends.
		tGroupTop.localPosition = new Vector3(0f, 150f, 0f);
		tGroupBottom.localPosition = new Vector3(0f, -150f, 0f);
		tButtonClose.localPosition = new Vector3(25f, -40f, 0f);
		// Both activations are appended while the sequence is empty, so they fire at time zero;
		// the three inserted moves then run together for 0.25 s before the callback.
		s.AppendCallback(() => groupCenter.SetActive(true));
		s.AppendCallback(() => groupTopRight.SetActive(true));
		s.Insert(0f, tGroupTop.DOLocalMove(new Vector3(0f, 0f, 0f), 0.25f, true));
		s.Insert(0f, tGroupBottom.DOLocalMove(new Vector3(0f, 0f, 0f), 0.25f, true));
		s.Insert(0f, tButtonClose.DOLocalMove(new Vector3(-25f, -40f, 0f), 0.25f, true));
		System.Action showCallback = animationCallback;
		if (showCallback != null) s.AppendCallback(() => showCallback());
		s.AppendCallback(() => GameUIManager.StopAnimate());
		s.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence s = DOTween.Sequence();
		// Hide resets the panels to their shown positions first, so the slide-out starts from a
		// known place even if a show tween was interrupted.
		tGroupTop.localPosition = new Vector3(0f, 0f, 0f);
		tGroupBottom.localPosition = new Vector3(0f, 0f, 0f);
		tButtonClose.localPosition = new Vector3(-25f, -40f, 0f);
		s.Insert(0f, tGroupTop.DOLocalMove(new Vector3(0f, 150f, 0f), 0.25f, true));
		s.Insert(0f, tGroupBottom.DOLocalMove(new Vector3(0f, -150f, 0f), 0.25f, true));
		s.Insert(0f, tButtonClose.DOLocalMove(new Vector3(25f, -40f, 0f), 0.25f, true));
		System.Action hideCallback = animationCallback;
		// The caller's callback runs after the 0.25 s slide-out but before the groups are
		// deactivated.
		if (hideCallback != null) s.AppendCallback(() => hideCallback());
		s.AppendCallback(() => groupCenter.SetActive(false));
		s.AppendCallback(() => groupTopRight.SetActive(false));
		s.AppendCallback(() => GameUIManager.StopAnimate());
		s.PlayForward();
	}
}
