// Stands in for the OneSignal push SDK: setup, registration and subscription are accepted and logged; no push server is reached, so no device id is ever handed back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public class UnityBuilder
    {
        internal string appID;

        public UnityBuilder Settings(Dictionary<string, bool> settings)
        {
            Debug.Log("OneSignal: settings " + string.Join(", ", settings.Select(s => s.Key + "=" + s.Value)));
            return this;
        }

        public void EndInit() { Debug.Log("OneSignal: started for app " + appID); }
    }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { appID = appID };
    }

    public static void RegisterForPushNotifications() { Debug.Log("OneSignal: registered for push notifications"); }

    public static void SetSubscription(bool enable) { Debug.Log("OneSignal: subscription " + (enable ? "on" : "off")); }

    public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate) { Debug.Log("OneSignal: waiting for a device id (no push server)"); }
}
