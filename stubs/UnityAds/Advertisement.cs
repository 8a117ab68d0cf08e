// Stands in for the engine's ads service (UnityEngine.Advertisements): it initialises, but no ad is ever ready, so nothing is shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static Advertisement() { EngineHost.OnReset += () => isInitialized = false; }

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode = false)
        {
            Debug.Log("Ads: initialised for game " + gameId + (testMode ? " (test mode)" : ""));
            isInitialized = true;
        }

        public static bool IsReady(string placementId = null)
        {
            Debug.Log("Ads: no ad ready for " + placementId);
            return false;
        }

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log("Ads: nothing to show for " + placementId);
            if (options != null && options.resultCallback != null) NativeCallbacks.Post(() => options.resultCallback(ShowResult.Failed));
        }
    }
}
