/*
 * Runs the About panel: Show drops it in and starts auto-scrolling the credits, and Hide lifts it
 * out. Show and Hide toggle the component's enabled flag. Update, which scrolls the view upward
 * while isScrolling is set and the view is below stopPosition, therefore runs only while the panel
 * is shown. A tap on the view stops scrolling until the next Show.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GameUIAbout : MonoBehaviour
{
	private const string PARAM_ABOUT_HEADER = "ABOUT_HEADER";
    public bool isScrolling;
    public Transform credit;
    public UIScrollView scrollView;
	[SerializeField]
	private float speed = 60f;
	[SerializeField]
	private float stopPosition;

	private Action animationCallback;

	[SerializeField]
	private LocalizationNode LCK_Header;
	[SerializeField]
	private UILabel versionText;

	[SerializeField, Header("UI")]
	private GameObject groupUI;
	[SerializeField]
	private Transform tGroup;

	public bool IsShowing { get; private set; }

	private void Awake()
	{
		GameUI<GameUIAbout>.Instance = this;
		isScrolling = false;
	}

	public void Show(Action callback = null)
	{
		if (IsShowing)
			return;

		IsShowing = true;
		animationCallback = callback;
		enabled = true;
		TweenShow();
		isScrolling = true;
	}

	public void Hide(Action callback = null)
	{
		if (!IsShowing)
			return;

		IsShowing = false;
		animationCallback = callback;
		// The component is disabled at call time, so Update stops before the slide-out finishes.
		enabled = false;
		TweenHide();
		isScrolling = false;
	}

	private void Update()
    {
        if (isScrolling)
        {
            if (scrollView.transform.localPosition.y < stopPosition)
            {
                // Unscaled time keeps the view moving when timeScale is 0; at speed 60 and 60 fps,
                // the view climbs 1 unit a frame plus any current momentum.
                scrollView.MoveRelative(scrollView.currentMomentum + Vector3.up * (speed * Time.unscaledDeltaTime));
            }
        }
    }

    public void OnScrollviewTapped()
    {
        isScrolling = false;
    }

    public void UpdateLocalization()
	{
		LCK_Header.Set(PARAM_ABOUT_HEADER);
		VersionCheck.Version version = LoadingManager.Instance.versionCheck.clientVersion;
		// Gives, for example, 1.2.3 on the first line and the revision number alone on the second.
		string number = string.Format("{0}.{1}.{2}", version.major, version.minor, version.build);
		versionText.text = string.Format("{0}\n{1}",
			String.Format("Retro Wings Ver. {0}", number),
			String.Format("Game Version Number {0}", version.revision));
	}

	public void OnButtonClosePressed()
	{
		// Presses are ignored while GameUIManager reports an animation in progress.
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.AboutClose();
		GameAnalyticsManager.Instance.AboutScreenTapClose();
    }

    public void OnButtonEulaPressed()
    {
		if (GameUIManager.IsAnimating)
			return;

		SoundManager.PlaySFX("Accept");
        GameControl.Instance.ShowEula();
		GameAnalyticsManager.Instance.AboutScreenTapEula();

	}

	private void TweenShow()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tGroup.localPosition = new Vector3(-16, 240, 0);

		sequence.AppendCallback(delegate {
			groupUI.SetActive(true);
		});
		// Drops from y=240 to 0 in 0.2s, bounces to 16 and back, and takes 0.4s in all before the
		// callback.
		sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 0, 0), 0.2f, true));
		sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 16, 0), 0.1f, true));
		sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 0, 0), 0.1f, true));
		Action showCallback = animationCallback;
		if (showCallback != null)
			sequence.AppendCallback(delegate {
				showCallback();
			});
		sequence.AppendCallback(delegate {
			GameUIManager.StopAnimate();
		});

		// The scroll position resets at 0.1s, while the panel is still falling in, so the credits
		// start from the top.
		sequence.InsertCallback(0.1f, delegate {
			TweenResetScrollview();
		});

		sequence.PlayForward();
	}

	private void TweenHide()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tGroup.localPosition = new Vector3(-16, 0, 0);

		// Rises 32 units, then to 240; groupUI is hidden only after both legs and the callback.
		sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 32, 0), 0.2f, true));
		sequence.Append(tGroup.DOLocalMove(new Vector3(-16, 240, 0), 0.2f, true));
		Action hideCallback = animationCallback;
		if (hideCallback != null)
			sequence.AppendCallback(delegate {
				hideCallback();
			});
		sequence.AppendCallback(delegate {
			groupUI.SetActive(false);
		});
		sequence.AppendCallback(delegate {
			GameUIManager.StopAnimate();
		});

		sequence.PlayForward();
	}

	private void TweenResetScrollview()
	{
		scrollView.ResetPosition();
	}
}
