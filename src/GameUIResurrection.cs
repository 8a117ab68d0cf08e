/*
 * Drives the continue-after-crash panel. A countdown starts once the slide-in finishes; if it
 * reaches zero, GameControl.ExitFromResurrection ends the run. The player can instead pay gems,
 * watch a rewarded video, or close the panel. Each choice first stops the countdown and resets it
 * to DataList.ReviveTimer. Paying spends gems and calls GameControl.ResurrectGame when the balance
 * covers resurrectionCost, and opens the shop otherwise. The video button is offered only before
 * the first resurrection and only while ads can be shown.
 */
using System;
using DG.Tweening;
using Shared;
using UnityEngine;

public class GameUIResurrection : JalnovexBehavior
{
	[SerializeField]
	[Header("UI")]
	GameObject groupUICenter;
	[SerializeField]
	Transform tGroupResurrection;
	[SerializeField]
	Transform tButtonWatchVideo;
	[SerializeField]
	Transform tButtonResurrect;

	public bool IsShowing { get; private set; }

	/// <summary>
	/// Reads and writes the shared DataList.ReviveTimer, the countdown's starting value; the
	/// private timer field holds the seconds that remain.
	/// </summary>
	public float Timer { get { return DataList.ReviveTimer; } set { DataList.ReviveTimer = value; } }

	Action animationCallback;
	[SerializeField]
	UILabel resurrectionCostText;
	[SerializeField]
	UILabel timerLabel;
	[SerializeField]
	LocalizationNode LCK_Continue;
	[SerializeField]
	LocalizationNode LCK_Watch;
	[SerializeField]
	LocalizationNode LCK_GemsLeft;
	[HideInInspector]
	public int resurrectionCost;
	[HideInInspector]
	public Coroutine ResurrectionWindowCoroutine;

	float timer;
	bool timerRunning;
	
	void Awake()
	{
		GameUI<GameUIResurrection>.Instance = this;
	}
	
	void Start()
	{
		ResetTimer();
	}

	void Update()
	{
		if (IsShowing)
		{
			// Shows whole seconds left while the panel is visible, for example 4.6 shows as 5.
			timerLabel.text = Mathf.RoundToInt(timer).ToString();
		}

		if (timerRunning)
		{
			Countdown();
		}
	}

	void StartTimer()
	{
		ResetTimer();
		timerRunning = true;
	}

	void Countdown()
	{
		timer -= Time.deltaTime;

		// On expiry the countdown resets and stops before calling ExitFromResurrection, so it
		// cannot fire twice.
		if (timer <= 0.0f)
		{
			ResetTimer();
			timerRunning = false;
			Singleton<GameControl>.Instance.ExitFromResurrection();
		}
	}

	void ResetTimer()
	{
		timer = Timer;
	}

	/// <summary>
	/// Shows this panel.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Show(Action callback = null)
	{
		if (IsShowing)
		{
			return;
		}
		IsShowing = true;
		animationCallback = callback;
		
		resurrectionCostText.text = resurrectionCost.ToString();
		LCK_GemsLeft.text = LCK_GemsLeft.ProcessLocalizedString(LCK_GemsLeft.cacheText, Singleton<PlayerDataManager>.Instance.playerData.Gems.ToString());
		
		TweenShow();
		
	}

	/// <summary>
	/// Hides this panel.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Hide(Action callback = null)
	{
		if (!IsShowing)
		{
			return;
		}
		IsShowing = false;
		animationCallback = callback;
		TweenHide();
	}
	
	/// <summary>
	/// Updates UI to the currently chosen language and tier of localisation.
	/// </summary>
	public void UpdateLocalization()
	{
		LCK_Continue.Set("RESURRECTION_HEADER");
		LCK_Watch.Set("SYSTEM_WATCH");
		LCK_GemsLeft.Set("GEMS_LEFT");
	}

	/// <summary>
	/// Called when Resurrect button is pressed.
	/// </summary>
	public void OnButtonResurrectPressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		SoundManager.PlaySFX("Accept");
		// Stops and refills the countdown before acting, so no expiry can call
		// ExitFromResurrection while the purchase or shop opening is under way.
		Timer = DataList.ReviveTimer;
		timerRunning = false;
		ResetTimer();
		Singleton<GameControl>.Instance.StopCoroutine(ResurrectionWindowCoroutine);
		
		if (CanBuyResurrection())
		{
			Singleton<GameData>.Instance.RemoveGem(resurrectionCost);
			GameUI<GameUICurrency>.Instance.Refresh();
			Singleton<PlayerDataManager>.Instance.Save();
			Singleton<GameData>.Instance.SaveToOnline();
			
			Singleton<GameControl>.Instance.ResurrectGame();
		}
		else
		{
			Singleton<GameControl>.Instance.OpenShopFromResurrection();
			// How many gems are missing, reported to analytics: with a cost of 10 and 4 gems the
			// shortage is 6.
			int gemShortage = resurrectionCost - (int)Singleton<PlayerDataManager>.Instance.playerData.Gems;
			int purchaseSuccess = 0;
			
			Singleton<GameAnalyticsManager>.Instance.ShopDisplay(gemShortage, purchaseSuccess);
		}
		
		Singleton<GameAnalyticsManager>.Instance.TapRessurect(resurrectionCost.ToString());
	}

	public void OnButtonWatchVideoAdForRevive()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		SoundManager.PlaySFX("Accept");
		timerRunning = false;
		Timer = DataList.ReviveTimer;
		Singleton<GameControl>.Instance.StopCoroutine(ResurrectionWindowCoroutine);
		ResetTimer();

		// If no video can be shown, the countdown stays stopped and only the analytics tap is
		// sent.
		if (IsVideoAdAvailable())
		{
			Singleton<GameControl>.Instance.UnityAdsShowVideoAfterRevive();

		}

		string AdButton = "ad";
		Singleton<GameAnalyticsManager>.Instance.TapRessurect(AdButton);
	}

	/// <summary>
	/// Called when the close button is pressed.
	/// </summary>
	public void OnButtonClosePressed()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		SoundManager.PlaySFX("Accept");
		timerRunning = false;
		ResetTimer();
		Singleton<GameControl>.Instance.ExitFromResurrection();
	}
	
	bool CanBuyResurrection()
	{
		// Gems are cast to int before the comparison; an exact balance counts as enough.
		return (int)Singleton<PlayerDataManager>.Instance.playerData.Gems >= resurrectionCost;
	}

	bool IsVideoAdAvailable()
	{
		return Singleton<GachaponGiftManager>.Instance.CanWatchVideoAds();
	}

	bool IsAdButtonAvailable()
	{
		// True only while NumberOfResurrections is zero.
		return Singleton<GameManager>.Instance.NumberOfResurrections < 1;
	}
	
	void ShowAdButton()
	{
		// With the video button showing, the Resurrect button moves to x 44 to sit beside it.
		// Otherwise the video button is hidden and Resurrect is centred at x 0; its y is kept
		// either way.
		if (IsAdButtonAvailable() && IsVideoAdAvailable())
		{
			tButtonWatchVideo.gameObject.SetActive(true);
			tButtonResurrect.localPosition = new Vector3(44.0f, tButtonResurrect.localPosition.y, 0.0f);
		}
		else
		{
			tButtonWatchVideo.gameObject.SetActive(false);
			tButtonResurrect.localPosition = new Vector3(0.0f, tButtonResurrect.localPosition.y, 0.0f);
		}
	}

	void TweenShow()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		tGroupResurrection.localPosition = new Vector3(0.0f, 240.0f, 0.0f);
		
		sequence.AppendCallback(delegate
														{
			groupUICenter.SetActive(true);
		});
		
		sequence.AppendCallback(ShowAdButton);
		
		// The group drops from 240 to 0, rises to 16 and settles back to 0, a 0.4 s bounce.
		sequence.Append(tGroupResurrection.DOLocalMove(new Vector3(0.0f, 0.0f, 0.0f), 0.2f, true));
		sequence.Append(tGroupResurrection.DOLocalMove(new Vector3(0.0f, 16.0f, 0.0f), 0.1f, true));	
		// Append returns the same Sequence, so this OnComplete belongs to the whole sequence and
		// the countdown starts only after every step, including the callbacks appended below.
		sequence.Append(tGroupResurrection.DOLocalMove(new Vector3(0.0f, 0.0f, 0.0f), 0.1f, true))
			.OnComplete(StartTimer);
		
		Action showCallback = animationCallback;
		if (showCallback != null)
		{
			sequence.AppendCallback(delegate
			{
				showCallback();
			});
		}
		sequence.AppendCallback(delegate
										{
			GameUIManager.StopAnimate();
		});
		sequence.PlayForward();
	}

	void TweenHide()
	{
		GameUIManager.StartAnimate();
		Sequence sequence = DOTween.Sequence();
		// Slides the group from 0 back up to 240, where TweenShow starts it, over 0.3 s. The hide
		// callback runs before the group is deactivated.
		tGroupResurrection.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		sequence.Append(tGroupResurrection.DOLocalMove(new Vector3(0.0f, 240.0f, 0.0f), 0.3f, true));
		
		Action hideCallback = animationCallback;
		if (hideCallback != null)
		{
			sequence.AppendCallback(delegate
			{
				hideCallback();
			});
		}
		sequence.AppendCallback(delegate
		{
			groupUICenter.SetActive(false);
		});
		sequence.AppendCallback(delegate
										{
			GameUIManager.StopAnimate();
		});
		sequence.PlayForward();
	}
}
