/*
 * Chooses a Leanplum SDK backend and starts Leanplum with the keys set in the inspector, tracking
 * the outcome in two static flags. Awake picks the backend and clears the flags. Start sets the
 * app version and keys, subscribes to the Started and VariablesChanged events, and then calls
 * Leanplum.Start.
 */
using LeanplumSDK;
using UnityEngine;

/// <summary> 
///     Jalnovex Leanplum utilizes all the features on Leanplum.\n
/// \n
///     Run these steps in the Unity Editor\n
///     GameObject -> Leanplum -> Setup Scene\n
///     clicking on the LeanplumManager object\n
///     entering in your App ID and Keys.\n
/// \n
///     IOS setup\n
///     Build your project.\n
///     Right click Frameworks folder and select Add Files to XCode project.\n
///     Add AdSupport.framework,SystemConfiguration.framework, and libsqlite3.dylib.\n
/// \n
///     Android setup\n
///     You must add this meta-data to your AndroidManifest.xml in order to specify the package ID of your app:\n
///     <meta-data android:name="LEANPLUM_PACKAGE_IDS" android:value="com.company.app" />\n
/// </summary>

public class JalnovexLeanplumWrapper : MonoBehaviour
{

	//===========================
	// var
	//===========================
	public string			AppID;
	public string			ProductionKey;
	public string			DevelopmentKey;
	public string			AppVersion;
	public bool 			isAutoRestart;

	//===============================
	// Prop
	//===============================
	public static bool 	isStart			{ get; private set; }
	public static bool 	isValueChanged	{ get; private set; }

	//===============================
	// Unity
	//===============================
	private void Awake()
	{
		// Every build outside the editor uses the Android backend.
		if (Application.isEditor == true)
		{
			LeanplumFactory.SDK 	= new LeanplumNative();
		}
		else
		{
			LeanplumFactory.SDK 	= new LeanplumAndroid();
		}

		isStart						= false;
		isValueChanged				= false;
	}

	void Start()
	{
		SocketUtilsFactory.Utils = new SocketUtils();

		if (string.IsNullOrEmpty(AppVersion) == false)
		{
			Leanplum.SetAppVersion(AppVersion);
		}

		// Missing keys only log an error; the start still goes ahead with the empty values.
		if (string.IsNullOrEmpty(this.AppID) || string.IsNullOrEmpty(this.ProductionKey) || string.IsNullOrEmpty(this.DevelopmentKey)) 
		{
			Debug.LogError("Please make sure to enter your AppID, Production Key, and Development Key in the Leanplum GameObject inspector before starting.");
		}
		// Debug builds use development mode with the development key; other builds use the
		// production key.
		if (Debug.isDebugBuild == true)
		{
		    Leanplum.SetAppIdForDevelopmentMode(this.AppID, this.DevelopmentKey);
		}
		else
		{
		    Leanplum.SetAppIdForProductionMode(this.AppID, this.ProductionKey);
		}

		// Handlers are attached before Leanplum.Start so the outcome of this start is not missed.
		Leanplum.Started += delegate (bool success) {
			isStart						= success;

			// Start() must complete before GetVariable() and other methods are called.
			if (success != true && isAutoRestart == true) 
			{
				// With isAutoRestart a failed start is retried from inside this handler, and each
				// failed retry triggers another.
				Leanplum.Start();
			}

			Debug.Log("Leanplum Started.");
		};

		Leanplum.VariablesChanged += () => {
			// Once set, the flag stays true until the next Awake.
			isValueChanged 				= true;

			Debug.Log("Leanplum Variable Changed.");
		};

		Leanplum.Start();

	}
}
