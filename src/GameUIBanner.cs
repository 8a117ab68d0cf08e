/*
 * Drives the result-screen banner, a set of BannerElement groups that are shown, hidden and
 * refreshed after a run according to flags in BannerManager's bannerData. ShowAndRefresh picks one
 * mode (gameplay, Facebook like, rate us or feedback) and starts a coroutine. The coroutine
 * reveals groups in waves 0.1 seconds apart between GameUIManager.StartAnimate and StopAnimate,
 * and the button handlers ignore taps while GameUIManager.IsAnimating is set. Each mode started
 * this way plays AnimateCoins, which flies a coin to the currency display, credits and saves the
 * run's coins, then runs a callback. The gameplay mode also fills mission labels and keeps
 * missionAttribute and missionProperty for AnimateProgressBar and the mission buttons.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class GameUIBanner : MonoBehaviour {



    public BannerElement groupCoinsCollected;
    public BannerElement groupGameplayWatchAds;
    public BannerElement groupGameplayOutOfAds;
    public BannerElement groupGameplayGiftTimer;
    public BannerElement groupGameplayFreeGift;
    public BannerElement groupGameplayMissionSelect;
    public BannerElement groupGameplayMissionProgress;
    public BannerElement groupGameplayMissionComplete;
    public BannerElement groupGameplayHangar;
    public BannerElement groupGameplayCoinsToGo;
    public BannerElement groupRateUsBar;
    public BannerElement groupFacebookLikeBar;
    public BannerElement groupFeedback;

    [SerializeField] UILabel labelCoinsCollected;
    [SerializeField] UILabel labelMissionTime1;
    [SerializeField] UILabel labelMissionTime2;
    [SerializeField] UILabel labelMissionCurrentDistance;
    [SerializeField] UILabel labelMissionReward;
    [SerializeField] UISprite spriteMissionTime1;
    [SerializeField] UISprite spriteMissionTime2;
    [SerializeField] UISprite spriteMissionReward;
    [SerializeField] UISprite dotSliderMissionBar;
    [SerializeField] UISlider sliderMissionBar;

    [SerializeField] LocalizationNode LCK_Gift_GetGift;
    [SerializeField] LocalizationNode LCK_Gift_WaitGift;
    [SerializeField] LocalizationNode LCK_Mission_Label1;
    [SerializeField] LocalizationNode LCK_Mission_Label2;
    [SerializeField] LocalizationNode LCK_Mission_Progress;
    [SerializeField] LocalizationNode LCK_Mission_Complete;
    [SerializeField] LocalizationNode LCK_Gachapon_WinAPrize;
    [SerializeField] LocalizationNode LCK_Gachapon_CoinToGo;
    [SerializeField] LocalizationNode LCK_AdsReady;
    [SerializeField] LocalizationNode LCK_OutOfAds;
    [SerializeField] LocalizationNode LCK_RateUs;
    [SerializeField] LocalizationNode LCK_FacebookLike;
    [SerializeField] LocalizationNode LCK_FeedbackUs;
    [SerializeField] LocalizationNode LCK_Collected;

    /// <summary>
    /// Re-read from BannerManager at the start of each refresh, so flags are current when groups
    /// are chosen.
    /// </summary>
    BannerData bannerData;
    /// <summary>
    /// Set by RefreshGroupGameplay and read later by AnimateProgressBar and the mission buttons, so
    /// it describes the mission last looked up there.
    /// </summary>
    MissionProperty missionProperty;
    /// <summary>
    /// The active mission chosen in RefreshGroupGameplay; AnimateProgressBar reads it and writes
    /// its stored progress back into it.
    /// </summary>
    MissionAttribute missionAttribute;
    /// <summary>
    /// Handle of the running AnimateProgressBar, kept so a new refresh can stop the old one before
    /// starting another on the same slider.
    /// </summary>
    Coroutine progressBarCoroutine;
    /// <summary>
    /// Set by ShowAndRefresh and cleared in the AnimateCoins callback, so a later direct
    /// RefreshGroupGameplay skips the coin flight and picks the ad row at once.
    /// </summary>
    bool showCoinsCollected = false;

    /// <summary>
    /// Length in seconds of the progress-bar lerp in AnimateProgressBar.
    /// </summary>
    float lerpTime = 2f;



    /// <summary>
    /// Registers this component in the static GameUI slot so other code reaches it as
    /// GameUI&lt;GameUIBanner&gt;.Instance.
    /// </summary>
    void Awake() {
        GameUI<GameUIBanner>.Instance = this;
    }

    /// <summary>
    /// Rewrites the gift countdown each frame while its label is active, filling the cached
    /// localized template with the remaining time from GachaponGiftManager.
    /// </summary>
    void Update() {
        if (LCK_Gift_WaitGift.gameObject.activeSelf) {
            LCK_Gift_WaitGift.text = LCK_Gift_WaitGift.ProcessLocalizedString(LCK_Gift_WaitGift.cacheText, new string[] { Singleton<GachaponGiftManager>.Instance.GetStringTimeGiftLeft() });
        }
    }



    /// <summary>
    /// Picks exactly one mode in priority order gameplay, Facebook like, rate us, feedback; if none
    /// of the flags is set, nothing is shown. showCoinsCollected is set first so the gameplay
    /// coroutine plays the coin flight.
    /// </summary>
    public void ShowAndRefresh() {
        bannerData = Singleton<BannerManager>.Instance.bannerData;
        showCoinsCollected = true;
        if (bannerData.gameplay) {
            RefreshGroupGameplay();
        } else if (bannerData.facebookLike) {
            RefreshGroupFacebookLike();
        } else if (bannerData.rateUs) {
            RefreshGroupRateUs();
        } else if (bannerData.feedback) {
            RefreshGroupFeedback();
        }
    }

    public void RefreshGroupGameplay() {

        // Seeds the countdown and coins-to-go texts once here; Update keeps the countdown current
        // afterwards.
        LCK_Gift_WaitGift.text = LCK_Gift_WaitGift.ProcessLocalizedString(LCK_Gift_WaitGift.cacheText, new string[] { Singleton<GachaponGiftManager>.Instance.GetStringTimeGiftLeft() });

        LCK_Gachapon_CoinToGo.text = LCK_Gachapon_CoinToGo.ProcessLocalizedString(LCK_Gachapon_CoinToGo.cacheText, new string[] { Singleton<GachaponGiftManager>.Instance.GetCoinsToGoGachapon().ToString() });

        // With an active mission the banner shows its name and reward; otherwise it offers the two
        // pending missions to choose from.
        if (Singleton<MissionManager>.Instance.EventCount > 0) {

            // Takes the first event slot, falling back to the first non-null entry when slot zero
            // is empty.
            missionAttribute = Singleton<MissionManager>.Instance.eventList[0];
            if (missionAttribute == null) {
                missionAttribute = Singleton<MissionManager>.Instance.eventList.Find(x => x != null);
            }
            missionProperty = Singleton<GameData>.Instance.FindMissionProperty(x => x.missionID == missionAttribute.missionID);
            LCK_Mission_Progress.text = GarnoviaLocalization.Get(missionProperty.missionNameKey, missionProperty.missionNameValue);

            labelMissionReward.text = missionProperty.missionRewardCoinsAmount.ToString();
            // Only Easy and Hard change the reward icon; any other difficulty leaves the previous
            // sprite name.
            if (missionProperty.missionDifficulty == MissionDifficulty.Easy) {
                spriteMissionReward.spriteName = "mission_reward1";
            } else if (missionProperty.missionDifficulty == MissionDifficulty.Hard) {
                spriteMissionReward.spriteName = "mission_reward2";
            }

        } else {

            // Both pending mission statuses are created with an empty value when missing, so the
            // lookups below always get a status object; a false return from AddPlayerStatus
            // becomes an InvalidOperationException.
            PlayerStatus pendingMissionIDEasy = null;
            PlayerStatus pendingMissionIDHard = null;
            if (!Singleton<GameData>.Instance.GetPlayerStatus(ref pendingMissionIDEasy, "PendingMissionIDEasy")) {
                pendingMissionIDEasy = new PlayerStatus {
                    StatusID = "PendingMissionIDEasy",
                    Value = string.Empty
                };
                if (!Singleton<GameData>.Instance.AddPlayerStatus(pendingMissionIDEasy))
                    throw new InvalidOperationException("Already have a status while trying to add new one");
            }
            if (!Singleton<GameData>.Instance.GetPlayerStatus(ref pendingMissionIDHard, "PendingMissionIDHard")) {
                pendingMissionIDHard = new PlayerStatus {
                    StatusID = "PendingMissionIDHard",
                    Value = string.Empty
                };
                if (!Singleton<GameData>.Instance.AddPlayerStatus(pendingMissionIDHard))
                    throw new InvalidOperationException("Already have a status while trying to add new one");
            }

            missionProperty = Singleton<GameData>.Instance.FindMissionProperty(x => x.missionID == pendingMissionIDEasy.Value.ToString());
            LCK_Mission_Label1.Set(missionProperty.missionNameKey, missionProperty.missionNameValue);
            // Divides missionTime by 86400, the seconds in a day, and appends "D", so 172800 shows
            // as "2D".
            labelMissionTime1.text = (missionProperty.missionTime / 86400) + "D";
            if (missionProperty.missionDifficulty == MissionDifficulty.Easy) {
                spriteMissionTime1.spriteName = "mission_coin1";
            } else if (missionProperty.missionDifficulty == MissionDifficulty.Hard) {
                spriteMissionTime1.spriteName = "mission_coin2";
            }

            // Reuses missionProperty for the hard slot, so after this branch the field holds the
            // hard pending mission.
            missionProperty = Singleton<GameData>.Instance.FindMissionProperty(x => x.missionID == pendingMissionIDHard.Value.ToString());
            LCK_Mission_Label2.Set(missionProperty.missionNameKey, missionProperty.missionNameValue);
            labelMissionTime2.text = (missionProperty.missionTime / 86400) + "D";
            if (missionProperty.missionDifficulty == MissionDifficulty.Easy) {
                spriteMissionTime2.spriteName = "mission_coin1";
            } else if (missionProperty.missionDifficulty == MissionDifficulty.Hard) {
                spriteMissionTime2.spriteName = "mission_coin2";
            }

        }

        // Texts are filled before the coroutine starts, so groups appear with current values.
        StartCoroutine(RefreshGroupGameplayCoroutine());

    }

    /// <summary>
    /// Reveals the gameplay groups in three waves 0.1 seconds apart: ad or gift-timer row, then
    /// gift or mission row, then hangar or coins-to-go row. StopAnimate at the end releases the
    /// buttons after about 0.3 seconds, while the coin flight may still be running.
    /// </summary>
    public IEnumerator RefreshGroupGameplayCoroutine() {

        bannerData = Singleton<BannerManager>.Instance.bannerData;
        GameUIManager.StartAnimate();
        // On the first refresh after ShowAndRefresh the ad row waits for AnimateCoins to finish,
        // 3.5 seconds, and is then chosen only if the result screen is still open; otherwise the
        // choice is made immediately.
        if (showCoinsCollected) {
            labelCoinsCollected.text = Singleton<GameManager>.Instance.gameplayData.coinsCollected.ToString();
            groupCoinsCollected.Show();
            AnimateCoins(() => {
                showCoinsCollected = false;

                groupCoinsCollected.Hide();

                if (GameUI<GameUIResult>.Instance.IsShowing) {
                    // Priority: gift timer while the gift is not ready, then watch-ads when an ad
                    // is available and this is not the game's first start (NumStartsOfGame != 1),
                    // then out-of-ads.
                    if (!Singleton<GachaponGiftManager>.Instance.CanGetGift() && bannerData.gameplayGiftTimer) {
                        groupGameplayWatchAds.Hide();
                        groupGameplayOutOfAds.Hide();
                        groupGameplayGiftTimer.Show(0.2f);
                    } else if (Singleton<GachaponGiftManager>.Instance.CanWatchVideoAds() && bannerData.gameplayAds && Singleton<GameManager>.Instance.NumStartsOfGame != 1) {
                        groupGameplayWatchAds.Show(0.2f);
                        groupGameplayOutOfAds.Hide();
                        groupGameplayGiftTimer.Hide();
                    } else if (Singleton<GachaponGiftManager>.Instance.IsRunOutOfAdsPerSession() && bannerData.gameplayOutOfAds) {
                        groupGameplayWatchAds.Hide();
                        groupGameplayOutOfAds.Show(0.2f);
                        groupGameplayGiftTimer.Hide();
                    }
                }

            });
        } else {
            if (GameUI<GameUIResult>.Instance.IsShowing) {

                groupCoinsCollected.Hide();

                if (!Singleton<GachaponGiftManager>.Instance.CanGetGift() && bannerData.gameplayGiftTimer) {
                    groupGameplayWatchAds.Hide();
                    groupGameplayOutOfAds.Hide();
                    groupGameplayGiftTimer.Show(0.2f);
                } else if (Singleton<GachaponGiftManager>.Instance.CanWatchVideoAds() && bannerData.gameplayAds && Singleton<GameManager>.Instance.NumStartsOfGame != 1) {
                    groupGameplayWatchAds.Show(0.2f);
                    groupGameplayOutOfAds.Hide();
                    groupGameplayGiftTimer.Hide();
                } else if (Singleton<GachaponGiftManager>.Instance.IsRunOutOfAdsPerSession() && bannerData.gameplayOutOfAds) {
                    groupGameplayWatchAds.Hide();
                    groupGameplayOutOfAds.Show(0.2f);
                    groupGameplayGiftTimer.Hide();
                } else {
                    // When no case matches, all three ad groups are hidden.
                    groupGameplayWatchAds.Hide();
                    groupGameplayOutOfAds.Hide();
                    groupGameplayGiftTimer.Hide();
                }
            }
        }
        yield return new WaitForSeconds(0.1f);

        // A ready free gift takes the middle row over any mission display.
        if (Singleton<GachaponGiftManager>.Instance.CanGetGift() && bannerData.gameplayGiftBox) {
            groupGameplayFreeGift.Show(0.2f);
            groupGameplayMissionSelect.Hide();
            groupGameplayMissionProgress.Hide();
            groupGameplayMissionComplete.Hide();
        } else if (Singleton<MissionManager>.Instance.IsShowMissionSelection && bannerData.gameplayMission) {
            groupGameplayFreeGift.Hide();
            // An active mission shows the progress bar; any running bar animation is stopped first
            // so two coroutines never drive the same slider.
            if (Singleton<MissionManager>.Instance.EventCount > 0) {
                if (progressBarCoroutine != null) { StopCoroutine(progressBarCoroutine); }
                progressBarCoroutine = StartCoroutine(AnimateProgressBar());

                groupGameplayMissionSelect.Hide();
                groupGameplayMissionProgress.Show(0.2f);
                groupGameplayMissionComplete.Hide();
            } else {

                // SHOW COMPLETE BUTTON IN THE RESULT
                if (Singleton<PlayerDataManager>.Instance.playerData.Missions.Exists(x => x.IsSuccess == true)) {
                    groupGameplayMissionSelect.Hide();
                    groupGameplayMissionProgress.Show(0.2f);
                    if (progressBarCoroutine != null) { StopCoroutine(progressBarCoroutine); }
                    progressBarCoroutine = StartCoroutine(AnimateProgressBar(() => {
                        if (GameUI<GameUIResult>.Instance.IsShowing) {
                            groupGameplayMissionProgress.Hide();
                            groupGameplayMissionComplete.Show(0.2f);
                        }
                    }));
                } else {
                    groupGameplayMissionSelect.Show(0.2f);
                    groupGameplayMissionProgress.Hide();
                    groupGameplayMissionComplete.Hide();
                }

            }
        } else {
            groupGameplayFreeGift.Hide();
            groupGameplayMissionSelect.Hide();
            groupGameplayMissionProgress.Hide();
            groupGameplayMissionComplete.Hide();
        }
        yield return new WaitForSeconds(0.1f);

        // The hangar shows when a gachapon play is available and enabled; otherwise the
        // coins-to-go bar shows if its flag is set.
        if (Singleton<GachaponGiftManager>.Instance.CanPlayGachapon() && bannerData.gameplayGachapon) {
            groupGameplayHangar.Show(0.2f);
            groupGameplayCoinsToGo.Hide();
        } else if (bannerData.gameplayCoinToGo) {
            groupGameplayHangar.Hide();
            groupGameplayCoinsToGo.Show(0.2f);
        } else {
            groupGameplayHangar.Hide();
            groupGameplayCoinsToGo.Hide();
        }
        yield return new WaitForSeconds(0.1f);

        GameUIManager.StopAnimate();
    }

    /// <summary>
    /// Animates the mission bar from the stored missionProgressPercentage to the current ratio over
    /// lerpTime seconds, then stores the new values so the next call starts from here; the callback
    /// runs at the end even when missionAttribute is null.
    /// </summary>
    public IEnumerator AnimateProgressBar(Action callback = null) {
        float seconds = 0f;
        float ratio = 0f;
        if (missionAttribute != null) {
            float currentPercentage = missionAttribute.GetCurrentProgress() / missionAttribute.GetGoalProgress();
            // Progress beyond the goal is capped at a full bar.
            if (missionAttribute.GetCurrentProgress() > missionAttribute.GetGoalProgress()) { currentPercentage = 1f; }

            // Animates only when progress rose since the stored missionProgressCurrent; otherwise
            // the bar and label jump straight to the current value.
            if (missionAttribute.GetCurrentProgress() > missionAttribute.missionProgressCurrent) {
                while (ratio < 1f) {
                    seconds += Time.deltaTime;
                    // Example: stored 0.2, current 0.6; after 1 second of frames ratio is 1 / 2 =
                    // 0.5 and the bar reads 0.2 + (0.6 - 0.2) × 0.5 = 0.4.
                    ratio = Mathf.Clamp01(seconds / lerpTime);
                    float currentLerp = Mathf.Lerp(missionAttribute.missionProgressPercentage, currentPercentage, ratio);
                    dotSliderMissionBar.fillAmount = currentLerp;
                    sliderMissionBar.value = currentLerp;
                    // When capped, the distance label counts toward the goal instead of the
                    // overshooting progress, so it stops at the goal number.
                    if (currentPercentage == 1f) {
                        labelMissionCurrentDistance.text = Mathf.RoundToInt(Mathf.Lerp(missionAttribute.missionProgressCurrent, missionAttribute.GetGoalProgress(), ratio)).ToString();
                    } else {
                        labelMissionCurrentDistance.text = Mathf.RoundToInt(Mathf.Lerp(missionAttribute.missionProgressCurrent, missionAttribute.GetCurrentProgress(), ratio)).ToString();
                    }
                    yield return null;
                }
            } else {
                dotSliderMissionBar.fillAmount = currentPercentage;
                sliderMissionBar.value = currentPercentage;
                labelMissionCurrentDistance.text = Mathf.RoundToInt(missionAttribute.GetCurrentProgress()).ToString();
            }

            // Reports progress to analytics once per call, after the bar has settled.
            Singleton<GameAnalyticsManager>.Instance.ResultTriggerMissionProgress(missionProperty.missionID, missionProperty.missionDifficulty, missionAttribute.GetCurrentProgress());

            missionAttribute.missionProgressPercentage = missionAttribute.GetCurrentProgress() / missionAttribute.GetGoalProgress();
            missionAttribute.missionProgressCurrent = missionAttribute.GetCurrentProgress();
        }
        if (callback != null) { callback(); }
    }

    [SerializeField] Transform tCoinAnimation;
    [SerializeField] Transform curvePoint;
    /// <summary>
    /// Builds one DOTween sequence. With coins to credit: a 0.75 s pause, a 1.25 s flight,
    /// crediting, then a 1.5 s pause; without coins, a single 3.5 s pause. Both paths last 3.5 s,
    /// so the callback fires at the same time either way.
    /// </summary>
    public void AnimateCoins(Action callback = null) {

        Sequence tResultCoinCollect = DOTween.Sequence();

        // Add tween sequence
        if (Singleton<GameManager>.Instance.gameplayData.coinsCollected > 0) {
            tCoinAnimation.localPosition = new Vector3(0f, 0f, 0f);
            tResultCoinCollect.AppendInterval(0.75f);
            tResultCoinCollect.AppendCallback(() => {
                tCoinAnimation.gameObject.SetActive(true);
            });
            // CatmullRom path through curvePoint to 0.2 units below the currency sprite, given in
            // world positions.
            tResultCoinCollect.Append(tCoinAnimation.DOPath(new Vector3[] { curvePoint.position, GameUI<GameUICurrency>.Instance.tCoinSprite.position - new Vector3(0f, 0.2f, 0f) }, 1.25f, PathType.CatmullRom, PathMode.Sidescroller2D, 10, null));
            tResultCoinCollect.AppendCallback(() => {
                tCoinAnimation.gameObject.SetActive(false);
            });
            // Credits coins only after the flight lands, refreshes the currency display, saves
            // locally and online, then zeroes coinsCollected so a later AnimateCoins cannot credit
            // the same coins again.
            tResultCoinCollect.AppendCallback(() => {
                Singleton<GameData>.Instance.AddCoin(Singleton<GameManager>.Instance.gameplayData.coinsCollected);
                GameUI<GameUICurrency>.Instance.Refresh();
                Singleton<PlayerDataManager>.Instance.Save();
                Singleton<GameData>.Instance.SavePlayerDataToOnline();
                Singleton<GameManager>.Instance.gameplayData.coinsCollected = 0;
            });
            tResultCoinCollect.AppendInterval(1.5f);
        } else {
            tResultCoinCollect.AppendInterval(3.5f);
        }

        if (callback != null) {
            tResultCoinCollect.AppendCallback(() => {
                callback();
            });
        }

        // Play sequence
        tResultCoinCollect.PlayForward();
    }





    public void RefreshGroupFacebookLike() {
        StartCoroutine(RefreshGroupFacebookLikeCoroutine());
    }
    /// <summary>
    /// The coin flight starts and its callback hides the coin group, while the Facebook bar appears
    /// after 0.1 s without waiting for the flight.
    /// </summary>
    public IEnumerator RefreshGroupFacebookLikeCoroutine() {

        GameUIManager.StartAnimate();

        bannerData = Singleton<BannerManager>.Instance.bannerData;
        labelCoinsCollected.text = Singleton<GameManager>.Instance.gameplayData.coinsCollected.ToString();

        groupCoinsCollected.Show();
        AnimateCoins(() => {
            groupCoinsCollected.Hide();
        });
        yield return new WaitForSeconds(0.1f);

        groupFacebookLikeBar.Show();
        yield return new WaitForSeconds(0.1f);

        GameUIManager.StopAnimate();
    }


    public void RefreshGroupRateUs() {
        StartCoroutine(RefreshGroupRateUsCoroutine());
    }
    /// <summary>
    /// Same sequence as the Facebook like coroutine, ending with the rate-us bar.
    /// </summary>
    public IEnumerator RefreshGroupRateUsCoroutine() {

        GameUIManager.StartAnimate();

        bannerData = Singleton<BannerManager>.Instance.bannerData;
        labelCoinsCollected.text = Singleton<GameManager>.Instance.gameplayData.coinsCollected.ToString();

        groupCoinsCollected.Show();
        AnimateCoins(() => {
            groupCoinsCollected.Hide();
        });
        yield return new WaitForSeconds(0.1f);

        groupRateUsBar.Show();
        yield return new WaitForSeconds(0.1f);

        GameUIManager.StopAnimate();
    }


    public void RefreshGroupFeedback() {
        StartCoroutine(RefreshGroupFeedbackCoroutine());
    }
    /// <summary>
    /// Same sequence as the Facebook like coroutine, ending with the feedback bar.
    /// </summary>
    public IEnumerator RefreshGroupFeedbackCoroutine() {

        GameUIManager.StartAnimate();

        bannerData = Singleton<BannerManager>.Instance.bannerData;
        labelCoinsCollected.text = Singleton<GameManager>.Instance.gameplayData.coinsCollected.ToString();

        groupCoinsCollected.Show();
        AnimateCoins(() => {
            groupCoinsCollected.Hide();
        });
        yield return new WaitForSeconds(0.1f);

        groupFeedback.Show();
        yield return new WaitForSeconds(0.1f);

        GameUIManager.StopAnimate();
    }


    public void Hide() {
        StartCoroutine(HideGroupCoroutine());
    }
    /// <summary>
    /// Hides in the same three-wave order as the gameplay refresh, 0.1 s apart, with the coin group
    /// and single-bar groups in the first wave.
    /// </summary>
    public IEnumerator HideGroupCoroutine() {

        GameUIManager.StartAnimate();

        groupCoinsCollected.Hide();

        groupGameplayWatchAds.Hide();
        groupGameplayOutOfAds.Hide();
        groupGameplayGiftTimer.Hide();

        groupRateUsBar.Hide();
        groupFacebookLikeBar.Hide();
        groupFeedback.Hide();
        yield return new WaitForSeconds(0.1f);

        groupGameplayFreeGift.Hide();
        groupGameplayMissionSelect.Hide();
        groupGameplayMissionProgress.Hide();
        groupGameplayMissionComplete.Hide();
        yield return new WaitForSeconds(0.1f);

        groupGameplayHangar.Hide();
        groupGameplayCoinsToGo.Hide();
        yield return new WaitForSeconds(0.1f);

        GameUIManager.StopAnimate();

    }


    public void UpdateLocalization() {
        LCK_Gift_GetGift.Set("GIFTREWARD_FREEGIFT");
        LCK_Gift_WaitGift.Set("GIFTREWARD_WAIT");
        LCK_Gachapon_WinAPrize.Set("GACHAPON_GETGIFT");
        LCK_Gachapon_CoinToGo.Set("GACHAPON_COINSTOGO");
        LCK_AdsReady.Set("ADS_EARN_COINS");
        LCK_OutOfAds.Set("ADS_RUN_OUT");
        LCK_RateUs.Set("RATE_US");
        LCK_FacebookLike.Set("FACEBOOK_LIKEUS");
        // Cleared because RefreshGroupGameplay writes the mission name straight into this node's
        // text.
        LCK_Mission_Progress.Set(string.Empty);
        LCK_Mission_Complete.Set("MISSION_COMPLETE");
        LCK_FeedbackUs.Set("FEEDBACK_BANNER");
        LCK_Collected.Set("BANNER_COLLECTED");
    }

    /// <summary>
    /// Each button handler returns early while GameUIManager.IsAnimating is set, so taps during a
    /// show or hide wave are dropped.
    /// </summary>
    public void OnButtonGetGiftPressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowGiftBox();
        Singleton<GameAnalyticsManager>.Instance.ResultScreenTapCoins();
    }

    public void OnButtonGetPrizePressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.ShowGachaponHangar();
        Singleton<GameAnalyticsManager>.Instance.ResultScreenTapPlane();
    }

    public void OnButtonWatchVideoAdsPressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.UnityAdsShowVideo();
        Singleton<GameAnalyticsManager>.Instance.ResultScreenTapAds();
    }

    public void OnButtonRateUsPressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.BannerRedirectToRateUs();
    }

    public void OnButtonFacebookLikePressed() {
        // The hide starts and receives the redirect callback before the IsAnimating check, so a
        // tap during animation still hides the bar and passes the redirect; only the sound is
        // skipped.
        groupFacebookLikeBar.Hide(0, null, () => {
            Singleton<GameControl>.Instance.BannerRedirectToFacebookPage();
        });
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
    }

    public void OnButtonFeedbackPressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.BannerRedirectToFeedback();
    }

    public void OnButtonMissionSelect1Pressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");

        // Reads the easy pending mission ID from player status and starts that mission through
        // GameControl.
        PlayerStatus pendingMissionID = null;
        if (Singleton<GameData>.Instance.GetPlayerStatus(ref pendingMissionID, "PendingMissionIDEasy")) {
            Singleton<GameControl>.Instance.SetupMissionAndUpdate(pendingMissionID.Value.ToString());
        }
        Singleton<GameAnalyticsManager>.Instance.ResultTapMissionSelect(pendingMissionID.Value.ToString(), missionProperty.missionDifficulty);
    }

    public void OnButtonMissionSelect2Pressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");

        // Same as the first select button, but with the hard pending mission ID.
        PlayerStatus pendingMissionID = null;
        if (Singleton<GameData>.Instance.GetPlayerStatus(ref pendingMissionID, "PendingMissionIDHard")) {
            Singleton<GameControl>.Instance.SetupMissionAndUpdate(pendingMissionID.Value.ToString());
        }
        Singleton<GameAnalyticsManager>.Instance.ResultTapMissionSelect(pendingMissionID.Value.ToString(), missionProperty.missionDifficulty);
    }

    public void OnButtonMissionGetRewardPressed() {
        if (GameUIManager.IsAnimating) {
            return;
        }
        SoundManager.PlaySFX("Accept");
        Singleton<GameControl>.Instance.MissionGetLastReward();
    }

}
