/*
 * Runs a how-to-play panel whose content is browsed in an NGUI scroll view, while a separate
 * camera follows the scroll bar. Show and Hide switch three UI groups at once, with no tween. They
 * also switch this component's enabled flag, so Update, which moves the camera and shows or hides
 * the edge arrows, runs only while the panel is up. The arrow buttons push the scroll view by
 * adding momentum. The close button hands back to GameControl by one of two paths, depending on
 * whether the tutorial is finished.
 */
using UnityEngine;
using DG.Tweening;

public class GameUIHowToPlay : MonoBehaviour {

	#region Constant
	private const string LOCALIZE_HEADER = "TUTORIAL_HOW_TO_PLAY";
	private const string LOCALIZE_DESCRIPTION_FLYING = "TUTORIAL_FLYINGUP";
	private const string LOCALIZE_DESCRIPTION_LOOPING = "TUTORIAL_LOOP";
	#endregion

	#region Field
	public bool IsShowing { get; private set; }
	#endregion

	System.Action animationCallback;

	Vector3 cameraPos;

	#region Reference
	[SerializeField]
	UISpriteCustomAnimation spriteHandFly;
	[SerializeField]
	UISpriteCustomAnimation spriteHandLoop;
	[SerializeField]
	Transform scrollCamera;
	[SerializeField]
	GameObject arrowLeft;
	[SerializeField]
	GameObject arrowRight;
	[SerializeField]
	UIScrollView scrollView;
	[SerializeField]
	UIScrollBar scrollBar;

	[SerializeField]
	LocalizationNode LCK_Header;
	[SerializeField]
	LocalizationNode LCK_Description_Flying;
	[SerializeField]
	LocalizationNode LCK_Description_Looping;

	[Header("UI")]
	[SerializeField]
	GameObject groupUICenter;
	[SerializeField]
	GameObject groupUITopRight;
	[SerializeField]
	GameObject groupUICamera;
	#endregion

	#region Sidenote
	/// <summary>
	/// Horizontal momentum added on each arrow press: the left arrow adds it and the right arrow
	/// subtracts it.
	/// </summary>
	public float momentum = 0.3f;

	/// <summary>
	/// Camera x range that Update maps scroll bar values 0 to 1 onto.
	/// </summary>
	[SerializeField]
	float scrollCameraPosMin = -1f;
	[SerializeField]
	float scrollCameraPosMax = 1f;
	#endregion

	#region Method
	void Awake () {
		GameUI<GameUIHowToPlay>.Instance = this;
	}

	public void Show(System.Action callback = null) {
		if (IsShowing) {
			return;
		}
		IsShowing = true;
		animationCallback = callback;
		// Enabling the component starts Update, and Hide disables it again. The callback runs
		// synchronously inside TweenShow, before the scroll view is reset.
		enabled = true;
		TweenShow();
		scrollView.ResetPosition();
		scrollView.UpdatePosition();
	}

	public void Hide(System.Action callback = null) {
		if (!IsShowing) {
			return;
		}
		IsShowing = false;
		animationCallback = callback;
		enabled = false;
		TweenHide();
	}

	public void ResetHandFly() {
		spriteHandFly.Reset();
	}

	public void ResetHandLoop() {
		spriteHandLoop.Reset();
	}

	void Update() {
		// Each arrow hides within the last tenth at its end of the bar: at 0.05 only the right
		// arrow shows, and at 0.95 only the left one.
		if (scrollBar.value < 0.1f) {
			arrowLeft.SetActive(false);
		} else {
			arrowLeft.SetActive(true);
		}

		if (scrollBar.value > 0.9f) {
			arrowRight.SetActive(false);
		} else {
			arrowRight.SetActive(true);
		}
		// Seek camera position.
		cameraPos = scrollCamera.localPosition;
		// Lerp maps the bar value onto the camera range. With the defaults -1 and 1, a value of
		// 0.5 gives x 0 and 0.75 gives 0.5, while y and z are kept.
		cameraPos.x = Mathf.Lerp(scrollCameraPosMin, scrollCameraPosMax, scrollBar.value);
		scrollCamera.localPosition = cameraPos;
	}

	public void UpdateLocalization() {
		// Translate language. for current item.
		LCK_Header.Set(LOCALIZE_HEADER);
		LCK_Description_Flying.Set(LOCALIZE_DESCRIPTION_FLYING);
		LCK_Description_Looping.Set(LOCALIZE_DESCRIPTION_LOOPING);
	}
	
	public void OnButtonLeftPressed() {
		if (GameUIManager.IsAnimating) {
			return;
		}
		SoundManager.PlaySFX("Accept");
		// Any spring motion is stopped first. The push is added to the momentum already there, so
		// repeated presses add up.
		scrollView.DisableSpring();
		scrollView.currentMomentum += new Vector3(momentum, 0f, 0f);
	}

	public void OnButtonRightPressed() {
		if (GameUIManager.IsAnimating) {
			return;
		}
		SoundManager.PlaySFX("Accept");
		scrollView.DisableSpring();
		scrollView.currentMomentum += new Vector3(-momentum, 0f, 0f);
	}

	public void OnButtonClosePressed() {
		if (GameUIManager.IsAnimating) {
			return;
		}
		SoundManager.PlaySFX("Accept");
		// Until the tutorial is finished, closing goes through the tutorial step instead of the
		// normal hide.
		if (Singleton<GameData>.Instance.FinishedTutorial) {
			Singleton<GameControl>.Instance.HideHowToPlay();
		} else {
			Singleton<GameControl>.Instance.TutorialHowToPlayClose();
		}
	}

	void TweenShow() {
		// Set default value
		// Activate
		groupUICenter.SetActive(true);
		groupUITopRight.SetActive(true);
		groupUICamera.SetActive(true);
		// Callback.
		if (animationCallback != null) {
			// Nothing is animated here, so the callback fires immediately, inside Show or Hide.
			animationCallback();
		}
	}

	void TweenHide() {
		// Set default value
		// Deactivate
		groupUICenter.SetActive(false);
		groupUITopRight.SetActive(false);
		groupUICamera.SetActive(false);
		// Callback.
		if (animationCallback != null) {
			animationCallback();
		}
	}
	#endregion

}
