// Stands in for the Chartboost SDK (ChartboostSDK.Chartboost, CBLocation, CBImpressionError; the SDK's other enums are in src/ChartboostSDK/CBTypes.cs): no ad is ever available, so every load fails with NoAdFound and nothing is shown.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, InternetUnavailable, NetworkFailure, NoAdFound, SessionNotStarted, TooManyConnections }

    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheInterstitial, didCloseInterstitial, didClickInterstitial;
        public static event Action<CBLocation> didCacheMoreApps, didCloseMoreApps, didClickMoreApps;
        public static event Action<CBLocation> didCacheRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        static Chartboost()
        {
            EngineHost.OnReset += () =>
            {
                didCacheInterstitial = didCloseInterstitial = didClickInterstitial = null;
                didCacheMoreApps = didCloseMoreApps = didClickMoreApps = null;
                didCacheRewardedVideo = didCloseRewardedVideo = didClickRewardedVideo = null;
                didFailToLoadInterstitial = didFailToLoadMoreApps = didFailToLoadRewardedVideo = null;
                didCompleteRewardedVideo = null;
            };
        }

        public static bool hasInterstitial(CBLocation location) { return false; }
        public static bool hasMoreApps(CBLocation location) { return false; }
        public static bool hasRewardedVideo(CBLocation location) { return false; }

        public static void cacheInterstitial(CBLocation location) { Fail("interstitial", location, () => didFailToLoadInterstitial); }
        public static void cacheMoreApps(CBLocation location) { Fail("more apps", location, () => didFailToLoadMoreApps); }
        public static void cacheRewardedVideo(CBLocation location) { Fail("rewarded video", location, () => didFailToLoadRewardedVideo); }

        public static void showInterstitial(CBLocation location) { Fail("interstitial", location, () => didFailToLoadInterstitial); }
        public static void showMoreApps(CBLocation location) { Fail("more apps", location, () => didFailToLoadMoreApps); }
        public static void showRewardedVideo(CBLocation location) { Fail("rewarded video", location, () => didFailToLoadRewardedVideo); }

        static void Fail(string kind, CBLocation location, Func<Action<CBLocation, CBImpressionError>> handler)
        {
            Debug.Log("Chartboost: no " + kind + " ad at " + location);
            NativeCallbacks.Post(() => handler()?.Invoke(location, CBImpressionError.NoAdFound));
        }
    }
}
