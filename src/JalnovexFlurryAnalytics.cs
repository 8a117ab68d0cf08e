/*
 * Keeps one MonoBehaviour that sets up Flurry, opens a session with a key chosen by a test flag,
 * tags it with the device identifier, and ends or restarts the session when the app pauses,
 * resumes or quits. Instance builds a new GameObject with this component on first use if Awake has
 * not already registered one. Start calls Initialize before StartSession, so the session interval
 * and logging are set before the session opens. The static helpers pass events, age and page views
 * straight to the plugin, whatever the session state.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Enhanced Advanced unity game object wrapper around the Flurry analytics plugin. This class will NOT automatically end sessions!
/// </summary>
public class JalnovexFlurryAnalytics : MonoBehaviour
{
    #region Singleton

    /// <summary>
    /// Shared by Awake, the Instance property and RequestInstance; whichever component sets it
    /// first stays in place.
    /// </summary>
    private static JalnovexFlurryAnalytics _instance = null;
    public static JalnovexFlurryAnalytics Instance
    {
        get
        {
            // Never returns null, because RequestInstance creates the object on demand.
            return RequestInstance();
        }
        set
        {
            // Replaces the reference only; the previous component and its GameObject stay in the
            // scene.
            _instance = value;
        }
    }

    //this function make sure always have instance of singleton
    private static JalnovexFlurryAnalytics RequestInstance()
    {
        if (_instance == null)
        {
            GameObject _object = new GameObject("Jalnovex FlurryAnalytics");
            _instance = _object.AddComponent<JalnovexFlurryAnalytics>();
        }

        return _instance;
    }

    #endregion

    #region Attribute
    /// <summary>
    /// These fields are set in the Inspector; the code only reads them.
    /// </summary>
    [SerializeField]
    string testFlurryAnalyticKey;
    [SerializeField]
    string androidFlurryAnalyticAPIKey;
    [SerializeField]
    string iOSFlurryAnalyticAPIKey;
    [SerializeField]
    bool isTest;
    [SerializeField]
    bool enableLog;
    /// <summary>
    /// Passed to setContinueSessionMillis as milliseconds, so the default 3600000 is one hour.
    /// </summary>
    [SerializeField]
    long session = 3600000;
    [SerializeField]
    bool sessionReportsOnClose = true;
    [SerializeField]
    bool sessionReportsOnPause = true;
    #endregion
    #region Properties
    /// <summary>
    /// Guards StartSession and EndSession so that repeated calls return early; EndSession clears
    /// it.
    /// </summary>
    public bool IsStart
    {
        get;
        private set;
    }
    #endregion

    //--------------------------------------------------------------
    #region Monobehaviour function implement
    void Awake()
    {
        // If not have a instance set this instance as instance
        if (!_instance)
        {
            // A later duplicate leaves _instance pointing at the first component but still runs
            // its own Start.
            _instance = this;
        }


    }

    void Start()
    {
        Initialize();
        StartSession();
    }
    #endregion
    //--------------------------------------------------------------
    #region Public function implement
    public void Initialize()
    {
        Prime31.FlurryAnalytics.setContinueSessionMillis(session);
        Prime31.FlurryAnalytics.setLogEnabled(enableLog);
    }

    public void StartSession()
    {
        if (IsStart)
            return;

        try
        {
            // isTest selects the test key; otherwise androidFlurryAnalyticAPIKey is used.
            if (isTest)
                Prime31.FlurryAnalytics.startSession(testFlurryAnalyticKey, true);
            else
                Prime31.FlurryAnalytics.startSession(androidFlurryAnalyticAPIKey, false);
            // Identifies the user by SystemInfo.deviceUniqueIdentifier.
            Prime31.FlurryAnalytics.setUserID(SystemInfo.deviceUniqueIdentifier);

        }
        catch (System.Exception ex)
        {
            // The error is logged and not rethrown, so a plugin failure does not stop Start or the
            // resume handler.
            Debug.LogError("Something went wrong with start session for Flurry: " + ex.Message);
        }
    }

    public void EndSession()
    {
        if (!IsStart)
            return;
        // Cleared before the plugin call, so even a failing onEndSession leaves the flag ended.
        IsStart = false;
        try
        {
            Prime31.FlurryAnalytics.onEndSession();
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Something went wrong with end session for Flurry: " + ex.Message);
        }
    }

    void OnApplicationPause(bool isPause)
    {
        // Pausing ends the session and resuming starts it again; the IsStart guard stops duplicate
        // calls.
        if (isPause)
            EndSession();
        else
            StartSession();
    }

    void OnApplicationQuit()
    {
        EndSession();
    }

	public static void SubmitData(string key,Dictionary<string,string> dict)
    {
		// Does not check IsStart or create the singleton.
		Prime31.FlurryAnalytics.logEvent(key, dict, false);
    }
	//--------------------------------------------------------
	/// <summary>
	/// Does nothing: setting the gender of the user is not supported.
	/// This function not work with Andriod.
	/// </summary>
	/// <param name="gender">Gender.</param>
	[System.Obsolete("doesn't work on Android.")]
	public static void SetGender(FlurryGender gender)
	{
	}

	public static void SetAge(int age)
	{
		Prime31.FlurryAnalytics.setAge(age);
	}

	public static void PageView()
	{
		Prime31.FlurryAnalytics.onPageView();
	}



    #endregion
    //--------------------------------------------------------------
    #region Private function implement

    void LogReceiveCallback(string log, string stack, LogType type)
    {
        if (type == LogType.Exception)
            Prime31.FlurryAnalytics.onError(type.ToString(), log, stack);
    }
    #endregion
}
