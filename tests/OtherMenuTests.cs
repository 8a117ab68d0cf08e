// The remaining game-scene menus through the calls their buttons make: options (notifications, about,
// EULA), the side menu's badges, the result banners, the world plane reward, the event world, the
// stage selection's scroll per list, SecretData's hidden taps, and the resurrection offer's window
// on the way to the result experience screen.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OtherMenuTests : GameTest
{
    static bool Status(string id)
    {
        PlayerStatus s = null;
        return Singleton<GameData>.Instance.GetPlayerStatus(ref s, id) && (bool)s.Value;
    }

    [Fact]
    public void TheEventWorldOpensInItsOwnListShownAloneAndEachListKeepsItsScroll()
    {
        StartInMainMenu();
        Assert.True(Singleton<LoadingManager>.Instance.Event["1"]);
        PlayerStage evt = null;
        Assert.True(Singleton<GameData>.Instance.GetPlayerStage(ref evt, 20001) && evt.Stars == 0);
        GameUIStageSelection stages = GameUI<GameUIStageSelection>.Instance;
        Call("GameControl GameModeSwitch", () => stages.IsShowing);
        Assert.True(((GameObject)Field(stages, "buttonSwitchMode")).activeSelf);
        Assert.True(stages.worldList.gameObject.activeInHierarchy && !stages.worldEventList.gameObject.activeInHierarchy);
        UIProgressBar bar = ((UIScrollView)Field(stages, "scrollview")).horizontalScrollBar;
        bar.value = 0.6f;
        Call("GameUIStageSelection OnButtonSwitchModePressed", () => stages.isShowingEvent);
        Assert.True(stages.worldEventList.gameObject.activeInHierarchy && !stages.worldList.gameObject.activeInHierarchy);
        Assert.Contains(stages.worldEventList.GetComponentsInChildren<WorldSelectorElement>(), e => e.worldID == 20001);
        bar.value = 0.3f;
        Call("GameUIStageSelection OnButtonSwitchModePressed", () => !stages.isShowingEvent);
        Assert.Equal(0.6f, bar.value);
        Call("GameUIStageSelection OnButtonSwitchModePressed", () => stages.isShowingEvent);
        Assert.Equal(0.3f, bar.value);
        Call("GameUISideMenu OnButtonWorldPressed", () => !stages.IsShowing && Showing<GameUIStart>());
        Call("GameUISideMenu OnButtonWorldPressed", () => stages.IsShowing);
        Assert.True(stages.isShowingEvent);
        Assert.Equal(0.3f, bar.value);
        Call("GameUIStageSelection OnButtonSwitchModePressed", () => !stages.isShowingEvent);
        Assert.Equal(0.6f, bar.value);

        // The first world's plane, open to take once its first stage is unlocked.
        WorldStageGetPlane node = stages.worldList.GetComponentsInChildren<WorldStageGetPlane>().First();
        NewWorldProperty world = Singleton<GameData>.Instance.worldData.WorldList[0];
        int planes = Player.PlaneList.Count;
        node.OnButtonNodePressed();
        WaitFor(() => Showing<GameUIPlaneRewardPopup>() && !GameUIManager.IsAnimating, 5f);
        Assert.Equal(planes + 1, Player.PlaneList.Count);
        Assert.Contains(Player.PlaneList, p => p.PlaneID == world.WorldPlaneID && p.IsNew);
        PlayerWorld pw = null;
        Assert.True(Singleton<GameData>.Instance.GetPlayerWorld(ref pw, world.WorldID) && pw.IsObtainWorldPlane);
        Assert.False(node.gameObject.activeSelf);
        Assert.True(GameUI<GameUISideMenu>.Instance.hasShowPlaneInventoryNotification);
        Call("GameUIPlaneRewardPopup OnButtonContinuePressed", () => !Showing<GameUIPlaneRewardPopup>());
        Assert.True(stages.IsShowing);
    }

    [Fact]
    public void OptionsSideMenuBadgesSecretTapsAndResultBanners()
    {
        StartInMainMenu();
        var option = Singleton<GameOption>.Instance.optionProperty;
        Call("GameUISideMenu OnButtonOptionPressed", () => Showing<GameUIOption>());
        bool on = option.OptionNotification;
        string log = Printed(() => Call("GameUIOption OnButtonNotificationPressed", () => option.OptionNotification != on));
        Assert.Contains("OneSignal: subscription " + (on ? "off" : "on"), log);
        Assert.Equal(on ? 0 : 1, PlayerPrefs.GetInt("GameOptionNotification"));

        Call("GameUIOption OnButtonAboutPressed", () => Showing<GameUIAbout>());
        Assert.True(GameUI<GameUIAbout>.Instance.isScrolling);
        Assert.Contains("1.0.0", ((UILabel)Field(GameUI<GameUIAbout>.Instance, "versionText")).text);
        EngineHost.Execute("call GameUIAbout OnScrollviewTapped");
        Assert.False(GameUI<GameUIAbout>.Instance.isScrolling);
        Assert.Contains("OpenURL: https://docs.example/eula", Printed(() => Call("GameUIAbout OnButtonEulaPressed", () => true)));
        Call("GameUIAbout OnButtonClosePressed", () => !Showing<GameUIAbout>());
        Assert.True(Showing<GameUIOption>());
        Call("GameUIOption OnButtonClosePressed", () => !Showing<GameUIOption>());

        GameUISideMenu side = GameUI<GameUISideMenu>.Instance;
        foreach (PlayerPlane p in Player.PlaneList) p.IsNew = false;
        Player.Achievements.ForEach(a => a.IsClaimed = a.IsAchieved);
        Singleton<PlayerDataManager>.Instance.IsNewRanking = true;
        EngineHost.Execute("call GameControl CheckMenuNotificationBadge");
        Assert.False(side.hasShowPlaneInventoryNotification);
        Assert.False(side.hasShowAchievementNotification);
        Assert.True(side.hasShowRankingNotification);

        // A hundred taps with music off and sounds on, then one more, give the hidden plane.
        option.OptionBGM = false;
        option.OptionSFX = true;
        SecretData secret = Singleton<SecretData>.Instance;
        for (int i = 0; i < 100; i++) secret.SecretVivi();
        Assert.DoesNotContain(Player.PlaneList, p => p.PlaneID == secret.selectBlueWingsID);
        secret.SecretVivi();
        Assert.Contains(Player.PlaneList, p => p.PlaneID == secret.selectBlueWingsID && p.IsNew);
        Assert.True(side.hasShowPlaneInventoryNotification);

        // The fifth banner of a session asks for feedback; each redirect opens its page and is not asked again.
        GameUIBanner banner = GameUI<GameUIBanner>.Instance;
        for (int i = 0; i < 5; i++) EngineHost.Execute("call GameControl ShowBanner");
        Assert.True(Singleton<BannerManager>.Instance.bannerData.feedback);
        WaitFor(() => ((GameObject)Field(banner.groupFeedback, "groupUI")).activeSelf, 5f);
        Assert.Contains("OpenURL: mailto:", Printed(() => Call("GameUIBanner OnButtonFeedbackPressed", () => Status("FeedBackUs"))));
        Assert.Contains("OpenURL: market://details", Printed(() => Call("GameUIBanner OnButtonRateUsPressed", () => Status("GameReviewStore"))));
        for (int i = 0; i < 200 && !Singleton<BannerManager>.Instance.bannerData.facebookLike; i++) EngineHost.Execute("call GameControl ShowBanner");
        WaitFor(() => banner.groupFacebookLikeBar.IsShowing && !GameUIManager.IsAnimating, 5f);
        Assert.Contains("OpenURL: http://www.facebook.com/", Printed(() => Call("GameUIBanner OnButtonFacebookLikePressed", () => Status("FacebookPageLike"))));
        for (int i = 0; i < 20; i++)
        {
            EngineHost.Execute("call GameControl ShowBanner");
            BannerData data = Singleton<BannerManager>.Instance.bannerData;
            Assert.False(data.feedback || data.facebookLike || data.rateUs);
        }
    }

    // The experience panel has counted the team's flight XP up and slid its Next button in.
    static bool ExperienceCounted()
    {
        GameUIResultExperience panel = GameUI<GameUIResultExperience>.Instance;
        return panel.IsShowing && ((Transform)Field(panel, "tButtonNext")).localPosition.y > -96f;
    }

    [Fact]
    public void ResurrectionWaitsForThePlayerBackFromTheShopThenTheExperienceLeadsToTheResult()
    {
        StartInMainMenu();
        GameManager game = Singleton<GameManager>.Instance;
        Player.Gems = 0;
        Call("GameUIStart OnButtonStartGamePressed", () => game.IsPlaying);
        Call("GameUIInGame OnBeginGameTapped", () => game.IsTakeOff);
        EngineHost.Execute("press");
        WaitFor(() => game.IsGameOver, 20f);
        EngineHost.Execute("release");
        WaitFor(() => Showing<GameUIResurrection>() && !GameUIManager.IsAnimating);
        Call("GameUIResurrection OnButtonResurrectPressed", () => Showing<GameUIShop>());
        EngineHost.Execute("wait 1.5");
        Call("GameUIShop OnButtonClosePressed", () => Showing<GameUIResurrection>());
        EngineHost.Execute("wait 1.5");
        Assert.True(Showing<GameUIResurrection>());
        Call("GameUIResurrection OnButtonClosePressed", ExperienceCounted);
        Call("GameUIResultExperience OnButtonClosePressed", () => Showing<GameUIResult>());
        Call("GameUIResult OnButtonNextPressed", () => Showing<GameUIStart>() && !game.IsPlaying);
    }
}
