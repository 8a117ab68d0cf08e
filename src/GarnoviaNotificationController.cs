/*
 * Thin facade that registers itself in Singleton and forwards scheduling and clearing calls to the
 * adaptor's static instance, with the retention flag fixed per method; RequireComponent places the
 * adaptor on the same GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(GarnoviaAndroidPluginAdaptor))]
public class GarnoviaNotificationController : MonoBehaviour
{
    // Use this for initialization
    void Awake ()
    {
        Singleton<GarnoviaNotificationController>.Instance = this;
    }

	public void SetNotification(int code,string title, string text, int seconds)
    {
		GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(code, seconds, 
            title, text, false);
    }

	/// <summary>
	/// Identical to SetNotification except the retention flag is true.
	/// </summary>
	public void SetNotificationRetension(int code,string title, string text, int seconds)
	{
		GarnoviaAndroidPluginAdaptor.instance.SetPendingNotificationBySeconds(code, seconds, 
			title, text, true);
	}

	public void ClearNotification(int code)
	{
		GarnoviaAndroidPluginAdaptor.instance.ClearPendingNotification(code);
	}
}
