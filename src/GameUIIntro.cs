/*
 * Plays a one-shot logo intro. Appear sets IsShowing, stores the callback and builds one timeline:
 * the logo is activated transparent at 92% scale at 0 s, scales to full from 1 to 6 s, fades in
 * from 1 to 2 s and out from 5 to 6 s, and is hidden at 7 s. The callback runs at 8 s. IsShowing
 * is never cleared, so later Appear calls do nothing.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class GameUIIntro : MonoBehaviour
{
	public bool IsShowing { get; private set; }


	private void Awake()
	{
		GameUI<GameUIIntro>.Instance = this;
	}

	public void Appear(Action callback = null)
	{
		if (IsShowing)
			return;

		IsShowing = true;
		animationCallback = callback;
		TweenShow();
	}

	private void AnimationCallback()
	{
		// This null check lets Appear be called without a callback.
		if (animationCallback != null)
			animationCallback();
	}

	private Action animationCallback;

	[SerializeField, Header("UI")]
	private GameObject groupLogo;
	[SerializeField]
	private Transform tLogo;
	[SerializeField]
	private UISprite spriteLogo;
	
	private void TweenShow()
	{
		Sequence seq = DOTween.Sequence();
		
		seq.InsertCallback(0f, delegate() {
			groupLogo.SetActive(true);
			spriteLogo.color = new Color32(255, 255, 255, 0);
			tLogo.localScale = Vector3.one * 0.92f;
		});
		seq.Insert(1f, tLogo.DOScale(Vector3.one, 5f).SetEase(Ease.Linear));
		seq.Insert(1f, DOTween.To(() => spriteLogo.color, x => spriteLogo.color = x, new Color32(255, 255, 255, 255), 1f).SetEase(Ease.Linear));
		seq.Insert(5f, DOTween.To(() => spriteLogo.color, x => spriteLogo.color = x, new Color32(255, 255, 255, 0), 1f).SetEase(Ease.Linear));
		seq.InsertCallback(7f, delegate() {
			groupLogo.SetActive(false);
		});
		seq.InsertCallback(8f, AnimationCallback);
		
		seq.PlayForward();
	}
}
