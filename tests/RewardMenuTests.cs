// The reward menus through the calls their buttons make: premium recruit, the free gem of the day,
// the gift box timer, achievement claims, missions and the daily login popup.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class RewardMenuTests : GameTest
{
    static GachaponGiftManager Gifts => Singleton<GachaponGiftManager>.Instance;

    [Fact]
    public void PremiumRecruitSendsAPlayerShortOfGemsToTheShopThenDrawsAPlaneForGems()
    {
        StartInMainMenu();
        Call("GameControl PlaneInventory", () => Showing<GameUIPlaneInventory>());
        Call("GameUIPlaneInventory OnButtonRecruitPressed", () => Showing<GameUIRecruitPanel>());
        Player.Gems = Gifts.GetGachaponPremiumPrize() - 1;
        Call("GameUIRecruitPanel OnButtonBuyPremiumPressed", () => Showing<GameUIShop>());
        Call("GameUIShop OnButtonClosePressed", () => Showing<GameUIRecruitPanel>());

        Player.Gems = 100;
        int planes = Player.PlaneList.Count;
        Assert.Contains("INVENTORY_TAP_GACHAPON_2", Printed(() => Call("GameUIRecruitPanel OnButtonBuyPremiumPressed", () => Showing<GameUIPlaneDetails>(), 20f)));
        Assert.Equal(planes + 1, Player.PlaneList.Count);
        Assert.Equal(100 - Gifts.GetGachaponPremiumPrize(), (int)Player.Gems);
        Assert.True(Singleton<GameData>.Instance.FindPlaneProperty(p => p.PlaneID == Player.PlaneList.Last().PlaneID).MaxStars > 1);
    }

    [Fact]
    public void TheFreeGemAndTheGiftBoxStartTheirTimersFromTheServerTime()
    {
        StartInMainMenu();
        Call("GameUISideMenu OnButtonShopPressed", () => Showing<GameUIShop>());
        WaitFor(() => Gifts.getServerTime && Gifts.CanGetFreeGem());
        int gems = Player.Gems;
        Call("FreeGemElement OnButtonFreeGemPressed", () => Player.GetFreeGemTimestamp() > 0);
        Assert.Equal(gems + 1, (int)Player.Gems);
        Assert.InRange(Player.GetFreeGemTimestamp() - Gifts.GetServerTime(), DataList.FreeGemTime - 5, DataList.FreeGemTime);
        EngineHost.Execute("wait 0.5");
        Assert.False(Gifts.CanGetFreeGem());
        Call("GameUIShop OnButtonClosePressed", () => !Showing<GameUIShop>());

        // The gift box's next time is the server time plus the first delay.
        Call("GameControl ShowGiftBox", () => Showing<GameUIGiftBoxPopup>());
        Call("GameUIGiftBoxPopup OnButtonGiftBoxOpenPressed", () => Showing<GameUICoinsRewardPopup>());
        WaitFor(() => !Gifts.CanGetGift(), 5f);
        Assert.InRange(Player.GetGiftTimestamp() - Gifts.GetServerTime(), DataList.GiftTimers[0] - 5, DataList.GiftTimers[0]);
        Call("GameControl CloseGiftBoxPopup", () => !Showing<GameUICoinsRewardPopup>());
    }

    // A login on the day after the last one lengthens the streak; the data's first threshold (3 days) unlocks its achievement,
    // which is claimed once from the panel.
    // No code shows the daily login popup (GameControl.DailyLoginShow has no caller): the streak feeds the achievements only.
    [Fact]
    public void TheThirdLoginDayInARowUnlocksTheStreakAchievementWhoseClaimPaysOnce()
    {
        StartInMenuOffline();
        PlayerAchievement unlocked = null;
        for (int streak = 2; streak <= 3; streak++)
        {
            Assert.False(Singleton<GameData>.Instance.GetPlayerAchievement(ref unlocked, "DailyLogin1") && unlocked.IsAchieved, "unlocked at a streak of " + (streak - 1));
            Player.LoginTimeStamp = (TimeStamp.Yesterday + 60).ToString();
            Singleton<PlayerDataManager>.Instance.Save();
            Restart(keepPrefs: true);
            PlayOffline();
            WaitFor(() => Showing<GameUISideMenu>() && !GameUIManager.IsAnimating, 10f);
        }
        Assert.False(Showing<GameUIDailyLogin>());
        Call("GameControl Achievements", () => Showing<GameUIAchievements>());
        AchievementElement element = Object.FindObjectsOfType<AchievementElement>().First(e => (Field(e, "achievement") as PlayerAchievement)?.AchievementID == "DailyLogin1");
        PlayerAchievement achievement = (PlayerAchievement)Field(element, "achievement");
        Assert.True(achievement.IsAchieved);
        int coins = Player.Coins;
        int reward = Singleton<GameData>.Instance.achievementData.headerProperty.SelectMany(h => h.achievementProperty).First(a => a.achievementID == "DailyLogin1").achievementCoinReward;
        element.OnButtonClaimRewardPressed();
        element.OnButtonClaimRewardPressed();
        Assert.True(achievement.IsClaimed);
        Assert.Equal(coins + reward, (int)Player.Coins);
    }

    // Offline the device clock sets the next gift time two seconds after a box opens, and counts the box once.
    // The first mission offer is the coin collection pair; accepting one tracks it, a run that meets it succeeds,
    // and the banner's reward button pays its coins in the coin popup once.
    [Fact]
    public void OfflineTheGiftBoxTimesItsNextBoxAndAMissionIsOfferedAcceptedCompletedAndRewarded()
    {
        StartInMenuOffline();
        Assert.True(Gifts.CanGetGift());
        Call("GameControl ShowGiftBox", () => Showing<GameUIGiftBoxPopup>());
        Call("GameUIGiftBoxPopup OnButtonGiftBoxOpenPressed", () => Showing<GameUICoinsRewardPopup>());
        WaitFor(() => !Gifts.CanGetGift(), 5f);
        Assert.InRange(Player.GetGiftTimestamp() - TimeStamp.Now, DataList.GiftTimers[0] - 10, DataList.GiftTimers[0]);
        // A server time that arrives after that counts the box no second time.
        Gifts.serverTime = TimeStamp.Now.ToString();
        Gifts.getServerTime = true;
        EngineHost.Execute("wait 0.5");
        Assert.Equal(1, (int)Player.GiftBoxesCount);
        Call("GameControl CloseGiftBoxPopup", () => !Showing<GameUICoinsRewardPopup>());

        PlayerStatus easy = Player.Statuses.Find(x => x.StatusID == "PendingMissionIDEasy");
        Assert.Equal("CollectCoins1", easy.Value.ToString());
        Call("GameControl SetupMissionAndUpdate CollectCoins1", () => Player.Missions.Exists(m => m.MissionID == "CollectCoins1"));
        MissionManager missions = Singleton<MissionManager>.Instance;
        Assert.Contains(missions.eventList, m => m.missionID == "CollectCoins1");

        missions.CheckOnPlayerCrash(null, null, null, new GameplayData { coinsCollected = 60 });
        missions.CheckAllMissionSuccessful();
        Assert.False(Player.Missions.Find(m => m.MissionID == "CollectCoins1").IsSuccess);
        missions.CheckOnPlayerCrash(null, null, null, new GameplayData { coinsCollected = 40 });
        missions.CheckAllMissionSuccessful();
        Assert.True(Player.Missions.Find(m => m.MissionID == "CollectCoins1").IsSuccess);
        Assert.DoesNotContain(missions.eventList, m => m.missionID == "CollectCoins1");

        int coins = Player.Coins;
        Call("GameControl MissionGetLastReward", () => Showing<GameUICoinsRewardPopup>());
        Assert.Equal(coins + 50, (int)Player.Coins);
        Assert.DoesNotContain(Player.Missions, m => m.MissionID == "CollectCoins1");
        Call("GameControl CloseMissionRewardPopup", () => !Showing<GameUICoinsRewardPopup>());
        EngineHost.Execute("call GameControl MissionGetLastReward");
        Assert.Equal(coins + 50, (int)Player.Coins);
    }
}
