/*
 * Shows or hides a single 2D how-to-play group instantly, with IsShowing making repeated Show or
 * Hide calls return at once.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIHowToPlay2D : MonoBehaviour {

	#region Field
	public bool IsShowing { get; private set; }
	#endregion

	System.Action animationCallback;

	#region Reference
	[SerializeField]
	[Header("UI")]
	GameObject groupUI;
	#endregion

	#region Method
	void Awake () {
		GameUI<GameUIHowToPlay2D>.Instance = this;
	}

	public void Show(System.Action callback = null) {
		if (IsShowing) {
			return;
		}
		IsShowing = true;
		animationCallback = callback;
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

	void TweenShow() {
		// Set default value
		// Activate
		groupUI.SetActive(true);
		// Callback.
		if (animationCallback != null) {
			// With no animation, the callback runs before Show or Hide returns.
			animationCallback();
		}
	}

	void TweenHide() {
		// Set default value
		// Deactivate
		groupUI.SetActive(false);
		// Callback.
		if (animationCallback != null) {
			animationCallback();
		}
	}
	#endregion

}
