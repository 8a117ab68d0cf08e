/*
 * Runs the after-flight experience screen. Show calls Refresh, which moves each team plane's
 * pending FlightXP into its permanent experience, fills the team slots, lays them out and saves.
 * It then chains callbacks: the panel slides in, every slot animates its progress bar, and once
 * the last bar reports back the Next button slides up and GameControl is told the experience
 * result is complete. Refresh and RecenterPlanes share the planesShowed counter and tempList, and
 * Hide resets planesShowed to zero. Every tween is bracketed by GameUIManager.StartAnimate and
 * StopAnimate, and the button handlers ignore presses while GameUIManager.IsAnimating is set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Shared;
using UnityEngine;

public class GameUIResultExperience : JalnovexBehavior
{
	[SerializeField]
	[Header("UI")]
	GameObject groupCenter;
	[SerializeField]
	Transform tGroupTop;
	[SerializeField]
	Transform tButtonNext;
	[SerializeField]
	Transform tTeamPixelPower;

	/// <summary>
	/// Makes Show and Hide one-shot: a second Show while visible, or a Hide while hidden, returns
	/// at once and leaves animationCallback untouched.
	/// </summary>
	public bool IsShowing { get; private set; }

	[SerializeField]
	LocalizationNode LCK_Header;
	[SerializeField]
	LocalizationNode LCK_XP;
	[SerializeField]
	LocalizationNode LCK_ButtonNext;
	[SerializeField]
	LocalizationNode LCK_TeamPixelPower;
	
	/// <summary>
	/// Callback handed to the most recent Show or Hide; the tween methods copy it into a local when
	/// they build their sequence.
	/// </summary>
	Action animationCallback;
	[SerializeField]
	UILabel teamPixelPower;
	[SerializeField]
	List<ResultTeamElement> teamElements;
	/// <summary>
	/// Count of filled team slots, raised by Refresh and reset to zero only by Hide; RecenterPlanes
	/// picks its layout from it.
	/// </summary>
	public int planesShowed = 0;
	/// <summary>
	/// Scratch list of the slots that are shown, in slot order; RecenterPlanes fills it through
	/// ElementsToShow and clears it when done.
	/// </summary>
	private List<ResultTeamElement> tempList = new List<ResultTeamElement>();

	void Awake()
	{
		// Registers this panel so other code can reach it through
		// GameUI<GameUIResultExperience>.Instance.
		GameUI<GameUIResultExperience>.Instance = this;
	}

	/// <summary>
	/// Shows this panel.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Show(Action callback = null)
	{
		if (IsShowing)
		{
			return;
		}
		IsShowing = true;
		animationCallback = callback;

		// Refresh runs before the slide-in so slot contents, layout and the XP label are already
		// set when the panel appears.
		Refresh();
		// Order of the chain: slide in, then progress bars, then Next button and the GameControl
		// notification. The last step waits until every bar has reported finished.
		TweenShow(delegate
		{
			AnimateProgressBars(delegate {
				TweenShowButtons();
				Singleton<GameControl>.Instance.CompleteExperienceResult();

			});
		});
	}

	/// <summary>
	/// Hides this panel.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Hide(Action callback = null)
	{
		if (!IsShowing)
		{
			return;
		}
		IsShowing = false;
		animationCallback = callback;

		TweenHide();
		planesShowed = 0;
	}

	public void Refresh()
	{
		int totalXP = 0;

		for(int i=0; i<teamElements.Count; i++){

		// Slot i takes the plane whose ID equals PlaneTeam[i]. A slot with no matching plane is
		// marked empty and given a null plane.
		PlayerPlane plane = Singleton<PlayerDataManager>.Instance.playerData.PlaneList.Find(x => x.ID == Singleton<PlayerDataManager>.Instance.playerData.PlaneTeam[i]);
		PlayerPlane tempPlane = null;

		if(plane != null){	

			// The element gets a PlayerPlane built before the XP is added. The live plane then
			// receives all of its FlightXP, which is zeroed so a later Refresh cannot add it
			// twice.
			tempPlane = new PlayerPlane(plane);		
			totalXP += plane.FlightXP;
			plane.AddEXP(plane.FlightXP, false);
			plane.FlightXP = 0;
			
			planesShowed++;
			teamElements[i].IsSlotEmpty = false;
			
			Singleton<GameAnalyticsManager>.Instance.TriggerPlaneEarnXp();
			
		}else{
			teamElements[i].IsSlotEmpty = true;
		}

			teamElements[i].Set(tempPlane);
			teamElements[i].isAnimating = true;
			
		// The team total is recalculated on every pass of the loop, so the label ends up
		// reflecting every slot after the last one is set.
		CalculateTeamPixelPower();
	
		}
		
		// Layout runs only after every slot's IsSlotEmpty is set, because ElementsToShow reads
		// those flags.
		RecenterPlanes();
		
		// The label shows the XP summed over filled slots; for planes with 30 and 45 FlightXP it
		// receives "75".
		LCK_XP.text = LCK_XP.ProcessLocalizedString(LCK_XP.cacheText, totalXP.ToString());
		
		// Saves locally and online right away, since the XP has already been moved out of FlightXP
		// into the planes.
		Singleton<PlayerDataManager>.Instance.Save();
		Singleton<GameData>.Instance.SaveToOnline();
	}


	public void CompleteExperience()
	{
		// Clears isAnimating on every slot.
		for(int i=0; i< teamElements.Count; i++){
			teamElements[i].isAnimating = false;
		}
	}

	public void UpdateTeamPixelPower()
	{
		CalculateTeamPixelPower();
		TweenTeamPixelPower();
	}

	/// <summary>
	/// Updates UI to the currently chosen language and tier of localisation.
	/// </summary>
	public void UpdateLocalization()
	{
		LCK_Header.Set("RESULT_EXP_GAINED");
		LCK_XP.Set("PLANE_XP");
		LCK_ButtonNext.Set("SYSTEM_NEXT");
		LCK_TeamPixelPower.Set("TEAM_PIXEL_POWER");
		LCK_TeamPixelPower.text = LCK_TeamPixelPower.ProcessLocalizedString(LCK_TeamPixelPower.cacheText, string.Empty);
	}

	/// <summary>
	/// Called when the close button is pressed.
	/// </summary>
	public void OnButtonClosePressed()
	{
		if(GameUIManager.IsAnimating){
			return;
		}
		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.ShowResultFromResultExperience();

	}
	
	public void OnSkipAnimationPressed()
	{
		if(GameUIManager.IsAnimating){
			return;
		}
		
		
		Singleton<GameControl>.Instance.CompleteExperienceResult();
	}

	/// <summary>
	/// Starts one progress-bar coroutine per slot and counts their completions. The callback fires
	/// when the count equals teamElements.Count, so with four slots it runs after the fourth
	/// report. With no slots it never runs.
	/// </summary>
	public void AnimateProgressBars(Action callback = null){
		
		int numberOfReadyElements = 0;
		
		foreach(ResultTeamElement element in teamElements){
			StartCoroutine(element.AnimateProgressBar(delegate {
				numberOfReadyElements++;
				if(numberOfReadyElements == teamElements.Count){
					if(callback != null){
						callback();
					}
				}
			}));
		}
	}

	private void CalculateTeamPixelPower()
	{	
		// Adds PixelPower over slots whose PlaneElement is set, so empty slots add nothing.
		double teamPixelPowerVal = 0;
		for (int i = 0; i < teamElements.Count; i++){
			if (teamElements[i].PlaneElement != null){
				teamPixelPowerVal += teamElements[i].PlaneElement.PixelPower;
			}
		}
		// "N1" gives one decimal with group separators in the current culture, so 1234.56 becomes
		// "1,234.6" under an English culture.
		teamPixelPower.text = teamPixelPowerVal.ToString("N1");
	}
	
	/// <summary>
	/// Shows filled slots and hides empty ones, collecting the filled ones into tempList in slot
	/// order for RecenterPlanes.
	/// </summary>
	private void ElementsToShow(){
		for(int i=0; i< teamElements.Count; i++){	
			if(!teamElements[i].IsSlotEmpty){
				teamElements[i].gameObject.SetActive(true);
				tempList.Add(teamElements[i]);
				
			}else{
				teamElements[i].gameObject.SetActive(false);
			}	
		}	
	}

	private void RecenterPlanes(){
		ElementsToShow();
	
		// Spaces the visible slots evenly around x = 0. With slot 2 empty out of four,
		// planesShowed is 3 and the remaining slots go to x -90, 0 and 90. Any count other than 1
		// to 4 leaves positions as they are.
		switch(planesShowed){
			case 1:				
					tempList[0].transform.localPosition = new Vector3(0, -20.0f, 0);
				break;
			
			case 2:				
					tempList[0].transform.localPosition = new Vector3(-45.0f, -20.0f, 0);					
					tempList[1].transform.localPosition = new Vector3(45.0f, -20.0f, 0);				
				break;
			
			case 3:				
					tempList[0].transform.localPosition = new Vector3(-90.0f, -20.0f, 0);					
					tempList[1].transform.localPosition = new Vector3(0, -20.0f, 0);					
					tempList[2].transform.localPosition = new Vector3(90.0f, -20.0f, 0);
					
				break;
			
			case 4:
			// Screens at least 1.7 wide (16:9 is about 1.78) use the wider 90-unit spacing.
			// Narrower ones pull the four slots to 77-unit spacing and 8 units higher.
			if(Camera.main.aspect>=1.7f){
					tempList[0].transform.localPosition = new Vector3(-135.0f, -20.0f, 0);					
					tempList[1].transform.localPosition = new Vector3(-45.0f, -20.0f, 0);					
					tempList[2].transform.localPosition = new Vector3(45.0f, -20.0f, 0);					
					tempList[3].transform.localPosition = new Vector3(135.0f, -20.0f, 0);
			}else{
				tempList[0].transform.localPosition = new Vector3(-115.0f, -12.0f, 0);					
				tempList[1].transform.localPosition = new Vector3(-38.0f, -12.0f, 0);					
				tempList[2].transform.localPosition = new Vector3(38.0f, -12.0f, 0);					
				tempList[3].transform.localPosition = new Vector3(115.0f, -12.0f, 0);
			}
							break;
		}
		// Emptied so the next Refresh starts from an empty list rather than appending to stale
		// entries.
		tempList.Clear();
		
	}

	void TweenShow(Action callback = null)
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		// Parks the top group 200 units up and the Next button at -150 before the sequence runs.
		// The top group then slides to 0 over 0.25 s, and the button stays parked until
		// TweenShowButtons moves it.
		tGroupTop.localPosition = new Vector3(0.0f, 200.0f, 0.0f);
		tButtonNext.localPosition = new Vector3(0.0f, -150.0f, 0.0f);

		sequence.AppendCallback(delegate
														{
			groupCenter.SetActive(true);	
		});
		
		sequence.Insert(0.0f, tGroupTop.DOLocalMove(new Vector3(0.0f, 0.0f, 0.0f), 0.25f, true));
		
		// Copied into a local so a later Show or Hide that replaces animationCallback does not
		// change what this sequence invokes.
		Action showCallback = animationCallback;
		if (showCallback != null)
		{
			sequence.AppendCallback(delegate
			{
				showCallback();
			});
		}
		
		sequence.AppendInterval(0.5f);

		if (callback != null)
		{
			// OnComplete fires after the whole sequence, including the 0.5 s pause, so the
			// progress bars start only once the slide-in has settled.
			sequence.OnComplete(delegate
			{
				callback();
			});
		}
		sequence.AppendCallback(delegate
										{
			GameUIManager.StopAnimate();
		});
		sequence.PlayForward();
	}
	
	void TweenShowButtons()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		// Raises the Next button from its parked -150 to -95 over 0.2 s.
		sequence.Insert(0.0f, tButtonNext.DOLocalMove(new Vector3(0.0f, -95.0f, 0.0f), 0.2f, true));
		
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
		// Snaps both parts to their shown positions and slides them back to the parked positions
		// TweenShow starts from. The group is deactivated only after the hide callback has run.
		tGroupTop.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		tButtonNext.localPosition = new Vector3(0.0f, -95.0f, 0.0f);

		sequence.Insert(0.0f, tGroupTop.DOLocalMove(new Vector3(0.0f, 200.0f, 0.0f), 0.25f, true));
		sequence.Insert(0.0f, tButtonNext.DOLocalMove(new Vector3(0.0f, -150.0f, 0.0f), 0.2f, true));
		
		Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});
		}
		sequence.AppendCallback(delegate
		{
			groupCenter.SetActive(false);
		});
		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});
		sequence.PlayForward();
	}
	
	void TweenTeamPixelPower(Action callback = null)
	{
		Sequence sequence = DOTween.Sequence();
		
		sequence.Insert(0.0f, tTeamPixelPower.DOScale(new Vector3(2.0f, 2.0f, 0.0f), 0.2f));
		// The shrink back to scale 1 starts at 0.15 s, while the 0.2 s grow to 2 is still running,
		// so the label pulses in about 0.35 s.
		sequence.Insert(0.15f, tTeamPixelPower.DOScale(Vector3.one, 0.2f));

		if (callback != null)
		{
			sequence.AppendCallback(delegate
			{
				callback();
			});
		}
		
		sequence.PlayForward();
	}
}
