// Stands in for the Facebook SDK's older API (global FB, FBResult, namespace Facebook): shares the newer API's state; init succeeds, and a login, dialog or request answers cancelled or without access.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public class FB : Facebook.Unity.FB
{
    const string Cancelled = "{\"cancelled\":true}";

    public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null)
    {
        Debug.Log("Facebook: init");
        NativeCallbacks.Post(() =>
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        });
    }

    public static void Login(string scope, Facebook.FacebookDelegate callback = null)
    {
        Debug.Log("Facebook: login dialog (" + scope + ") -> cancelled");
        Answer(callback, new FBResult(Cancelled, null));
    }

    public static void Logout()
    {
        LogOut();
    }

    public static void ActivateApp()
    {
        Debug.Log("Facebook: app activated");
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "",
        string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, Facebook.FacebookDelegate callback = null)
    {
        Debug.Log("Facebook: feed dialog (" + link + ") -> cancelled");
        Answer(callback, new FBResult(Cancelled, null));
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null,
        string data = "", string title = "", Facebook.FacebookDelegate callback = null)
    {
        Debug.Log("Facebook: request dialog (" + message + ", up to " + maxRecipients + ") -> cancelled");
        Answer(callback, new FBResult(Cancelled, null));
    }

    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, WWWForm formData = null)
    {
        Debug.Log("Facebook: graph " + method + " " + query + " -> no access token");
        Answer(callback, new FBResult("", "An active access token must be used to query information about the current user."));
    }

    static void Answer(Facebook.FacebookDelegate callback, FBResult result)
    {
        NativeCallbacks.Post(() => { if (callback != null) callback(result); });
    }
}
