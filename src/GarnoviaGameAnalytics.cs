using UnityEngine;

public class GarnoviaGameAnalytics : MonoBehaviour
{
	private static GarnoviaGameAnalytics _instance = null;
	public static GarnoviaGameAnalytics Instance {
		get {
			return RequestInstance ();
		}
		set {
			_instance = value;
		}
	}

	static GarnoviaGameAnalytics RequestInstance ()
	{
		if (_instance == null) {
          GameObject garnoviaGameAnalytics = new GameObject ("GarnoviaGameAnalytics");
          _instance = garnoviaGameAnalytics.AddComponent<GarnoviaGameAnalytics> ();
		}
		return _instance;
	}
	
	void Awake ()
	{
		if (!_instance) {
			_instance = this;
		} 
	}

	public static void SubmitDesignData (string key, float val)
	{
		if (!_instance) {
			RequestInstance ();
		}

		#if MODE_ECM || MODE_GA
		Debug.Log ("GarnoviaGameAnalytics|SubmitDesignData|key: " + key + "|val: " + val);
		GA.API.Design.NewEvent (key, val);
		#endif
	}

	public static void SubmitMonetizeData (string key, string currency, int val)
	{
		if (!_instance) {
			RequestInstance ();
		}

		#if MODE_ECM || MODE_GA
		Debug.Log ("GarnoviaGameAnalytics|SubmitMonetizeData|key: " + key + "|currency: " + currency + "|val: " + val);
		GA.API.Business.NewEvent (key, currency, val);
		#endif
	}
}
