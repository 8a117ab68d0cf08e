/*
 * Wraps Unity Ads for two placements, a picture ad and a rewarded video, and registers the
 * component as the shared Singleton instance in Awake. Start initializes the SDK, then ShowPicture
 * and ShowVideo check support and readiness, store the caller's callback in a field and pass the
 * ad result back through PictureAdsCallback or VideoAdsCallback. When no ad can be shown, the
 * callback gets false at once and is not stored.
 */
using System;

using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class JalnovexUnityAds : Singleton<JalnovexUnityAds>
{
    public bool isTestMode = false;

    /// <summary>
    /// Game id passed to Advertisement.Initialize; Start fills it from androidGameID.
    /// </summary>
    private string gameID = string.Empty;
    public string androidGameID = "22578";
    public string iOSGameID = "22886";

    public string keyZonePictureAds = "pictureZone";
    public string keyZoneVideoAds = "rewardedVideoZone";
    /// <summary>
    /// Hold the callback of the latest Show call until the SDK reports a result; a later Show call
    /// replaces it.
    /// </summary>
    private Action<bool> pictureAdsCallback;
    private Action<bool> videoAdsCallback;

    /// <summary>
    /// True when the SDK has an ad for that placement loaded and ready to show.
    /// </summary>
    public bool isCachePictureAds
    {
        get
        {
            return Advertisement.IsReady(keyZonePictureAds);
        }
    }

    public bool isCacheVideoAds
    {
        get
        {
            return Advertisement.IsReady(keyZoneVideoAds);
        }
    }

    private void Awake()
    {
        Singleton<JalnovexUnityAds>.Instance = this;
    }

    private void Start()
    {
        gameID = androidGameID;

        Initialize();
    }

    public void Initialize()
    {
        // Does nothing when the SDK is already running or the platform has no ad support, so
        // repeated calls have no effect.
        if (!Advertisement.isInitialized && Advertisement.isSupported)
        {
            Advertisement.Initialize(gameID, isTestMode);
        }
    }

    public void ShowPicture(Action<bool> callback) {
        if (!Advertisement.isSupported) {
            if (callback != null) {
                callback(false);
            }

            return;
        }

        if (Advertisement.isShowing) {
            if (callback != null) {
                callback(false);
            }

            return;
        }

        // Only a ready placement is shown; otherwise the caller hears false right away and the
        // stored callback is left as it was.
        if (Advertisement.IsReady (keyZonePictureAds)) {
            pictureAdsCallback = callback;

            Advertisement.Show(keyZonePictureAds, new ShowOptions {
                resultCallback = PictureAdsCallback
            });
        } else {
            if (callback != null) {
                callback(false);
            }
        }                
    }

    /// <summary>
    /// Called by the SDK when the picture ad closes; it hands the outcome to the callback that
    /// ShowPicture stored.
    /// </summary>
    void PictureAdsCallback(ShowResult result) {
        if (result == ShowResult.Finished || result == ShowResult.Failed) {
            if (pictureAdsCallback != null) {
                pictureAdsCallback(true);
            }
        } else {
            if (pictureAdsCallback != null) {
                pictureAdsCallback(false);
            }
        }
    }

    public void ShowVideo(Action<bool> callback) {
        if (!Advertisement.isSupported) {
            if (callback != null) {
                callback(false);
            }

            return;
        }

        if (Advertisement.isShowing) {
            if (callback != null) {
                callback(false);
            }

            return;
        }

        if (Advertisement.IsReady (keyZoneVideoAds)) {
            videoAdsCallback = callback;

            Advertisement.Show(keyZoneVideoAds, new ShowOptions {
                resultCallback = VideoAdsCallback
            });
        } else {
            if (callback != null) {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Called by the SDK when the video closes; a Skipped or Failed result reaches the stored
    /// callback as false.
    /// </summary>
    void VideoAdsCallback(ShowResult result) {
        if (result == ShowResult.Finished) {
            if (videoAdsCallback != null) {
                videoAdsCallback(true);
            }
        } else {
            if (videoAdsCallback != null) {
                videoAdsCallback(false);
            }
        }
    }
}
