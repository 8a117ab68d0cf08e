/*
 * Shows the rank-up screen for one player plane, where a second plane of the same type and rank is
 * given up to raise the first plane's Rank by one. Show refreshes the sacrifice and rank-up
 * elements from the public plane field, so that field must be set before Show is called, and then
 * slides the panel in. Hide clears the chosen sacrifice and slides the panel out. Every button
 * handler returns early while GameUIManager reports an animation, and both tweens wrap themselves
 * in StartAnimate and StopAnimate, so input stays blocked until a slide finishes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameUIRankUp : JalnovexBehavior
{
	#region Variables
	/// <summary>
	/// Holds the callback from the latest Show or Hide. Each tween copies it into a local when the
	/// sequence is built, so a later call that replaces it does not change what an already running
	/// sequence invokes.
	/// </summary>
	private Action animationCallback;

	[SerializeField] private LocalizationNode LCK_Header;
	[SerializeField] private LocalizationNode LCK_RankUp;

	[SerializeField] private PlaneRankUpElement planeRankUpElement;
	[SerializeField] private PlaneRankSacrificeElement planeRankSacrificeElement;

	[HideInInspector] public PlayerPlane plane;
	/// <summary>
	/// True only when the sacrifice element's Refresh reported a chosen plane. While it is false,
	/// the Rank Up button plays a buzzer and does nothing.
	/// </summary>
	private bool isSacrificeSelected = false;

	[Header("UI")]
	[SerializeField] private GameObject groupCenter;
	[SerializeField] private GameObject groupTopRight;

	[SerializeField] private Transform tGroupTop;
	[SerializeField] private Transform tGroupBottom;
	[SerializeField] private Transform tButtonClose;
	#endregion

	#region Properties
	public bool IsShowing
	{ 
		get; 
		private set; 
	}
	#endregion

	#region MonoBehaviour Methods
	void Awake () 
	{
		// Registering in Awake lets other code reach this panel through GameUI before Show is ever
		// called.
		GameUI<GameUIRankUp>.Instance = this;
	}
	#endregion

	#region Public Methods
	public void Show(Action callback = null)
	{
		// A second Show while the panel is visible is ignored, and its callback is dropped.
		if (IsShowing)
		{
			return;
		}
		
		IsShowing = true;
		animationCallback = callback;
		ConfigurePlane();
		TweenShow();
	}

	public void Hide(Action callback = null)
	{
		if (!IsShowing)
		{
			return;
		}

		IsShowing = false;
		animationCallback = callback;
		isSacrificeSelected = false;
		// Drops the sacrifice chosen during this visit before the panel slides out.
		planeRankSacrificeElement.PlaneElement = null;
		TweenHide();
	}

	public void ConfigurePlane()
	{
		// The result of the sacrifice element's Refresh decides whether a sacrifice counts as
		// selected. That flag is then passed on so the rank-up element can reflect it.
		isSacrificeSelected = planeRankSacrificeElement.Refresh(plane);
		planeRankUpElement.Set(plane);
		planeRankUpElement.Refresh(isSacrificeSelected);
	}

	public void OpenPlaneSelection(PlaneSlotElement planeSlotElement)
	{
		// Candidates share the plane's PlaneID and Rank but not its ID, so the plane being ranked
		// up is never offered as its own sacrifice. An empty list is still passed on.
		List<PlayerPlane> selectionList = PlayerDataManager.Instance.playerData.PlaneList.FindAll(x => x.PlaneID == plane.PlaneID && x.Rank == plane.Rank && x.ID != plane.ID);
		GameControl.Instance.ShowPlaneSelectionFromRankUp(planeSlotElement, selectionList, null, null);	
	}

	public void UpdateLocalization()
	{
		LCK_Header.Set("PLANE_RANK_UP");
		LCK_RankUp.Set("PLANE_RANK_UP");
		planeRankUpElement.UpdateLocalization();
	}
	#endregion

	#region UI Event Handling
	public void OnButtonClosePressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.BackToDetailsFromRankUp();
	}

	public void OnButtonRankUpPressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}

		if (!isSacrificeSelected)
		{
			SoundManager.PlaySFX("Buzzer");
			return;
		}

		SoundManager.PlaySFX("Accept");

		// Rank is raised before anything else, so the analytics call at the end reports the new
		// rank, for example 3 after ranking up from 2.
		plane.Rank++;
		PlayerDataManager.Instance.playerData.PlaneList.Remove(planeRankSacrificeElement.PlaneElement);
		// Looks up the sacrificed plane's ID in the team. When it is found, that slot is set to
		// null so the team stops pointing at a plane that has been removed from PlaneList.
		int planeIndex = PlayerDataManager.Instance.playerData.PlaneTeam.FindIndex(x => x == planeRankSacrificeElement.PlaneElement.ID);
		if (planeIndex != -1)
		{
            PlayerDataManager.Instance.playerData.PlaneTeam[planeIndex] = null;
            PlayerDataManager.Instance.playerData.PlaneTeam.Remove(planeRankSacrificeElement.PlaneElement.ID);
		}

		// Saves locally first and then pushes the same data online, both before moving on to the
		// upgrade screen.
		PlayerDataManager.Instance.Save();
		GameData.Instance.SaveToOnline();

		// Opens the upgrade screen for the rank-up element's plane, using the same text key as
		// this panel's header.
		GameControl.Instance.ShowPlaneUpgradefromRankUp(planeRankUpElement.PlaneElement, "PLANE_RANK_UP");
		GameAnalyticsManager.Instance.RankUpScreenTapRankUp(plane, plane.Rank);
	}
	#endregion

	#region Tween Animations
	private void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence seq = DOTween.Sequence();

		// Start positions are set before the tweens are built, so each slide begins off its
		// resting spot. The top group starts 150 units above, the bottom group 150 below, and the
		// close button at x 25 instead of its resting x of -25.
		tGroupTop.localPosition = new Vector3(0, 150, 0);
		tGroupBottom.localPosition = new Vector3(0, -150, 0);
		tButtonClose.localPosition = new Vector3(25, -40, 0);

		// These callbacks are appended while the sequence is still empty, so they fire at time 0
		// and activate the groups before the slides are seen.
		seq.AppendCallback(() => { groupCenter.SetActive(true); });
		seq.AppendCallback(() => { groupTopRight.SetActive(true); });
		// All three moves are inserted at 0 and last 0.25 s, so they run together and the sequence
		// ends at 0.25 s.
		seq.Insert(0, tGroupTop.DOLocalMove(new Vector3(0, 0, 0), 0.25f));
		seq.Insert(0, tGroupBottom.DOLocalMove(new Vector3(0, 0, 0), 0.25f));
		seq.Insert(0, tButtonClose.DOLocalMove(new Vector3(-25, -40, 0), 0.25f));

		Action showCallback = animationCallback;
		if (showCallback != null)
		{
			// Because this is appended after the moves, the caller's callback runs only once the
			// panel has fully arrived.
			seq.AppendCallback(() => { showCallback(); });
		}

		// Runs last and lifts the IsAnimating guard that every button handler checks.
		seq.AppendCallback(() => { GameUIManager.StopAnimate(); });

		seq.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence seq = DOTween.Sequence();

		tGroupTop.localPosition = new Vector3(0, 0, 0);
		tGroupBottom.localPosition = new Vector3(0, 0, 0);
		tButtonClose.localPosition = new Vector3(-25, -40, 0);

		seq.Insert(0, tGroupTop.DOLocalMove(new Vector3(0, 150, 0), 0.25f));
		seq.Insert(0, tGroupBottom.DOLocalMove(new Vector3(0, -150, 0), 0.25f));
		seq.Insert(0, tButtonClose.DOLocalMove(new Vector3(25, -40, 0), 0.25f));

		Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			// The caller's callback runs after the slide-out but before the groups are
			// deactivated.
			seq.AppendCallback(() => { hideCallback(); });
		}

		seq.AppendCallback(() => { groupCenter.SetActive(false); });
		seq.AppendCallback(() => { groupTopRight.SetActive(false); });
		seq.AppendCallback(() => { GameUIManager.StopAnimate(); });

		seq.PlayForward();
	}
	#endregion
}
