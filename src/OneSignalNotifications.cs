/*
 * Sets up OneSignal push notifications at startup. It starts the SDK, registers the device and
 * sets the subscription from the saved notification option. When OneSignal reports the device's
 * player id, the id goes into PlayerDataManager and the player data is saved to the game server.
 */
using UnityEngine;

using System.Collections.Generic;

public class OneSignalNotifications : MonoBehaviour {
    static OneSignal.IdsAvailableCallback pushIdCallback;
    static System.Action<GameServerState> pushCallback;

    public static void Init() {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER").Settings(new Dictionary<string, bool>() { { "kOSSettingsAutoPrompt", true }, { "kOSSettingsInAppLaunchURL", true } }).EndInit();

        // A stored 1 means on; a missing key reads 0, so a player who never set the option starts
        // unsubscribed.
        bool isOn = PlayerPrefs.GetInt("GameOptionNotification", 0) == 1 ? true:false;

        OneSignal.RegisterForPushNotifications();

        OneSignal.SetSubscription(isOn);
                
        OneSignal.IdsAvailable((playerID, pushToken)=>{
            print("Player ID PUSH - " + playerID);

            Singleton<PlayerDataManager>.Instance.PushNotificationID = playerID;

            Singleton<GameServer>.Instance.SavePlayerDataToServer(state => {
                Debug.Log("Saving Push ID status: " + state);
            });
        });
    }
}
