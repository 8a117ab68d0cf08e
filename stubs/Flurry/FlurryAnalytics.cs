// Stands in for Prime31's Flurry analytics plugins (Prime31.FlurryAnalytics, FlurryGender, and the Android-only FlurryAndroid): sessions and events are accepted and logged; nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public enum FlurryGender { Male, Female }

    public static class FlurryAnalytics
    {
        public static void setContinueSessionMillis(long milliseconds) { FlurryAndroid.setContinueSessionMillis(milliseconds); }
        public static void setLogEnabled(bool shouldEnable) { FlurryAndroid.setLogEnabled(shouldEnable); }
        public static void startSession(string apiKey, bool enableCrashReporting) { FlurryAndroid.onStartSession(apiKey, false, enableCrashReporting); }
        public static void onEndSession() { FlurryAndroid.onEndSession(); }
        public static void setUserID(string userId) { Debug.Log("Flurry: user id " + userId); }
        public static void setAge(int age) { Debug.Log("Flurry: age " + age); }
        public static void onPageView() { Debug.Log("Flurry: page view"); }
        public static void onError(string errorId, string message, string errorClass) { Debug.Log("Flurry: error " + errorId + " " + message); }
        public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) { FlurryAndroid.logEvent(eventName, parameters, isTimed); }
    }
}

public static class FlurryAndroid
{
    public static void setContinueSessionMillis(long milliseconds) { Debug.Log("Flurry: session continues for " + milliseconds + " ms"); }
    public static void setLogEnabled(bool enable) { Debug.Log("Flurry: log " + (enable ? "on" : "off")); }
    public static void onStartSession(string apiKey, bool enableTestAds, bool enableCrashReporting) { Debug.Log("Flurry: session started (key " + apiKey + ")"); }
    public static void onEndSession() { Debug.Log("Flurry: session ended"); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        string args = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("Flurry: event " + eventName + " {" + args + "}");
    }
}
