/*
 * Keeps one analytics component alive, starts a Flurry session on Android with the serialized
 * Android key, ends it when the app pauses and restarts it on resume. Design and monetization
 * events go to Flurry as string dictionaries. Instance lazily creates a host GameObject when no
 * component exists yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalytics : MonoBehaviour {
	
	[SerializeField]
	string androidFlurryAnalyticAPIKey;
	[SerializeField]
	string iOSFlurryAnalyticAPIKey;
	[SerializeField]
	bool enableLog;
	[SerializeField]
	bool sessionReportsOnClose = true;
	[SerializeField]
	bool sessionReportsOnPause = true;

	/// <summary>
	/// Given to setContinueSessionMillis, so milliseconds: 5000 means five seconds.
	/// </summary>
	const long session = 5000;
	
	static FlurryAnalytics _instance = null;

	public static FlurryAnalytics Instance {
		get{
			return RequestInstance();
		}
		set{
			_instance = value;
		}
	}

	/// <summary>
	/// AddComponent runs Awake on the new component, which already claims _instance before this
	/// assignment repeats it.
	/// </summary>
	static FlurryAnalytics RequestInstance() {
		if(_instance == null) {
			GameObject go = new GameObject("GarnoviaGameAnalytics");
			_instance = go.AddComponent<FlurryAnalytics>();
		}
		return _instance;
	}

	#region MONBEHAVIOUR FUNCTION

	void Awake(){
		// Only the first component becomes the singleton; later copies stay unregistered.
		if(!_instance){
			_instance = this;
		}
	
	}
	void Start(){
		Initialize();
	}

	#endregion

	//initialize Flurry analytics
	public void Initialize(){
		FlurryAndroid.setContinueSessionMillis(session);
		FlurryAndroid.setLogEnabled(enableLog);
		FlurryAndroid.onStartSession(androidFlurryAnalyticAPIKey, false, false);
	}
	// This function is called whenever a pause event happens.
	void OnApplicationPause(bool isPause){
		// The resume branch reuses the Android key, so each pause and resume pair opens a new
		// session.
		if(isPause){
			FlurryAndroid.onEndSession();	
		}//start session again on return
		else{
			FlurryAndroid.onStartSession(androidFlurryAnalyticAPIKey, false, false);
		}

		
	}
	#region CUSTOM FUNCTION

	public static void SubmitDesignData(string key, float val){
		// A component is created before logging even though logEvent is called statically.
		if(!_instance){
			RequestInstance();
		}

		//use flurry analytic
		FlurryAndroid.logEvent(key, 
		                       new Dictionary<string, string>(){
			{"value", val.ToString()}
		}, false);

	}
	public static void SubmitMonetizeData(string key, string currency, int val){
		if(!_instance){
			RequestInstance();
		}		
		//use flurry analytic
		FlurryAndroid.logEvent(key, 
		                       new Dictionary<string, string>(){
			{"currency", currency},
			{"amout", val.ToString()}
		}, false);
	}
	#endregion
}
