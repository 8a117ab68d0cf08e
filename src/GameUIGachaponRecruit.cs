/*
 * Shows a recruit hangar in a premium or a standard variant, animates it with DOTween, then has
 * GameControl open the plane. Show records the variant, activates the matching hangar object and
 * caches its transform and its child named "Plane" in tHangar and tHangarPlane, which Hide and
 * Open reuse. Hide and Open return unless IsShowing is true, and only Show sets it, so those
 * transforms are always assigned by a Show before they are used. Callbacks are copied into
 * closures and fired at the end of each sequence, before StopAnimate.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIGachaponRecruit : JalnovexBehavior {

	#region Field
	public bool IsShowing { get; private set; }
	#endregion

	System.Action animationCallback;
	bool isPremium;

	#region Reference
	[SerializeField]
	[Header("UI")]
	GameObject groupUICenter;
	[SerializeField]
	GameObject premiumHangar;
	[SerializeField]
	GameObject standardHangar;

	Transform tHangar;
	Transform tHangarPlane;
	#endregion

	#region Method
	void Awake () {
		GameUI<GameUIGachaponRecruit>.Instance = this;
	}

	public void Show(bool isPremium, System.Action callback = null) {
		if (IsShowing) {
			return;
		}
		IsShowing = true;
		animationCallback = callback;
		// This writes isPremium on the registered instance, which Awake set to this object.
		GameUI<GameUIGachaponRecruit>.Instance.isPremium = isPremium;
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

	public void Open(System.Action callback = null) {
		if (!IsShowing) {
			return;
		}
		IsShowing = false;
		animationCallback = callback;
		TweenOpen();
	}

	public void PlaySoundOpening() {
		SoundManager.PlaySFX("RWOpen");
	}

	void TweenShow() {
		// Set hangar enable and give reference.
		if (isPremium) {
			standardHangar.SetActive(false);
			premiumHangar.SetActive(true);
			tHangar = premiumHangar.transform;
			// FindChild returns null when no child is named "Plane", and the localPosition write
			// below would then throw.
			tHangarPlane = premiumHangar.transform.FindChild("Plane");
		} else {
			standardHangar.SetActive(true);
			premiumHangar.SetActive(false);
			tHangar = standardHangar.transform;
			tHangarPlane = standardHangar.transform.FindChild("Plane");
		}
		// Init tween.
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Set default value
		// Transform
		tHangar.localPosition = new Vector3(0f, 240f, 0f);
		tHangarPlane.localPosition = new Vector3(-24f, -32f, 0f);
		// Animations.
		myTween.AppendCallback(delegate() {
			groupUICenter.SetActive(true);
			}
		);

		// The hangar drops from y 240 to 32 in 0.2 s, then to 0 by 0.4 s, so the callbacks
		// appended after this run at 0.4 s.
		myTween.Insert(0f, tHangar.DOLocalMove(new Vector3(0f, 32f, 0f), 0.2f));
		myTween.Insert(0.2f, tHangar.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f));
		// Callback.
		System.Action showCallback = animationCallback;
		if (showCallback != null) {
			myTween.AppendCallback(delegate() { 
				showCallback(); 
			});
		}
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		// OnComplete runs after every appended callback, StopAnimate included, so OpenPlane gets
		// the chosen variant only once the entry animation has finished.
		myTween.OnComplete(delegate() {
			Singleton<GameControl>.Instance.OpenPlane(isPremium);
			}
		);
		myTween.PlayForward();
	}

	void TweenHide() {
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Set default value
		// Transform
		tHangar.localPosition = new Vector3(0f, 0f, 0f);
		tHangarPlane.localPosition = new Vector3(-24f, -32f, 0f);
		// Animations.
		myTween.Insert(0f, tHangar.DOLocalMove(new Vector3(0f, 32f, 0f), 0.2f));
		myTween.Insert(0.2f, tHangar.DOLocalMove(new Vector3(0f, -240f, 0f), 0.2f));
		// Callback.
		System.Action hideCallback = animationCallback;
		if (hideCallback != null) {
			myTween.AppendCallback(delegate() { 
				hideCallback(); 
			});
		}	
		myTween.AppendCallback(delegate() {
			groupUICenter.SetActive(false);
			}
		);
		myTween.AppendCallback(delegate() { 
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}

	void TweenOpen() {
		PlaySoundOpening();
		GameUIManager.StartAnimate();
		Sequence myTween = DOTween.Sequence();
		// Set default value
		// Transform
		tHangar.localPosition = new Vector3(0f, 0f, 0f);
		tHangarPlane.localPosition = new Vector3(-24f, -32f, 0f);
		// Animations.
		myTween.AppendCallback(PlaySoundOpening);
		// Only the plane moves, from x -24 to 64 over 2.2 s, so the caller's callback and the
		// deactivation of groupUICenter happen at 2.2 s.
		myTween.Insert(0f, tHangarPlane.DOLocalMove(new Vector3(64f, -32f, 0f), 2.2f).SetEase(Ease.InOutCubic));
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
			GameUIManager.StopAnimate();
		});
		myTween.PlayForward();
	}
	#endregion

}
