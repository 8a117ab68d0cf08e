// The game scene's menus through the calls their buttons make: shop, recruit with the no-coins
// popup, selling a plane, music select, language, gift box.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    static PlayerSaveData Player => Singleton<PlayerDataManager>.Instance.playerData;

    static bool Showing<T>() where T : MonoBehaviour
    {
        T panel = Object.FindObjectOfType<T>();
        return panel != null && (bool)typeof(T).GetProperty("IsShowing").GetValue(panel);
    }

    static void Call(string line, Func<bool> until)
    {
        EngineHost.Execute("call " + line);
        WaitFor(() => until() && !GameUIManager.IsAnimating, 5f);
    }

    // A first start plays the tutorial; finishing it and starting again (offline) opens the main menu.
    void StartInMenu()
    {
        Begin(serverUp: false);
        PlayOffline();
        EngineHost.Execute("wait 1");
        EngineHost.Execute("call GameControl FinishTutorial");
        EngineHost.Execute("wait 0.5");
        RestartOffline();
        WaitFor(() => Showing<GameUISideMenu>(), 10f);
        EngineHost.Execute("wait 0.5");
    }

    void RestartOffline()
    {
        Restart(keepPrefs: true);
        PlayOffline();
    }

    // The offline popup asks once a process; the game scene follows.
    static void PlayOffline()
    {
        WaitFor(() => Object.FindObjectOfType<GameControl>() != null || Showing<GameUIOfflinePopup>(), 30f);
        EngineHost.Execute("wait 1");
        if (Showing<GameUIOfflinePopup>()) EngineHost.Execute("call GameUIOfflinePopup OnButtonPlayOfflinePressed");
        WaitFor(() => Object.FindObjectOfType<GameControl>() != null, 30f);
    }

    [Fact]
    public void ShopOpensAndClosesFromTheSideMenu()
    {
        StartInMenu();
        Call("GameUISideMenu OnButtonShopPressed", () => Showing<GameUIShop>());
        Assert.False(Showing<GameUIStart>());
        Call("GameUIShop OnButtonClosePressed", () => !Showing<GameUIShop>());
        Assert.True(Showing<GameUIStart>());
    }

    [Fact]
    public void BuyingGemsWithoutPaymentGrantsNothing()
    {
        StartInMenu();
        Call("GameControl Shop", () => Showing<GameUIShop>());
        int gems = Player.Gems;
        GameUI<GameUIShop>.Instance.OnButtonPurchasePressed(GameUI<GameUIShop>.Instance.products[0]);
        EngineHost.Execute("wait 1");
        Assert.Equal(gems, (int)Player.Gems);
    }

    [Fact]
    public void RecruitWithoutCoinsShowsTheNoCoinsPopupThenDrawsAPlane()
    {
        StartInMenu();
        Call("GameControl PlaneInventory", () => Showing<GameUIPlaneInventory>());
        Call("GameUIPlaneInventory OnButtonRecruitPressed", () => Showing<GameUIRecruitPanel>());
        Player.Coins = Singleton<GachaponGiftManager>.Instance.GetGachaponPrize() - 1;
        Call("GameUIRecruitPanel OnButtonBuyStandardPressed", () => Showing<GameUINoCoinsPopUp>());
        Assert.Equal(GameUINoCoinsPopUp.CurrentScreen.Recruit, GameUI<GameUINoCoinsPopUp>.Instance.currentScreen);
        Call("GameUINoCoinsPopUp OnButtonOkayPressed", () => !Showing<GameUINoCoinsPopUp>());

        Player.Coins = 1000;
        int planes = Player.PlaneList.Count;
        Call("GameUIRecruitPanel OnButtonBuyStandardPressed", () => Showing<GameUIPlaneDetails>());
        Assert.Equal(planes + 1, Player.PlaneList.Count);
        Assert.Equal(1000 - Singleton<GachaponGiftManager>.Instance.GetGachaponPrize(), (int)Player.Coins);
    }

    [Fact]
    public void SellingAPlaneFromItsDetailsPaysItsPrice()
    {
        StartInMenu();
        Player.PlaneList.Add(new PlayerPlane { PlaneID = Player.PlaneList[0].PlaneID });
        int coins = Player.Coins;
        PlayerPlane sold = Player.PlaneList[Player.PlaneList.Count - 1];
        Call("GameControl PlaneInventory", () => Showing<GameUIPlaneInventory>());
        GameUI<GameUIPlaneInventory>.Instance.planeList.GetComponentsInChildren<PlaneInventoryElement>()[Player.PlaneList.Count - 1].OnButtonDetailsClick();
        WaitFor(() => Showing<GameUIPlaneDetails>());
        EngineHost.Execute("wait 0.3");
        Call("GameUIPlaneDetails OnButtonSellPressed", () => Showing<GameUIPlaneSellConfirmation>());
        Call("GameUIPlaneSellConfirmation OnButtonOkayPressed", () => !Showing<GameUIPlaneSellConfirmation>());
        Assert.DoesNotContain(sold, Player.PlaneList);
        Assert.Equal(coins + DataList.PlaneSellPrice, (int)Player.Coins);
    }

    [Fact]
    public void MusicSelectTurnsTheChosenTrackOn()
    {
        StartInMenu();
        var option = Singleton<GameOption>.Instance.optionProperty;
        Call("GameControl Option", () => Showing<GameUIOption>());
        if (option.OptionBGM) Call("GameUIOption OnButtonBGMPressed", () => !option.OptionBGM);
        Call("GameUIOption OnButtonBGMPressed", () => Showing<GameUIMusicSelect>());
        Call("GameUIMusicSelect OnButtonTrack2Pressed", () => !Showing<GameUIMusicSelect>());
        Assert.True(option.OptionBGM);
        Assert.Equal(2, option.OptionBGMID);
        Assert.Equal("Gameplay2", SoundManager.LastBGM);
    }

    static string[] Texts<T>() where T : Component =>
        Object.FindObjectOfType<T>().GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();

    [Fact]
    public void SwitchingTheLanguageRelabelsTheMenusAndIsKeptAfterARestart()
    {
        StartInMenu();
        Call("GameControl Option", () => Showing<GameUIOption>());
        Assert.Contains("Music", Texts<GameUIOption>());
        Call("GameUIOption OnButtonLocalizationPressed", () => Showing<GameUILocalization>());
        Call("GameUILocalization OnButtonLocalizationES", () => Texts<GameUIOption>().Contains("Música"));
        Assert.Equal("ES", ((UISprite)typeof(GameUIOption).GetField("_flags", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameUI<GameUIOption>.Instance)).spriteName);
        Call("GameUILocalization OnButtonClosePressed", () => !Showing<GameUILocalization>());
        RestartOffline();
        WaitFor(() => Showing<GameUISideMenu>(), 10f);
        Call("GameControl Option", () => Showing<GameUIOption>());
        Assert.Contains("Música", Texts<GameUIOption>());
    }

    [Fact]
    public void TheGiftBoxPaysTheFirstPrizeInACoinPopup()
    {
        StartInMenu();
        int coins = Player.Coins;
        Call("GameControl ShowGiftBox", () => Showing<GameUIGiftBoxPopup>());
        Call("GameUIGiftBoxPopup OnButtonGiftBoxOpenPressed", () => Showing<GameUICoinsRewardPopup>());
        Assert.Equal(coins + DataList.FirstSessionGiftPrize, (int)Player.Coins);
        Call("GameControl CloseGiftBoxPopup", () => !Showing<GameUICoinsRewardPopup>());
    }
}
