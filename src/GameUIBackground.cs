/*
 * Fades a background sprite's alpha from its current value to a target over a given time, running
 * an optional callback when the fade ends, with the tween wrapped in GameUIManager.StartAnimate
 * and StopAnimate.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIBackground : JalnovexBehavior
{
	[SerializeField]
	UISprite sprite;

	#region Essentials

	void Awake ()
	{
		GameUI<GameUIBackground>.Instance = this;
	}

	#endregion

	#region Public Methods

	public void Show (float time, float alpha, System.Action callback = null)
	{
		float currentAlpha = sprite.alpha;

		GameUIManager.StartAnimate ();

		Sequence sequence = DOTween.Sequence ();
		sequence.Append(DOTween.To(x => sprite.alpha = x, currentAlpha, alpha, time));
		if (callback != null)
			sequence.AppendCallback (delegate {
				callback ();
			});
		sequence.AppendCallback (delegate {
			GameUIManager.StopAnimate ();
		});
		sequence.PlayForward ();
	}

	#endregion
}
