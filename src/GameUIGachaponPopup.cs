/*
 * Drives a gachapon hangar popup with DOTween sequences. Show slides the hangar and buttons in,
 * Hide slides them out, and Open moves the plane across while the buttons leave. Each entry point
 * flips IsShowing first, so Show runs only while hidden, and Hide or Open only while showing;
 * repeated calls in the same state return at once. The caller's callback is kept in
 * animationCallback and fired near the end of the matching sequence, before
 * GameUIManager.StopAnimate. Button handlers do nothing while GameUIManager.IsAnimating is true.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIGachaponPopup : MonoBehaviour {

	#region Field
	public bool IsShowing { get; private set; }
	#endregion

	System.Action animationCallback;

	#region Reference
	[SerializeField]
	UILabel paidPrize;

	[Header("UI")]
	[SerializeField]
	GameObject groupUICenter;
	[SerializeField]
	GameObject groupUITopRight;

	[SerializeField]
	Transform tHangar;
	[SerializeField]
	Transform tHangarPlane;
	[SerializeField]
	Transform tButtonPaid;
	[SerializeField]
	Transform tButtonClose;
	#endregion

	#region Method
	void Awake () {
		// Code that reads GameUI<GameUIGachaponPopup>.Instance reaches this object; a later Awake
		// on another popup would replace it.
		GameUI<GameUIGachaponPopup>.Instance = this;
	}

	public void Show(System.Action callback = null) {
		if (IsShowing) {
			return;
		}
		IsShowing = true;
		animationCallback = callback;
		// The prize label is refreshed from GachaponGiftManager on every Show, so a changed prize
		// appears the next time the popup opens.
		paidPrize.text = Singleton<GachaponGiftManager>.Instance.GetGachaponPrize().ToString();
		TweenShow();
	}

	public void Hide(System.Action callback = null) {
		if (!IsShowing) {
			return;
		}
		IsShowing = false;
		animationCallback = callback;
		TweenHide();
	}

	/// <summary>
	/// Open uses Hide's guard and clears IsShowing, so Show must run again before another Hide or
	/// Open does anything.
	/// </summary>
	public void Open(System.Action callback = null) {
		if (!IsShowing) {
			return;
		}
		IsShowing = false;
		animationCallback = callback;
		TweenOpen();
	}

	public void OnButtonBeginGachaponPressed() {
		if (GameUIManager.IsAnimating) {
			return;
		}
		Singleton<GameControl>.Instance.OpenGachaponPlane();
	}

	public void OnButtonClosePressed() {
		if (GameUIManager.IsAnimating) {
			return;
		}
		SoundManager.PlaySFX("Accept");
		Singleton<GameControl>.Instance.CloseGachaponHangar();
	}

	public void PlaySoundOpening() {
		SoundManager.PlaySFX("RWOpen");
	}

	/// <summary>
	/// Start positions are forced before animating, so the slide-in looks the same whatever state
	/// earlier sequences left the transforms in.
	/// </summary>
	void TweenShow() {
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Set default value
		// Transform
		tHangar.localPosition = new Vector3(0f, 240f, 0f);
		tHangarPlane.localPosition = new Vector3(-24f, -32f, 0f);
		tButtonPaid.localPosition = new Vector3(480f, -96f, 0f);
		tButtonClose.localPosition = new Vector3(20f, -42f, 0f);
		// Animations.
		myTween.AppendCallback(delegate() {
			// Both group callbacks are appended while the sequence is still empty, so they run at
			// time 0, before anything moves.
			groupUICenter.SetActive(true);
			}
		);
		myTween.AppendCallback(delegate() {
			groupUITopRight.SetActive(true);
			}
		);

		// Insert uses absolute times. The hangar drops from y 240 to 32 over 0 to 0.2 s, then
		// settles to 0 over 0.2 to 0.4 s, while both buttons slide in during the first 0.2 s, so
		// the sequence lasts 0.4 s.
		myTween.Insert(0f, tHangar.DOLocalMove(new Vector3(0f, 32f, 0f), 0.2f));
		myTween.Insert(0.2f, tHangar.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f));
		myTween.Insert(0f, tButtonPaid.DOLocalMove(new Vector3(0f, -96f, 0f), 0.2f));
		myTween.Insert(0f, tButtonClose.DOLocalMove(new Vector3(-20f, -42f, 0f), 0.2f));
		// Callback.
		System.Action showCallback = animationCallback;
		if (showCallback != null) {
			myTween.AppendCallback(delegate() { 
				showCallback(); 
			});
		}
		// StopAnimate is appended last, so it runs after the caller's callback.
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}

	void TweenHide() {
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Set default value
		// Transform
		tHangar.localPosition = new Vector3(0f, 0f, 0f);
		tHangarPlane.localPosition = new Vector3(-24f, -32f, 0f);
		tButtonPaid.localPosition = new Vector3(0f, -96f, 0f);
		tButtonClose.localPosition = new Vector3(-20f, -42f, 0f);
		// Animations.
		myTween.Insert(0f, tHangar.DOLocalMove(new Vector3(0f, 32f, 0f), 0.2f));
		myTween.Insert(0.2f, tHangar.DOLocalMove(new Vector3(0f, -240f, 0f), 0.2f));
		myTween.Insert(0f, tButtonPaid.DOLocalMove(new Vector3(-480f, -96f, 0f), 0.2f));
		myTween.Insert(0f, tButtonClose.DOLocalMove(new Vector3(20f, -42f, 0f), 0.2f));
		// Callback.
		System.Action hideCallback = animationCallback;
		if (hideCallback != null) {
			myTween.AppendCallback(delegate() { 
				hideCallback(); 
			});
		}	
		// The groups are deactivated only after the caller's callback has run at 0.4 s.
		myTween.AppendCallback(delegate() {
			groupUICenter.SetActive(false);
			}
		);
		myTween.AppendCallback(delegate() {
			groupUITopRight.SetActive(false);
			}
		);
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}

	void TweenOpen() {
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Set default value
		// Transform
		tHangar.localPosition = new Vector3(0f, 0f, 0f);
		tHangarPlane.localPosition = new Vector3(-24f, -32f, 0f);
		tButtonPaid.localPosition = new Vector3(0f, -96f, 0f);
		tButtonClose.localPosition = new Vector3(-20f, -42f, 0f);
		// Animations.
		myTween.AppendCallback(PlaySoundOpening);
		myTween.Insert(0f, tHangarPlane.DOLocalMove(new Vector3(64f, -32f, 0f), 2.2f).SetEase(Ease.InOutCubic));
		myTween.Insert(0f, tButtonPaid.DOLocalMove(new Vector3(-480f, -96f, 0f), 0.2f));
		myTween.Insert(0f, tButtonClose.DOLocalMove(new Vector3(20f, -42f, 0f), 0.2f));
		// Callback.
		System.Action openCallback = animationCallback;
		if (openCallback != null) {
			myTween.AppendCallback(delegate() { 
				openCallback(); 
			});
		}	
		myTween.AppendCallback(delegate() {
			groupUICenter.SetActive(false);
			}
		);
		myTween.AppendCallback(delegate() {
			groupUITopRight.SetActive(false);
			}
		);
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}
	#endregion

}
