using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The SDK jobs, played in the game scene through the calls the game's buttons make, with the log captured.
public class SdkTests : GameTest, IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public SdkTests()
    {
        Console.SetOut(log);
    }

    public new void Dispose()
    {
        Console.SetOut(console);
        // A quit ends the game's process, and the next start begins with no UI animation running.
        typeof(GameUIManager).GetField("_uianim", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        base.Dispose();
    }

    [Fact]
    public void BackButtonClosesTheOpenPanel()
    {
        StartGame();
        EngineHost.Execute("call GameUIOption OnButtonRestorePurchasePressed");
        EngineHost.Execute("wait 1.5");
        Assert.True(GameUI<GameUIAlert>.Instance.IsShowing);

        EngineHost.Execute("back");
        EngineHost.Execute("wait 1.5");
        Assert.False(GameUI<GameUIAlert>.Instance.IsShowing);
    }

    [Fact]
    public void FacebookToggleTriesToLogInAndStaysLoggedOut()
    {
        StartGame();
        Assert.True(Facebook.Unity.FB.IsInitialized);
        EngineHost.Execute("call GameUIOption OnButtonFacebookPressed");
        EngineHost.Execute("wait 2");

        Assert.Contains("Facebook: login dialog", log.ToString());
        Assert.Contains("JalnovexFacebook|LoginCallback|Failed to login", log.ToString());
        Assert.False(Facebook.Unity.FB.IsLoggedIn);
    }

    [Fact]
    public void BuyingGemsAndRestoringPurchasesFail()
    {
        StartGame();
        int gems = Singleton<PlayerDataManager>.Instance.playerData.Gems;
        ShopProduct gemsProduct = GameUI<GameUIShop>.Instance.products.First(p => p.isIAP);
        GameUI<GameUIShop>.Instance.OnButtonPurchasePressed(gemsProduct);
        EngineHost.Execute("wait 1");
        Assert.Contains("Google Play: the purchase of " + gemsProduct.productId + " failed", log.ToString());
        Assert.Equal(gems, (int)Singleton<PlayerDataManager>.Instance.playerData.Gems);

        EngineHost.Execute("call GameUIOption OnButtonRestorePurchasePressed");
        EngineHost.Execute("wait 1.5");
        Assert.True(GameUI<GameUIAlert>.Instance.IsShowing);
        EngineHost.Execute("show");
        Assert.Contains(GarnoviaLocalization.Get("STORE_RESTORE_FAILED"), log.ToString());
    }

    [Fact]
    public void VideoForCoinsOrReviveReportsNoVideo()
    {
        StartGame();
        int coins = Singleton<PlayerDataManager>.Instance.playerData.Coins;
        EngineHost.Execute("call GameControl UnityAdsShowVideo");
        EngineHost.Execute("wait 1");
        Assert.Contains("Ads: no ad ready for rewardedVideoZone", log.ToString());
        Assert.Contains("RESULT_SCREEN_TRIGGER_AD_WATCH_ABORTED", log.ToString());

        EngineHost.Execute("call GameUIResurrection OnButtonWatchVideoAdForRevive");
        EngineHost.Execute("wait 1");
        Assert.False(Singleton<GachaponGiftManager>.Instance.CanWatchVideoAds());
        Assert.Equal(coins, (int)Singleton<PlayerDataManager>.Instance.playerData.Coins);
    }

    [Fact]
    public void QuittingWithNotificationsOnSchedulesThreeGiftReminders()
    {
        StartGame();
        EngineHost.Execute("call GameUIOption OnButtonNotificationPressed");
        WaitFor(() => !GameUIManager.IsAnimating);
        Assert.Equal(1, PlayerPrefs.GetInt("GameOptionNotification"));

        EngineHost.Execute("quit");
        string[] scheduled = log.ToString().Split('\n').Where(l => l.Contains("GarnoviaActivity.SetPendingNotificationBySeconds")).ToArray();
        Assert.Equal(3, scheduled.Length);
        Assert.Contains(", 10001, ", scheduled[0]);
        Assert.Contains(", 10002, ", scheduled[1]);
        Assert.Contains(", 10003, ", scheduled[2]);
    }
}
