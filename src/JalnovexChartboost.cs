/*
 * Wraps the Chartboost SDK's interstitial, more-apps and rewarded video ad types behind one lazily
 * created singleton component. Start subscribes to the SDK's static cache, fail, close, click and
 * reward events. The Cache methods then request loads, and the Show methods either display a
 * loaded ad or report false and request a new load. The event handlers close the loop by clearing
 * loading flags, retrying failed loads and invoking the callback stored by the last Show call.
 * Only interstitials pass through the enable, chance and cooldown gates, and OnDestroy removes
 * every subscription and clears the singleton.
 */
using System;
using UnityEngine;

public class JalnovexChartboost : MonoBehaviour
{
    [SerializeField]
    private bool isUseMoreApps = false;

    [SerializeField]
    private bool isUseInterstitial = false;

    [SerializeField]
    private bool isUseVideoAds = false;

    [SerializeField]
    private bool isUseTimeDelay = false;

    [SerializeField]
    private bool isUseChance = false;

    /// <summary>
    /// Number of extra load requests made after failures before giving up; with 3, one ad type gets
    /// at most four attempts per round (the first plus three retries) before its counter returns to
    /// zero.
    /// </summary>
    [SerializeField]
    private int maxRetryCacheCount = 3;

    /// <summary>
    /// Cooldown in seconds of unscaled real time, counted from the start of one interstitial to the
    /// earliest next one; it is only checked when isUseTimeDelay is set.
    /// </summary>
    [SerializeField]
    private float adsTimeDelay = 60;

    /// <summary>
    /// Probability that a ShowAds call passes the chance gate when isUseChance is set; 1 always
    /// passes, and lower values reject that share of calls.
    /// </summary>
    [Range(0, 1f)]
    [SerializeField]
    private float adsChance = 1;

    /// <summary>
    /// Each slot holds only the callback from the most recent Show call for its ad type and is not
    /// cleared after use, so any later close or click event for that type invokes it again.
    /// </summary>
    private Action<bool> AdsCallback;
    private Action<bool> MoreAppsCallback;
    private Action<bool> VideoAdsCallback;
    private Action rewardCallback;

    /// <summary>
    /// Per-type retry counters, raised by each failed load and reset to zero on a successful cache
    /// or once maxRetryCacheCount is reached.
    /// </summary>
    private int retryCountAds = 0;
    private int retryCountMoreApps = 0;
    private int retryCountVideoAds = 0;

    public bool isInit { get; private set; }

    private static JalnovexChartboost _instance = null;
    /// <summary>
    /// Reading Instance never returns null, because a missing instance is created on demand;
    /// setting it replaces the stored reference without any checks.
    /// </summary>
    public static JalnovexChartboost Instance { get { return RequestInstance(); } set { _instance = value; } }

    public Action ActionCacheAds = null;
    public Action ActionCacheMoreApps = null;
    public Action ActionCacheVideoAds = null;

    /// <summary>
    /// These three properties ask the SDK live whether an ad of each type is loaded for the default
    /// location; no result is stored here.
    /// </summary>
    public bool isCacheAds
    {
        get
        {
            return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default);
        }
    }
    public bool isCacheMoreApps
    {
        get
        {
            return ChartboostSDK.Chartboost.hasMoreApps(ChartboostSDK.CBLocation.Default);
        }
    }
    public bool isCacheVideoAds
    {
        get
        {
            return ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default);
        }
    }

    /// <summary>
    /// True from a Cache call until the SDK reports that load as cached or failed, which blocks
    /// duplicate Cache requests; the loads that Show methods and retries request directly do not
    /// set it.
    /// </summary>
    public bool isCachingAds { get; private set; }
    public bool isCachingMoreApps { get; private set; }
    public bool isCachingVideoAds { get; private set; }

    /// <summary>
    /// Set when a Show call hands a loaded ad to the SDK and cleared by any close or click event;
    /// nothing checks it before showing.
    /// </summary>
    public bool isShowing { get; private set; }

    public Action ShowEvent;

    public Action HideEvent;

    /// <summary>
    /// AddComponent runs Awake immediately, which already stores the new component; Start, and so
    /// Initialize, only run later, so isInit stays false until then.
    /// </summary>
    private static JalnovexChartboost RequestInstance()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject("JalnovexChartboost");
            _instance = obj.AddComponent<JalnovexChartboost>();
        }
        return _instance;
    }

    private void Awake()
    {
        // Unity's overloaded bool check also treats a destroyed component as missing; an existing
        // live instance is kept and this one is not registered.
        if (!_instance)
        {
            _instance = this;
        }
        isInit = false;
    }

    /// <summary>
    /// Cache and Show calls made before Start still reach the SDK, but their result events are not
    /// handled until Initialize has subscribed.
    /// </summary>
    private void Start()
    {
        if (_instance == this)
        {
            Initialize();
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////
    ////                              PUBLIC METHOD                                   //
    ////////////////////////////////////////////////////////////////////////////////////

    private void Initialize()
    {
        Debug.Log("JalnovexChartboost|Initialize");

        ChartboostSDK.Chartboost.didFailToLoadInterstitial += OnAdsLoadFailedEvent;
        ChartboostSDK.Chartboost.didCloseInterstitial += OnAdsCloseEvent;
        ChartboostSDK.Chartboost.didClickInterstitial += OnAdsClickEvent;
        ChartboostSDK.Chartboost.didCacheInterstitial += OnAdsCache;

        ChartboostSDK.Chartboost.didFailToLoadMoreApps += OnMoreAppsLoadFailedEvent;
        ChartboostSDK.Chartboost.didCloseMoreApps += OnMoreAppsCloseEvent;
        ChartboostSDK.Chartboost.didClickMoreApps += OnMoreAppsClickEvent;
        ChartboostSDK.Chartboost.didCacheMoreApps += OnMoreAppsCache;

        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += OnVideoRewardLoadFailedEvent;
        ChartboostSDK.Chartboost.didCloseRewardedVideo += OnVideoRewardCloseEvent;
        ChartboostSDK.Chartboost.didClickRewardedVideo += OnVideoRewardClickEvent;
        ChartboostSDK.Chartboost.didCacheRewardedVideo += OnVideoAdsCache;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += OnVideoRewardComplete;

        // Clearing the caching flags here also releases any flag set by a Cache call made before
        // the handlers were subscribed, whose result would never have reached this component.
        isCachingAds = false;
        isCachingMoreApps = false;
        isCachingVideoAds = false;

        isShowing = false;

        isInit = true;
    }

    //Cache all ads
    public void ForceCache()
    {
        Debug.Log("JalnovexChartboost|ForceCache");
        // Each call below is skipped on its own if that type is disabled, already loaded or
        // already loading, so repeated ForceCache calls don't stack requests.
        CacheAds();
        CacheMoreApps();
        CacheVideoAds();
    }

    public void CacheMoreApps()
    {
        // All three conditions must hold: the type is enabled in the inspector, nothing is loaded
        // yet, and no earlier Cache request is still pending.
        if (!isCacheMoreApps && isUseMoreApps && !isCachingMoreApps)
        {
            isCachingMoreApps = true;
            Debug.Log("JalnovexChartboost|ForceCache|CachingMoreApps");
            ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
        }
    }

    public void CacheAds()
    {
        if (!isCacheAds && isUseInterstitial && !isCachingAds)
        {
            isCachingAds = true;
            Debug.Log("JalnovexChartboost|ForceCache|CachingAds");
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }
    }

    public void CacheVideoAds()
    {
        if (!isCacheVideoAds && isUseVideoAds && !isCachingVideoAds)
        {
            isCachingVideoAds = true;
            Debug.Log("JalnovexChartboost|ForceCache|CachingVideoAds");
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        }
    }

    /// <summary>
    /// Earliest realtimeSinceStartup at which another interstitial may show; it starts at 0, so the
    /// cooldown never holds back the first one.
    /// </summary>
    float _nextAdsAllowedTime = 0;

    //Show Interstitial
    public void ShowAds(Action<bool> callback)
    {
        Debug.Log("JalnovexChartboost|ShowAds|isCacheAds: " + isCacheAds);

        // Every early exit below reports false synchronously to the callback, without touching the
        // SDK or the cooldown.
        if (!isUseInterstitial)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        if (isUseChance)
        {
            // Random.Range with floats includes both ends. With adsChance 0.3, a roll of 0.5 is
            // rejected and a roll of 0.2 passes, while adsChance 1 never rejects.
            var rand = UnityEngine.Random.Range(0f, 1f);
            if (rand > adsChance)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
        }
        
        if (isUseTimeDelay)
        {
            // Example: an ad shown at 100 s with adsTimeDelay 60 sets the limit to 160, so a call
            // at 130 s fails and a call at 160 s passes; realtimeSinceStartup keeps running when
            // Time.timeScale is zero.
            if (Time.realtimeSinceStartup < _nextAdsAllowedTime)
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }
        }

        Debug.Log("JalnovexChartboost|ShowAds|'Ads comimg to show'");

        if (isCacheAds)
        {
            isShowing = true;
            AdsCallback = callback;
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);

            // ShowEvent fires right after the show request is handed to the SDK, before any close
            // or click event arrives.
            if (ShowEvent != null)
            {
                ShowEvent.Invoke();
            }

            // The cooldown starts only when a loaded ad was requested to show; rejected or
            // unloaded calls leave it unchanged.
            _nextAdsAllowedTime = Time.realtimeSinceStartup + adsTimeDelay;
        }
        else
        {
            if (callback != null)
            {
                callback(false);
            }
            // This load request bypasses CacheAds, so isCachingAds is not set; a failure still
            // runs the retry handler.
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
        }

    }

    //Show MoreApps
    public void ShowMoreApps(Action<bool> callback)
    {
        Debug.Log("JalnovexChartboost|ShowMoreApps|isCacheMoreApps: " + isCacheMoreApps);

        // ShowMoreApps skips the enable, chance and cooldown gates and touches neither _nextAdsAllowedTime
        // nor the interstitial state.
        if (isCacheMoreApps)
        {
            isShowing = true;
            MoreAppsCallback = callback;
            ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);

            if (ShowEvent != null)
            {
                ShowEvent.Invoke();
            }
        }
        else
        {
            if (callback != null)
            {
                callback(false);
            }
            ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
        }
    }

    public void ShowVideoAds(Action<bool> callback, Action reward)
    {
        Debug.Log("JalnovexChartboost|ShowVideo");
        // The callback is stored before the load check, so it stays in VideoAdsCallback even when
        // the call takes the false branch below.
        VideoAdsCallback = callback ;
        
        if (isCacheVideoAds)
        {
            isShowing = true;
            VideoAdsCallback = callback;
            // The reward action is only replaced when a video is shown; a call without a loaded
            // video keeps the previous one.
            rewardCallback = reward;
            ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);

            if (ShowEvent != null)
            {
                ShowEvent.Invoke();
            }
        }
        else
        {
            if (callback != null)
            {
                callback(false);
            }
            // As with the other Show methods, neither isUseVideoAds nor the caching flag is
            // checked or set before this load request.
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        }
    }
    ////////////////////////////////////////////////////////////////////////////////////
    ////                              PRIVATE METHOD                                  //
    ////////////////////////////////////////////////////////////////////////////////////
    void OnAdsCache(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|AdsCache at location: {0}", location));
        // A successful load resets the retry budget and unblocks the matching Cache method;
        // ActionCacheAds then tells the game an interstitial is ready.
        retryCountAds = 0;
        isCachingAds = false;

        if (ActionCacheAds != null)
        {
            ActionCacheAds();
        }
    }

    void OnMoreAppsCache(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|MoreAppsCache at location: {0}", location));
        retryCountMoreApps = 0;
        isCachingMoreApps = false;
        if (ActionCacheMoreApps != null)
        {
            ActionCacheMoreApps();
        }
    }

    void OnVideoAdsCache(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|VideoAdsCache at location: {0}", location));
        retryCountVideoAds = 0;
        isCachingVideoAds = false;
        if (ActionCacheVideoAds != null)
        {
            ActionCacheVideoAds();
        }
    }

    void OnAdsLoadFailedEvent(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Debug.Log(string.Format("JalnovexChartboost|OnAdsLoadFailedEvent|error: {0} at location {1}", error, location));

        isCachingAds = false;

        // Example with maxRetryCacheCount 3: failures one to three each raise the counter and
        // request again. The fourth failure finds 3, stops retrying and resets the counter to 0,
        // so the next Cache or Show call starts a new round of four attempts.
        if (retryCountAds < maxRetryCacheCount)
        {
            retryCountAds += 1;
            // The retry goes straight to the SDK, so isCachingAds stays false while it loads, and
            // a Cache call in the meantime can add a second request.
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
            Debug.Log("JalnovexChartboost|OnAdsLoadFailedEvent|retryCountAds: " + retryCountAds);
        }
        else
        {
            retryCountAds = 0;
        }
    }

    void OnMoreAppsLoadFailedEvent(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Debug.Log(string.Format("JalnovexChartboost|OnMoreAppsLoadFailedEvent: {0} at location: {1}", error, location));

        isCachingMoreApps = false;

        // Same retry pattern as the interstitial handler, with its own counter and no shared
        // budget between ad types.
        if (retryCountMoreApps < maxRetryCacheCount)
        {
            retryCountMoreApps += 1;
            ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
            Debug.Log("JalnovexChartboost|OnMoreAppsLoadFailedEvent|retryCountMoreApps: " + retryCountMoreApps);
        }
        else
        {
            retryCountMoreApps = 0;
        }
    }

    void OnVideoRewardLoadFailedEvent(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error)
    {
        Debug.Log(string.Format("JalnovexChartboost|OnVideoRewardLoadFailedEvent: {0} at location: {1}", error, location));
        isCachingVideoAds = false;

        if (retryCountVideoAds < maxRetryCacheCount)
        {
            retryCountVideoAds += 1;
            ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
            Debug.Log("JalnovexChartboost|OnVideoRewardLoadFailedEvent|retryCountVideo: " + retryCountVideoAds);
        }
        else
        {
            retryCountVideoAds = 0;
        }
    }
    
    void OnAdsCloseEvent(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|AdsCloseEvent: {0}", location));
        // Close events clear isShowing, report true to the stored callback and then raise
        // HideEvent.
        isShowing = false;
        if (AdsCallback != null)
        {
            AdsCallback(true);
        }
        if(HideEvent != null)
        {
            HideEvent.Invoke();
        }
    }

    void OnMoreAppsCloseEvent(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|MoreAppsCloseEvent at location: {0}", location));
        isShowing = false;
        if (MoreAppsCallback != null)
        {
            MoreAppsCallback(true);
        }
        if(HideEvent != null)
        {
            HideEvent.Invoke();
        }
    }

    void OnVideoRewardCloseEvent(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|VideoRewardCloseEvent at location: {0}", location));
        // True is reported on close whether or not the video was watched to the end; only the
        // completion event grants the reward.
        isShowing = false;
        if (VideoAdsCallback != null)
        {
            VideoAdsCallback(true);
        }
        if(HideEvent != null)
        {
            HideEvent.Invoke();
        }
    }

    void OnAdsClickEvent(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|AdsClickEvent: {0}", location));
        // A click is handled like a close, so if the SDK also sends a close afterwards, the
        // callback receives true twice and HideEvent fires twice.
        isShowing = false;
        if (AdsCallback != null)
        {
            AdsCallback(true);
        }
        if(HideEvent != null)
        {
            HideEvent.Invoke();
        }

    }

    void OnMoreAppsClickEvent(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|AdsClickEvent at location : {0}", location));
        isShowing = false;
        if (MoreAppsCallback != null)
        {
            MoreAppsCallback(true);
        }
        if(HideEvent != null)
        {
            HideEvent.Invoke();
        }
    }

    void OnVideoRewardClickEvent(ChartboostSDK.CBLocation location)
    {
        Debug.Log(string.Format("JalnovexChartboost|VideoRewardClickEvent at location : {0}", location));
        isShowing = false;
        if (VideoAdsCallback != null)
        {
            VideoAdsCallback(true);
        }
        if(HideEvent != null)
        {
            HideEvent.Invoke();
        }
    }

    void OnVideoRewardComplete(ChartboostSDK.CBLocation location, int reward)
    {
        Debug.Log(string.Format("JalnovexChartboost|VideoRewardComplete: reward {0} at location : {1} ", reward, location));
        // The reward amount from the SDK is only logged; the game's reward action takes no
        // arguments and stays set after this call.
        if (rewardCallback != null)
        {
            rewardCallback();
        }
    }

    void OnDestroy()
    {
        Debug.Log("JalnovexChartboost|Destroy");
        // The SDK events are static, so without these removals they would keep this destroyed
        // component reachable and keep calling it.
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= OnAdsLoadFailedEvent;
        ChartboostSDK.Chartboost.didCloseInterstitial -= OnAdsCloseEvent;
        ChartboostSDK.Chartboost.didClickInterstitial -= OnAdsClickEvent;
        ChartboostSDK.Chartboost.didCacheInterstitial -= OnAdsCache;

        ChartboostSDK.Chartboost.didFailToLoadMoreApps -= OnMoreAppsLoadFailedEvent;
        ChartboostSDK.Chartboost.didCloseMoreApps -= OnMoreAppsCloseEvent;
        ChartboostSDK.Chartboost.didClickMoreApps -= OnMoreAppsClickEvent;
        ChartboostSDK.Chartboost.didCacheMoreApps -= OnMoreAppsCache;

        ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= OnVideoRewardLoadFailedEvent;
        ChartboostSDK.Chartboost.didCloseRewardedVideo -= OnVideoRewardCloseEvent;
        ChartboostSDK.Chartboost.didClickRewardedVideo -= OnVideoRewardClickEvent;
        ChartboostSDK.Chartboost.didCacheRewardedVideo -= OnVideoAdsCache;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= OnVideoRewardComplete;
        isInit = false;
        // Clearing the singleton lets the next Instance read create a fresh GameObject.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
