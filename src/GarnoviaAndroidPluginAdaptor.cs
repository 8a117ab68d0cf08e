/*
 * Bridges Unity to a Java Android plugin class for time-setting checks and scheduled
 * notifications. Awake caches the current Unity activity and the plugin class, so it must run
 * before any other method is called. Each public method then calls a static Java method on that
 * class, with the activity as context. The two time-setting methods also pass this GameObject's
 * name and store a C# callback. The parameterless handlers lower down, which no C# code here
 * calls, later invoke the stored callback with the result.
 */
using UnityEngine;
using System;

public class GarnoviaAndroidPluginAdaptor : MonoBehaviour
{
	/// <summary>
	/// Fully qualified Java class name whose static methods every call below targets.
	/// </summary>
	private const string classPackage = "com.garnovia.androidplugin.GarnoviaActivity";
	private AndroidJavaObject currentActivity;
	private AndroidJavaObject pluginClass;

	/// <summary>
	/// Assigned in Awake, so the most recently awoken adaptor wins; the notification controller
	/// reaches the plugin only through this field.
	/// </summary>
	public static GarnoviaAndroidPluginAdaptor instance;
	/// <summary>
	/// Holds one callback at a time; starting a new check replaces the previous one.
	/// </summary>
	private Action timeSettingChangedCallbackDelegate;
	private Action<bool> automaticTimeSettingCallbackDelegate;

    void Awake()
    {
		instance = this;

        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        pluginClass = new AndroidJavaClass(classPackage);
    }
    
    /// <summary>
    /// Checks the automatic time setting.(if automatic date and time setting is enabled or not)
    /// </summary>
    public void CheckAutomaticTimeSetting(Action<bool> _callback)
    {
		// The answer does not come back from CallStatic; it arrives later through
		// AutomaticTimeSettingIsEnabled or AutomaticTimeSettingIsDisabled.
		automaticTimeSettingCallbackDelegate = _callback;

        pluginClass.CallStatic("IsAutomaticTimeSetting", new object[]{GetContext(), name});
    }

	public void StartCheckTimeSettingChanged(Action _callback)
	{
		timeSettingChangedCallbackDelegate = _callback;

		pluginClass.CallStatic("SetTimeSettingChangesCallback", new object[]{GetContext(), name});
	}

	public void StopCheckTimeSettingChanged()
	{
		pluginClass.CallStatic("RemoveTimeSettingChangesCallback", new object[]{GetContext(), name});
	}

    /// <summary>
    /// Sets the pending notification in _seconds.(how long until notification appear)
    /// </summary>
	public void SetPendingNotificationBySeconds(int _requestCode, int _seconds, string _title, string _text, bool _isRetention)
    {
        // The retention flag is sent as the int 1 or 0 rather than as a bool.
        pluginClass.CallStatic("SetPendingNotificationBySeconds", 
			new object[]{GetContext(), _requestCode, _seconds, _title, _text, _isRetention ? 1 : 0});
    }

	/// <summary>
	/// Clears the pending notification.
	/// </summary>
	public void ClearPendingNotification(int _requestCode)
	{
		pluginClass.CallStatic("ClearPendingNotification", new object[]{GetContext(), _requestCode});
	}

    /// <summary>
    /// Reports true to the stored callback and does nothing if no check was started.
    /// </summary>
    void AutomaticTimeSettingIsEnabled()
    {
		if(automaticTimeSettingCallbackDelegate != null)
		{
			automaticTimeSettingCallbackDelegate(true);
		}
    }

    void AutomaticTimeSettingIsDisabled()
    {
		if(automaticTimeSettingCallbackDelegate != null)
		{
			automaticTimeSettingCallbackDelegate(false);
		}
	}

	/// <summary>
	/// Fires each time a change is reported, until StopCheckTimeSettingChanged is called.
	/// </summary>
	void TimeSettingManuallyChanged()
	{
		if(timeSettingChangedCallbackDelegate != null)
		{
			timeSettingChangedCallbackDelegate();
		}
	}

    /// <summary>
    /// Gets the context.
    /// </summary>
    /// <returns>The context.</returns>
	public AndroidJavaObject GetContext()
	{
		// Returns the cached activity, or queries UnityPlayer again when the cache is null and
		// stores the result; the using block disposes the temporary class handle.
		AndroidJavaObject context = currentActivity;
		if(context == null)
		{
			using(AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				context = currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		return context;
	}
}
