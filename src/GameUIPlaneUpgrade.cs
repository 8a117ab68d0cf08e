/*
 * Presents an upgraded plane with its sprite, a header whose localization key the caller supplies,
 * a close button and a next button. Show looks up the plane's display data, sets the header and
 * runs TweenShow. TweenShow slides the top group and both buttons into place together. When that
 * sequence completes, Animate plays the particle system, the upgrade effect and a sound. Hide
 * slides the same parts back out and deactivates both groups.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class GameUIPlaneUpgrade : JalnovexBehavior
{
	public bool IsShowing{ get; private set; }
	
	void Awake()
	{
		GameUI<GameUIPlaneUpgrade>.Instance = this;
	}
	
	Action animationCallback;

	[SerializeField] LocalizationNode	LCK_Header;
	[SerializeField] LocalizationNode	LCK_ButtonNext;
	
	[SerializeField] UISprite planeSprite;
	
	public void Show(PlayerPlane plane, string localizedHeader, Action callback = null)
	{
		if(IsShowing)
			return;
			
		IsShowing = true;
		animationCallback = callback;
		
		Refresh(plane);
		
		LocalizeHeader(localizedHeader);
		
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
	
	public void Refresh(PlayerPlane plane)
	{
		// List.Find returns null when no NewPlaneProperty has this PlaneID, so the plane must be
		// listed in planeData.
		NewPlaneProperty planeProp = GameData.Instance.planeData.PlaneList.Find(x => x.PlaneID == plane.PlaneID);
		
		planeSprite.spriteName = planeProp.PlaneName;
	}
	
	public void LocalizeHeader(string key)
	{
		LCK_Header.Set(key);
	}
	
	public void UpdateLocalization()
	{
		LCK_ButtonNext.Set("SYSTEM_NEXT");
	}
	
	[SerializeField] ParticleSystem particle;
	[SerializeField] PlaneUpgradeEffect upgradeEffect;

	public void OnButtonClosePressed()
	{
		if(GameUIManager.IsAnimating)
			return;
			
		SoundManager.PlaySFX("Accept");
		
		GameControl.Instance.BackToDetailsFromPlaneUpgrade();
	}

	void Animate()
	{
		particle.Play();
		upgradeEffect.StartAnimation();
		SoundManager.PlaySFX("Achievement");
	}
			
	[Header("UI")]
	[SerializeField] GameObject groupCenter;
	[SerializeField] GameObject groupTopRight;
	
	[SerializeField] Transform tGroupTop, tButtonClose, tButtonNext;

	void TweenShow(Action callback = null)
	{
		GameUIManager.StartAnimate();
		
		Sequence sequence = DOTween.Sequence();
		
		tGroupTop.localPosition = new Vector3(0,200,0);
		tButtonClose.localPosition = new Vector3(25,-40,0);
		tButtonNext.localPosition = new Vector3(0,-150,0);

		// Both groups are activated at time 0 of the sequence, the same moment the three moves
		// inserted below begin.
		sequence.AppendCallback(delegate
		{
			groupCenter.SetActive(true);

		});

		sequence.AppendCallback(delegate
		{
			groupTopRight.SetActive(true);
		});
		
		// Inserting at 0 runs the three moves in parallel, so the sequence lasts 0.25 s, the
		// longest move, before the callbacks appended next.
		sequence.Insert(0, tGroupTop.DOLocalMove(new Vector3(0,0,0), 0.25f));
		sequence.Insert(0, tButtonClose.DOLocalMove(new Vector3(-25,-40,0), 0.2f));
		sequence.Insert(0, tButtonNext.DOLocalMove(new Vector3(0,-95,0), 0.2f));
		
		Action showCallback = animationCallback;
		if(showCallback != null)
			sequence.AppendCallback(delegate
			{
				showCallback();
			});

		// The hold comes after the show callback at 0.25 s, so StopAnimate runs at 0.75 s and
		// Animate follows when the sequence completes.
		sequence.AppendInterval(0.5f);
		
		if(callback != null)
			sequence.OnComplete(delegate
			{
				callback();
			});
		
		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});

		sequence.OnComplete(delegate
		{
			Animate();
		});
		
		sequence.PlayForward();
	}

	void TweenHide()
	{
		GameUIManager.StartAnimate();
		
		Sequence sequence = DOTween.Sequence();

		tGroupTop.localPosition = new Vector3(0,0,0);
		tButtonClose.localPosition = new Vector3(-25,-40,0);
		tButtonNext.localPosition = new Vector3(0,-95,0);
		
		// The three parts move back to their start positions in parallel; the hide callback runs
		// at 0.25 s, and then both groups are deactivated.
		sequence.Insert(0, tGroupTop.DOLocalMove(new Vector3(0,200,0), 0.25f));
		sequence.Insert(0, tButtonClose.DOLocalMove(new Vector3(25,-40,0), 0.2f));
		sequence.Insert(0, tButtonNext.DOLocalMove(new Vector3(0,-150,0), 0.2f));
		
		Action hideCallback = animationCallback;
		if(hideCallback != null)
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});
		
		
		sequence.AppendCallback(delegate
		{
			groupCenter.SetActive(false);
		});
		
		sequence.AppendCallback(delegate
		{
			groupTopRight.SetActive(false);
		});
		
		sequence.AppendCallback(delegate
		{
			GameUIManager.StopAnimate();
		});

		sequence.PlayForward();
	}
}
