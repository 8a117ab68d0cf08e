/*
 * Shows a loading bar whose percentage comes from UpdateProgressBar, while Update advances it on
 * its own up to halfway whenever the fake mode flag is set and the bar is showing.
 */
using UnityEngine;
using DG.Tweening;

public class GameUILoadingBar : MonoBehaviour 
{
	[SerializeField]
	private UIProgressBar progressBar;
	[SerializeField]
	private UILabel labelPercent;
	[SerializeField]
	private LocalizationNode LCK_Loading;

	[SerializeField] [Header("UI")]
	private GameObject groupUICenter;
	[SerializeField]
	private GameObject groupUITopLeft;
	[SerializeField]
	private GameObject groupUIBottom;
    

    private float cachePercent;
	/// <summary>
	/// Cleared once the automatic fill reaches one half, and nothing shown sets it back.
	/// </summary>
	private bool isActiveFakeLoadingBar = true;
	public bool IsShowing { get; private set; }

    private void Awake()
    {
        GameUI<GameUILoadingBar>.Instance = this;
    }

    void Update()
	{
		if (isActiveFakeLoadingBar && IsShowing)
			FakeLoadingBar();
	}

	public void Show()
	{
		if (IsShowing) return;

		IsShowing = true;

		groupUICenter.SetActive(true);
		groupUITopLeft.SetActive(true);
		groupUIBottom.SetActive(true);
	}

	public void Hide()
	{
		if (!IsShowing) return;

		IsShowing = false;

		groupUICenter.SetActive(false);
		groupUITopLeft.SetActive(false);
		groupUIBottom.SetActive(false);
	}

	public void UpdateProgressBar(float percent)
	{
        // Input is clamped to 0–1 first, so 1.37 shows as 100 % and -0.2 as 0 %.
        cachePercent = Mathf.Clamp01(percent);
		progressBar.value = cachePercent;

		labelPercent.text = string.Format("{0} %", Mathf.RoundToInt(cachePercent * 100));
	}

	public void FakeLoadingBar()
	{
		// At 0.3 per second, filling from zero to 0.5 takes about 1.67 s whatever the frame rate.
		float offset = 0.3f * Time.deltaTime;

		if (progressBar.value < 0.5f)
		{
			progressBar.value += offset;

			// The last step is capped at exactly 0.5; the flag is cleared only on the next frame
			// that finds the value at or above it.
			if (progressBar.value > 0.5f)
				progressBar.value = 0.5f;
		}
		else
		{
			isActiveFakeLoadingBar = false;
		}

		labelPercent.text = string.Format("{0} %", Mathf.RoundToInt(progressBar.value * 100));
	}

	public void UpdateLocalization()
	{
		LCK_Loading.Set("LOADING");
	}
}
