/*
 * Animates a gift box popup in two stages with DOTween. ShowGiftBox drops the box in and raises
 * the open button; OpenGiftBox shakes the box, then separates its lid and body before hiding the
 * popup. ShowGiftBox sets IsShowing and OpenGiftBox clears it, so the two must alternate, and
 * repeated calls return at once. The open button calls GameControl.OpenGiftBox only while
 * GameUIManager.IsAnimating is false. objOpenBox stays inactive while the box moves.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIGiftBoxPopup : JalnovexBehavior {

	#region Field
	public bool IsShowing { get; private set; }
	#endregion

	System.Action animationCallback;

	#region Reference
	[SerializeField]
	LocalizationNode LCK_OpenGift;

	[Header("UI")]
	[SerializeField]
	GameObject groupUI;
	[SerializeField]
	GameObject objOpenBox;
	[SerializeField]
	Transform tGroupBox;
	[SerializeField]
	Transform tButtonOpenBox;
	[SerializeField]
	Transform tBoxBody;
	[SerializeField]
	Transform tBoxTop;
	#endregion

	#region Method
	void Awake () {
		GameUI<GameUIGiftBoxPopup>.Instance = this;
	}

	public void ShowGiftBox(System.Action callback = null) {
		if (IsShowing) {
			return;
		}
		IsShowing = true;
		animationCallback = callback;
		TweenShow();
	}

	public void OpenGiftBox(System.Action callback = null) {
		if (!IsShowing) {
			return;
		}
		IsShowing = false;
		animationCallback = callback;
		TweenOpen();
	}

	public void UpdateLocalization() {
		// Applies the open-gift localization key to its label.
		LCK_OpenGift.Set("GACHAPON_OPENGIFT");
	}

	public void OnButtonGiftBoxOpenPressed() {
		if (GameUIManager.IsAnimating) {
			return;
		}
		Singleton<GameControl>.Instance.OpenGiftBox();
	}

	public void PlaySoundOpening() {
		SoundManager.PlaySFX("BoxOpen2");
	}

	public void PlaySoundBoxOpenned() {
		SoundManager.PlaySFX("BoxOpen1");
	}

	void TweenShow() {
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Default.
		tGroupBox.localPosition = new Vector3(0f, 240f, 0f);
		tButtonOpenBox.localPosition = new Vector3(0f, -192f, 0f);
		tBoxBody.localPosition = new Vector3(0f, 0f, 0f);
		tBoxTop.localPosition = new Vector3(0f, 0f, 0f);
		// Animation.
		myTween.AppendCallback(delegate() {
			groupUI.SetActive(true);
			} 
		);
		myTween.AppendCallback(delegate() {
			// Both of these callbacks run at time 0, so groupUI appears with objOpenBox hidden
			// until the entry motion ends.
			objOpenBox.SetActive(false);
			} 
		);
		// Append chains the steps. The box falls to 0 by 0.2 s while the joined button rises to y
		// -72 by 0.1 s; the box then bounces to y 16 at 0.3 s and back to 0 at 0.4 s, when
		// objOpenBox is shown.
		myTween.Append(tGroupBox.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f));
		myTween.Join(tButtonOpenBox.DOLocalMove(new Vector3(0f, -72f, 0f), 0.1f));
		myTween.Append(tGroupBox.DOLocalMove(new Vector3(0f, 16f, 0f), 0.1f));
		myTween.Append(tGroupBox.DOLocalMove(new Vector3(0f, 0f, 0f), 0.1f));
		myTween.AppendCallback(delegate() {
			objOpenBox.SetActive(true);
			} 
		);
		System.Action showCallback = animationCallback;
		if (showCallback != null) {
			myTween.AppendCallback(delegate() { 
				showCallback(); 
			});
		}
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}

	void TweenOpen() {
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Default.
		tGroupBox.localPosition = new Vector3(0f, 0f, 0f);
		tButtonOpenBox.localPosition = new Vector3(0f, -72f, 0f);
		tBoxBody.localPosition = new Vector3(0f, 0f, 0f);
		tBoxTop.localPosition = new Vector3(0f, 0f, 0f);
		// Animation.
		myTween.AppendCallback(delegate() {
			objOpenBox.SetActive(false);
			}
		);
		myTween.AppendCallback(PlaySoundOpening);
		// The button drops away in the first 0.1 s. The inserted shake (1.5 s, strength 32,
		// vibrato 32, randomness 90) stretches the sequence to 1.5 s, so the next callback plays
		// the opened sound at 1.5 s.
		myTween.Append(tButtonOpenBox.DOLocalMove(new Vector3(0f, -192f, 0f), 0.1f));
		myTween.Insert(0f, tGroupBox.DOShakePosition(1.5f, 32f, 32, 90f));
		myTween.AppendCallback(PlaySoundBoxOpenned);
		// From 1.5 s to 2.3 s the body sinks to y -16 and the lid lifts to y 32, so the caller's
		// callback and the deactivation of groupUI run at 2.3 s.
		myTween.Insert(1.5f, tBoxBody.DOLocalMove(new Vector3(0f, -16f, 0f), 0.8f).SetEase(Ease.OutCirc));
		myTween.Insert(1.5f, tBoxTop.DOLocalMove(new Vector3(0f, 32f, 0f), 0.8f).SetEase(Ease.OutCirc));
		System.Action openCallback = animationCallback;
		if (openCallback != null) {
			myTween.AppendCallback(delegate() { 
				openCallback(); 
			});
		}
		myTween.AppendCallback(delegate() {
			groupUI.SetActive(false);
			} 
		);
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}
	#endregion
}
