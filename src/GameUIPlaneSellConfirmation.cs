/*
 * Asks the player to confirm selling one plane, then removes it from the player's data and pays a
 * fixed coin price. Show stores the plane and drops the panel from 200 units up to 0.
 * OnButtonOkayPressed sells the stored plane, saves, and asks GameControl to hide the panel.
 * Cancel asks GameControl to hide the panel through a different call.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class GameUIPlaneSellConfirmation : JalnovexBehavior
{
	public bool IsShowing{ get; private set; }
	
	void Awake()
	{
		GameUI<GameUIPlaneSellConfirmation>.Instance = this;
	}
	
	Action animationCallback;
	
	public void Show(PlayerPlane pp, Action callback = null)
	{
		if(IsShowing)
			return;
			
		IsShowing = true;
		animationCallback = callback;
		
		plane = pp;
		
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
	
	[SerializeField] LocalizationNode LCK_Confirmation, LCK_ButtonOkay, LCK_ButtonCancel;
	
	public void UpdateLocalization()
	{
		LCK_ButtonOkay.Set("SYSTEM_OKAY");
		LCK_ButtonCancel.Set("SYSTEM_CANCEL");

		LCK_Confirmation.Set("PLANE_SELL_CONFIRMATION");
		// After Set applies the confirmation key, the label text is replaced by cacheText
		// processed with one argument, the sell price as a string.
		LCK_Confirmation.text = LCK_Confirmation.ProcessLocalizedString(LCK_Confirmation.cacheText, new string[] {DataList.PlaneSellPrice.ToString()});
	}
	
	PlayerPlane plane;
	
	public void OnButtonOkayPressed()
	{
		if(GameUIManager.IsAnimating)
			return;
			
		SoundManager.PlaySFX("Accept");

		PlayerDataManager.Instance.playerData.PlaneList.Remove(plane);
		// Team entries hold plane IDs; FindIndex returns -1 when the sold plane is not in the
		// team, and then the team is left as it is.
		int index = PlayerDataManager.Instance.playerData.PlaneTeam.FindIndex(x => x == plane.ID);

		if(index != -1)
		{
			// The slot is set to null rather than removed, so the other team positions do not
			// shift; GetFirstPlane is then called on the player data.
			PlayerDataManager.Instance.playerData.PlaneTeam[index] = null;
			PlayerDataManager.Instance.playerData.GetFirstPlane();
		}

		GameData.Instance.AddCoin(DataList.PlaneSellPrice);
		GameUI<GameUICurrency>.Instance.Refresh();
		
		// Saves locally and online after the coin change and the currency refresh, and requests
		// the hide last.
		PlayerDataManager.Instance.Save();
		GameData.Instance.SaveToOnline();
		GameControl.Instance.HideConfirmationAfterSell();
	}
	
	public void OnButtonCancelPressed()
	{
		if(GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.HideConfirmationFromDetails();
	}
			
	[Header("UI")]
	[SerializeField] GameObject groupConfirmation;
	
	[SerializeField] Transform tGroupConfirmation;
	
	void TweenShow()
	{
		GameUIManager.StartAnimate();
		
		Sequence sequence = DOTween.Sequence();

		tGroupConfirmation.localPosition = new Vector3(0,200,0);
		
		sequence.AppendCallback(delegate
		{
			groupConfirmation.SetActive(true);
		});
		
		sequence.Append(tGroupConfirmation.DOLocalMove(new Vector3(0,0,0), 0.2f));
		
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

		tGroupConfirmation.localPosition = new Vector3(0,0,0);
		
		sequence.Append(tGroupConfirmation.DOLocalMove(new Vector3(0,200,0), 0.2f));
		
		Action hideCallback = animationCallback;
		if(hideCallback != null)
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});
		
		sequence.AppendCallback(delegate
		{
			groupConfirmation.SetActive(false);
		});
		
		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});
		
		sequence.PlayForward();
	}
}
