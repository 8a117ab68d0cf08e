/*
 * Slides a plane inventory panel in from the left so the player can pick a plane for one slot.
 * Show stores the slot, passes the available, in-use and selected lists to planeList, and animates
 * the panel in. SelectPlaneAndClose writes the chosen plane into the stored slot and then runs
 * closeAction. Callers assign closeAction, and the close button runs it too. Hide slides the panel
 * back out.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class GameUIPlaneSelection : JalnovexBehavior
{
	public bool IsShowing{ get; private set; }
	
	void Awake()
	{
		GameUI<GameUIPlaneSelection>.Instance = this;
	}
	
	Action 						animationCallback;

	public Action 				closeAction;
	public PlaneSelectorList 	planeList;
	
	[SerializeField] LocalizationNode	LCK_Header;
	
	PlaneSlotElement planeSlotElement;

	public void Show(PlaneSlotElement planeSlot, List<PlayerPlane> availablePlanes, List<PlayerPlane> inUsePlanes, List<PlayerPlane> selectedPlanes, Action callback = null)
	{
		if(IsShowing)
			return;

		IsShowing = true;
		animationCallback = callback;
		// SelectPlaneAndClose writes into this slot, so Show must run before any selection.
		planeSlotElement = planeSlot;
		planeList.RefreshData(availablePlanes, inUsePlanes, selectedPlanes);

		TweenShow();
	}

	public void Hide(Action callback = null)
	{
		if(!IsShowing)
			return;

		IsShowing = false;
		animationCallback = callback;

		TweenHide();
	}

	public void UpdateLocalization()
	{
		LCK_Header.Set("PLANE_HEADER");
		
		planeList.UpdateLocalization();
	}

	public void OnButtonClosePressed()
	{
		if(GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");

		if(closeAction != null)
			closeAction();
		
		GameAnalyticsManager.Instance.PlaneSelectionClose();
	}
	
	public void SelectPlaneAndClose(PlayerPlane plane)
	{
		// Clears the new flag and assigns the plane first, then runs closeAction; if closeAction
		// is unset, the panel stays open.
		plane.IsNew = false;
		planeSlotElement.PlaneElement = plane;
		
		if(closeAction != null)
			closeAction();
	}

	[Header("UI")]
	[SerializeField] GameObject	groupInventory;
	
	[SerializeField] Transform tGroupInventory;

	void TweenShow()
	{
		GameUIManager.StartAnimate();

		Sequence sequence = DOTween.Sequence();

		tGroupInventory.localPosition = new Vector3(-480,-6,0);

		sequence.AppendCallback(delegate
		{
			groupInventory.SetActive(true);
		});

		// Both callbacks run at the start of the sequence, so the grid is refreshed after
		// groupInventory is active and before the 0.2 s slide from x -480 to 0.
		sequence.AppendCallback(delegate
		{
			planeList.RefreshGrid();
		});

		sequence.Append(tGroupInventory.DOLocalMove(new Vector3(0,-6,0), 0.2f));

		Action showCallback = animationCallback;
		if(showCallback != null)
			sequence.AppendCallback(delegate
			{
				showCallback();
			});

		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});

		sequence.PlayForward();
	}

	void TweenHide()
	{
		GameUIManager.StartAnimate();

		Sequence sequence = DOTween.Sequence();

		tGroupInventory.localPosition = new Vector3(0,-6,0);

		sequence.Append(tGroupInventory.DOLocalMove(new Vector3(-480,-6,0), 0.3f));

		Action hideCallback = animationCallback;
		if(hideCallback != null)
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});

		sequence.AppendCallback(delegate
		{
			groupInventory.SetActive(false);
		});

		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});

		sequence.PlayForward();
	}
}
