// The SDK wrappers in the two scenes: sign-in, billing, analytics, remote values, the back button and anti-cheat start in the loading scene
// and live on; ads, recording and local notifications belong to the game scene.
using UnityEngine;

public static partial class Scenes
{
    static partial void LoadingSdk()
    {
        SdkLivesOn(Make<JalnovexFlurryAnalytics>("Jalnovex FlurryAnalytics"));
        SdkLivesOn(Make<JalnovexFacebookAPI>("JalnovexFacebook"));
        SdkLivesOn(Make<AndroidManager>("AndroidManager"));
        SdkLivesOn(Make<JalnovexAndroidIAP>("JalnovexAndroidIAP")).publishKey = "local-store-public-key";
        var leanplum = SdkLivesOn(Make<JalnovexLeanplumWrapper>("Leanplum"));
        leanplum.AppID = "local-app";
        leanplum.DevelopmentKey = "local-development-key";
        leanplum.ProductionKey = "local-production-key";
        leanplum.AppVersion = "1.0.0";
        leanplum.gameObject.AddComponent<LeanplumManager>();
        Make<GarnoviaAntiCheat>("GarnoviaAntiCheat");
    }

    static partial void GameSdk()
    {
        Make<JalnovexUnityAds>("JalnovexUnityAds");
        Make<GarnoviaEveryplay>("GarnoviaEveryplay");
        Make<GarnoviaAndroidPluginAdaptor>("GarnoviaNotification").gameObject.AddComponent<GarnoviaNotificationController>();
    }

    static T SdkLivesOn<T>(T component) where T : Component
    {
        component.gameObject.AddComponent<DontDestroyOnLoad>();
        return component;
    }
}
