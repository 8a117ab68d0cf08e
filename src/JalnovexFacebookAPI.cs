/*
 * Wraps the Facebook SDK's FB calls in one Unity component that is reached through Instance, which
 * creates its own GameObject the first time it is needed. FB.Init runs from Start or on demand,
 * and ShareAction chains initialization, login and posting through nested callbacks. Each async
 * operation keeps its caller's callback in a field of its own, and the SDK's completion handler
 * reads that field. A second call of the same kind before the first completes replaces the stored
 * callback, so only the newer caller is notified.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class JalnovexFacebookAPI : MonoBehaviour
{
    private static JalnovexFacebookAPI _instance = null;
    public static JalnovexFacebookAPI Instance
    {
        get { return RequestInstance(); }
        set { _instance = value; }
    }
    /// <summary>
    /// Lazily creates the host object. AddComponent runs Awake at once, so _instance is already set
    /// by Awake before the assignment here repeats it.
    /// </summary>
    private static JalnovexFacebookAPI RequestInstance()
    {
        if (_instance == null)
        {
            var newFB = new GameObject("JalnovexFacebook");
            _instance = newFB.AddComponent<JalnovexFacebookAPI>();
        }
        return _instance;
    }

    /// <summary>
    /// Used by every Login call that passes no permission, and replaced by any non-empty permission
    /// passed to Login.
    /// </summary>
    [SerializeField] string defaultPermission = "publish_actions";
    bool isInit = false;

    /// <summary>
    /// Last feed handed to ShareAction, Feed or FeedAPI; later calls overwrite it.
    /// </summary>
    FacebookFeed postFeed;

    void Awake()
    {
        Singleton<JalnovexFacebookAPI>.Instance = this;
        // Unity's bool test on the object: an existing live instance is kept, and a destroyed one
        // counts as missing.
        if (!_instance)
        {
            _instance = this;
        }
    }

    void Start()
    {
        // Initializes automatically on the first frame; later Initialize calls return early once
        // isInit is true.
        Initialize();
    }

    #region Initialize
    private Action initCallback = null;
    public void Initialize(Action callback = null)
    {
        Debug.Log("JalnovexFacebook|Initialize|isInit: " + isInit);
        // Only completion sets isInit, so a call made while FB.Init is still pending calls FB.Init
        // again and replaces initCallback.
        if (isInit)
        {
            return;
        }

        FB.Init(OnInitializeCompete, OnGameHide);

        initCallback = callback;
    }

    private void OnInitializeCompete()
    {
        Debug.Log("JalnovexFacebook|OnInitializeCompete");
        // Re-enables the component once the SDK is ready; isInit must be true before initCallback
        // runs, because ShareAction's continuation checks login state next.
        enabled = true;
        isInit = true;

        if (initCallback != null)
        {
            initCallback();
        }
    }

    private void OnGameHide(bool isGameShown)
    {
        Debug.Log("JalnovexFacebook|OnGameHide|isGameShown: " + isGameShown);
    }
    #endregion

    /// <summary>
    /// Unlike Initialize, an already initialized instance still runs the callback, immediately and
    /// synchronously.
    /// </summary>
    public void Init(Action callback)
    {
        if (isInit) { if (callback != null) callback(); }
        else Initialize(callback);
    }

    public void ActiveApplication()
    {
        PublishInstall();
    }

    #region Report(Public)
    private Action<bool> loginCallback = null;
    public void Login(Action<bool> callback = null, string permission = "")
    {
        if (!string.IsNullOrEmpty(permission))
        {
            defaultPermission = permission;
        }
        Debug.Log("JalnovexFacebook|Login|defaultPermission: " + defaultPermission);

        // The callback field is written after this call, so LoginCallback sees whatever value the
        // field holds when the SDK completes.
        FB.Login(defaultPermission, LoginCallback);
        loginCallback = callback;
    }

    public void Logout()
    {
        Debug.Log("JalnovexFacebook|Logout");
        if (FB.IsLoggedIn)
        {
            FB.Logout();
        }
    }

    private void LoginCallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|LoginCallback");
        // Any non-null Error counts as failure here, an empty string included, unlike the
        // IsNullOrEmpty tests in the other handlers.
        if (result.Error != null)
        {
            Debug.Log("JalnovexFacebook|LoginCallback|Failed|result.Error: " + result.Error);
            if (loginCallback != null)
            {
                loginCallback(false);
            }
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("JalnovexFacebook|LoginCallback|Failed to login");
            if (loginCallback != null)
            {
                loginCallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|LoginCallback|Success");
            if (loginCallback != null)
            {
                loginCallback(true);
            }

            // Reports an app activation after each successful login, through the same path as
            // ActiveApplication.
            PublishInstall();
        }
    }
    #endregion

    #region Install(Public)
    public void PublishInstall()
    {
        Debug.Log("JalnovexFacebook|PublishInstall");
        FB.ActivateApp();
    }
    #endregion

    /// <summary>
    /// Field set for a feed post; Feed passes it straight to FB.Feed, and FeedAPI sends it as form
    /// fields.
    /// </summary>
    public struct FacebookFeed
    {
        public string url;
        public string header;
        public string caption;
        public string description;
        public string picture;
    }

    #region ShareAction(Public)
    private Action<bool> shareActionCallback = null;
    public void ShareAction(FacebookFeed feed, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|AllFeed");

        // Both values are stored in fields, and the lambdas below read those fields only when
        // login finishes, so a later ShareAction call changes what the pending chain posts and
        // whom it notifies.
        postFeed = feed;
        shareActionCallback = callback;

        //지연 초기화
        if (!isInit)
        {
            // Initialize, then login if needed, then post; the result reaches the caller either
            // from the failed login or from FeedAPI's handler.
            Initialize(() =>
            {
                if (!FB.IsLoggedIn)
                {
                    Login((isLoginSuccess) =>
                    {
                        if (isLoginSuccess)
                        {
                            FeedAPI(postFeed, shareActionCallback);
                        }
                        else
                        {
                            if (shareActionCallback != null)
                            {
                                shareActionCallback(false);
                            }
                        }
                    });
                }
                else
                {
                    FeedAPI(postFeed, shareActionCallback);
                }
            });
        }
        else
        {
            if (!FB.IsLoggedIn)
            {
                Login((isLoginSuccess) =>
                {
                    if (isLoginSuccess)
                    {
                        FeedAPI(postFeed, shareActionCallback);
                    }
                    else
                    {
                        if (shareActionCallback != null)
                        {
                            shareActionCallback(false);
                        }
                    }
                });
            }
            else
            {
                FeedAPI(postFeed, shareActionCallback);
            }
        }
    }
    #endregion

    #region Feed(Public)
    private Action<bool> feedCallback = null;
    public void Feed(FacebookFeed feed, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|Feed");
        feedCallback = callback;

        postFeed = feed;

        // The five feed fields fill the second to sixth arguments; the other string arguments are
        // empty and the properties argument is null.
        FB.Feed(
            string.Empty,
            postFeed.url,
            postFeed.header,
            postFeed.caption,
            postFeed.description,
            postFeed.picture,
            string.Empty,
            string.Empty,
            string.Empty,
            string.Empty,
            null,
            FeedCallback);
    }

    private void FeedCallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|FeedCallback");
        // Success is judged only by the absence of an error string; the response text is not
        // examined.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("JalnovexFacebook|FeedCallback|Failed|result.Error: " + result.Error);
            if (feedCallback != null)
            {
                feedCallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|FeedCallback|Success");
            if (feedCallback != null)
            {
                feedCallback(true);
            }
        }

    }
    #endregion

    #region API(Public)
    private Action<bool> apiCallback = null;
    private Dictionary<string, string> apiCache;
    public void API(string query, WWWForm form, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|API");
        apiCallback = callback;

        // Always sends a GET, with the form passed along; the result body is not returned, only
        // true or false.
        FB.API(query, Facebook.HttpMethod.GET, APICallback, form);
    }

    private void APICallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|APICallback");
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("JalnovexFacebook|APICallback|Failed|result.Error: " + result.Error);
            if (apiCallback != null)
            {
                apiCallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|APICallback|Success");
            if (apiCallback != null)
            {
                apiCallback(true);
            }
        }
    }
    #endregion

    #region InviteFriends(Public)
    public void InviteFriendsModal(int maxRecipients, bool onlyNonPlayers, Action<bool> callback)
    {
        Debug.Log("JalnovexFacebook|InviteFriendsModal");
        // With onlyNonPlayers the request is filtered to "app_non_users", otherwise no filter is
        // given; the callback gets true only when there is no error and the response text has no
        // "cancelled" key.
        FB.AppRequest(GarnoviaLocalization.Get("FACEBOOK_SHARE_DESC"), null, onlyNonPlayers ? new List<object> { "app_non_users" } : null, null, maxRecipients, "", "",
            result => callback(string.IsNullOrEmpty(result.Error) && !result.Text.Contains("\"cancelled\"")));
    }
    #endregion

    #region Picture(Public)
    public void GetPictureProfileFromURLAsync(string url, Action<bool, Texture2D> callback)
    {
        StartCoroutine(DownloadPicture(url, callback));
    }

    private IEnumerator DownloadPicture(string url, Action<bool, Texture2D> callback)
    {
        WWW www = new WWW(url);
        while (!www.isDone) yield return null;
        bool isSuccess = string.IsNullOrEmpty(www.error);
        // On success the caller receives a new 50x50 Texture2D; on failure it receives null.
        callback(isSuccess, isSuccess ? new Texture2D(50, 50) : null);
    }
    #endregion

    #region FeedAPI(Public)
    public void FeedAPI(JalnovexFacebookFeedAPI feed, Action<bool> callback = null)
    {
        // Copies the five like-named fields into a FacebookFeed and forwards the callback
        // unchanged.
        FeedAPI(new FacebookFeed { url = feed.url, header = feed.header, caption = feed.caption, description = feed.description, picture = feed.picture }, callback);
    }


    private Action<bool> feedAPICallback = null;
    public void FeedAPI(FacebookFeed feed, Action<bool> callback = null)
    {
        Debug.Log("JalnovexFacebook|FeedAPI");
        feedAPICallback = callback;

        postFeed = feed;

        WWWForm form = new WWWForm();

        form.AddField("link", postFeed.url);
        form.AddField("name", postFeed.header);
        form.AddField("caption", postFeed.caption);
        form.AddField("description", postFeed.description);
        form.AddField("picture", postFeed.picture);
        // The action JSON is built by string concatenation, so a picture of "p.png" gives
        // [{'name':'picture','link':'p.png'}]; the value is inserted without escaping.
        form.AddField("actions", "[{'name':'picture','link':'" + feed.picture + "'}]");

        // Posts as the logged-in user, which is why ShareAction ensures login before calling here.
        FB.API("/me/feed", Facebook.HttpMethod.POST, FeedAPICallback, form);
    }

    private void FeedAPICallback(FBResult result)
    {
        Debug.Log("JalnovexFacebook|FeedAPICallback");
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("JalnovexFacebook|FeedAPICallback|Failed|result.Error: " + result.Error);
            if (feedAPICallback != null)
            {
                feedAPICallback(false);
            }
        }
        else
        {
            Debug.Log("JalnovexFacebook|FeedAPICallback|Success");
            if (feedAPICallback != null)
            {
                feedAPICallback(true);
            }
        }
    }

    #endregion

}
