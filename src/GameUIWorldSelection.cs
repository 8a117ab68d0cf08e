/*
 * Drives the world-selection screen. Show and Hide fire an animator trigger and lock the screen
 * until the animation calls OnAnimationCallback, which runs the stored callback and releases the
 * manager's animation lock. While the screen is hidden, Refresh and SetupEvent only raise flags,
 * and the next Show does the deferred list work. While it is showing, they apply at once.
 * SwitchMode swaps between the normal and event world panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameUIWorldSelection : MonoBehaviour
{
	// Button Animation
	[SerializeField]
	private Animator anim;
	
	// Widget
	[SerializeField]
	private GameObject buttonBlank;
	
	[SerializeField]
	private GameObject buttonSwitchMode;
	
	[SerializeField]
	private GameObject panelWorld;
	
	[SerializeField]
	private GameObject panelEventWorld;
	
	// World List
	public WorldSelectorList worldList;
	public WorldSelectorEventList worldEventList;
	
	public bool toggleUpdate = true;
	public bool toggleEventSetup;
	
	public bool isShowingEvent;
	
	// Callback
	Action animationCallback;
	
	/// <summary>
	/// Set by Show and Hide and cleared only by OnAnimationCallback. While true, Show, Hide and
	/// both buttons return early, so the animation must call back or the screen stays locked.
	/// </summary>
	bool isAnimate;

	List<WorldProperty> worldPropertyEventList;
	
	// Language Key
	[SerializeField] LocalizationKey LCK_Header;
	
	[SerializeField] LocalizationKey LCK_SwitchMode;
	
	[SerializeField] UIScrollView scrollview;
	
	void Awake()
	{
		GameUI<GameUIWorldSelection>.Instance = this;
	}

	// Show World UI
	public void Show (Action callback = null)
	{
		if (isAnimate)
		{
			return;
		}
		
		if (GameUIManager.IsShowing("World"))
		{
			return;
		}
		
		isAnimate = true;
		
		animationCallback = callback;
		
		// Reapplies the last chosen mode on every Show, so the screen reopens on the panel the
		// player left it on.
		SwitchMode (isShowingEvent);
		
		// Runs event setup that SetupEvent deferred because the screen was hidden when it was
		// called.
		if (toggleEventSetup)
		{
			toggleEventSetup = false;
			worldEventList.Initialize(worldPropertyEventList);
			buttonBlank.SetActive(false);
			buttonSwitchMode.SetActive(true);
		}
		
		if (toggleUpdate)
		{
			toggleUpdate = false;
	
			worldList.Refresh();
			worldEventList.Refresh();
		}
		
		GameUIManager.Show("World");
		
		GameUIManager.StartAnimate();
		
		anim.SetTrigger ("ShowWorld");
	}

	// Hide World UI
	public void Hide (Action callback = null)
	{
		if (isAnimate)
		{
			return;
		}
		
		if (!GameUIManager.IsShowing("World"))
		{
			return;
		}
		
		isAnimate = true;
		
		animationCallback = callback;
		
		GameUIManager.Hide("World");
		
		GameUIManager.StartAnimate();
		
		anim.SetTrigger ("HideWorld");
	}

	// Animation Callback	
	public void OnAnimationCallback ()
	{
		// Ignores animation events that arrive when no Show or Hide is pending, so the stored
		// callback runs at most once per animation.
		if (!isAnimate)
		{
			return;
		}
		
		isAnimate = false;
		
		if (animationCallback != null)
		{
			animationCallback();
		}
		
		GameUIManager.StopAnimate();
	}
	
	// Set Text Language
	public void UpdateLocalization ()
	{
		LCK_Header.Set("WORLD_HEADER");
		LCK_SwitchMode.Set("WORLD_SWITCH_MODE");
		
		worldList.UpdateLocalization();
		worldEventList.UpdateLocalization();
	}
	
	public void SwitchMode (bool mode)
	{
		if (mode)
		{
			isShowingEvent = true;
			panelWorld.SetActive(false);
			panelEventWorld.SetActive(true);
			
			scrollview.ResetPosition();
		}
		else
		{
			isShowingEvent = false;
			panelWorld.SetActive(true);
			panelEventWorld.SetActive(false);
			
			scrollview.ResetPosition();
		}
	}
	
	public void SetupEvent (List<WorldProperty> wplist)
	{
		// The flag is raised first and cleared right away if the screen is visible; otherwise Show
		// consumes it later with the stored list.
		toggleEventSetup = true;
		worldPropertyEventList = wplist;
		
		if (GameUIManager.IsShowing("World"))
		{
			toggleEventSetup = false;
			worldEventList.Initialize(worldPropertyEventList);
			buttonBlank.SetActive(false);
			buttonSwitchMode.SetActive(true);
		}
	}
	
	public void Refresh ()
	{
		// Same deferral as SetupEvent: both lists refresh now if the screen is visible, or on the
		// next Show.
		toggleUpdate = true;
		
		if (GameUIManager.IsShowing("World"))
		{
			toggleUpdate = false;
	
			worldList.Refresh();
			worldEventList.Refresh();
		}
	}

	// Button World Switch Pressed
	public void OnButtonSwitchModePressed ()
	{
		if (isAnimate)
		{
			return;
		}
		
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		
		SoundManager.PlaySFX("Accept");
		
		SwitchMode (!isShowingEvent);
	}
	
	// Button Close Pressed
	public void OnButtonClosePressed ()
	{
		if (isAnimate)
		{
			return;
		}
		
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		
		SoundManager.PlaySFX("Button");
		
		Singleton<GameControl>.Instance.CloseUI();
	}
}
