/*
 * Flies one coin from one point to another, then shrinks it and hides it.
 */
using DG.Tweening;
using UnityEngine;

public class CoinSprite : JalnovexBehavior
{
    /// <summary>
    /// The duration is the flight's, not a wait before the flight starts.
    /// </summary>
    public void Initialze(Vector3 from, Vector3 to, float duration)
	{
		Tween(from, to, duration);
	}

	private void Tween(Vector3 from, Vector3 to, float duration)
	{
		Sequence sequence = DOTween.Sequence();
		gameObject.SetActive(true);
		transform.localPosition = from;
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-180f, 180f)));
		transform.localScale = Vector3.one;
		
		// The shrink takes a tenth of the flight time: with duration 1.5 the coin moves for 1.5s
		// and vanishes over another 0.15s.
		sequence.Append(transform.DOLocalMove(to, duration).SetEase(Ease.OutQuint));
		sequence.Append(transform.DOScale(Vector3.zero, duration/10).SetEase(Ease.InBack));
		sequence.AppendCallback(delegate {
			gameObject.SetActive(false);
		});
		sequence.PlayForward();

	}
}
