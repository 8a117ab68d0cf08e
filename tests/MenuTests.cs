// The game scene's menus through the calls their buttons make: shop, recruit with the no-coins
// popup, selling a plane, music select, language, gift box.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    void RestartOffline()
    {
        Restart(keepPrefs: true);
        PlayOffline();
    }

    [Fact]
    public void ShopOpensAndClosesFromTheSideMenu()
    {
        StartInMenuOffline();
        Call("GameUISideMenu OnButtonShopPressed", () => Showing<GameUIShop>());
        Assert.False(Showing<GameUIStart>());
        Call("GameUIShop OnButtonClosePressed", () => !Showing<GameUIShop>());
        Assert.True(Showing<GameUIStart>());
    }

    [Fact]
    public void BuyingGemsWithoutPaymentGrantsNothing()
    {
        StartInMenuOffline();
        Call("GameControl Shop", () => Showing<GameUIShop>());
        int gems = Player.Gems;
        GameUI<GameUIShop>.Instance.OnButtonPurchasePressed(GameUI<GameUIShop>.Instance.products[0]);
        EngineHost.Execute("wait 1");
        Assert.Equal(gems, (int)Player.Gems);
    }

    [Fact]
    public void RecruitWithoutCoinsShowsTheNoCoinsPopupThenDrawsAPlane()
    {
        StartInMenuOffline();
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
        StartInMenuOffline();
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
        StartInMenuOffline();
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
        StartInMenuOffline();
        Call("GameControl Option", () => Showing<GameUIOption>());
        Assert.Contains("Music", Texts<GameUIOption>());
        Call("GameUIOption OnButtonLocalizationPressed", () => Showing<GameUILocalization>());
        Call("GameUILocalization OnButtonLocalizationES", () => Texts<GameUIOption>().Contains("Música"));
        Assert.Equal("ES", ((UISprite)Field(GameUI<GameUIOption>.Instance, "_flags")).spriteName);
        Call("GameUILocalization OnButtonClosePressed", () => !Showing<GameUILocalization>());
        RestartOffline();
        WaitFor(() => Showing<GameUISideMenu>(), 10f);
        Call("GameControl Option", () => Showing<GameUIOption>());
        Assert.Contains("Música", Texts<GameUIOption>());
    }

    [Fact]
    public void TheGiftBoxPaysTheFirstPrizeInACoinPopup()
    {
        StartInMenuOffline();
        int coins = Player.Coins;
        Call("GameControl ShowGiftBox", () => Showing<GameUIGiftBoxPopup>());
        Call("GameUIGiftBoxPopup OnButtonGiftBoxOpenPressed", () => Showing<GameUICoinsRewardPopup>());
        Assert.Equal(coins + DataList.FirstSessionGiftPrize, (int)Player.Coins);
        Call("GameControl CloseGiftBoxPopup", () => !Showing<GameUICoinsRewardPopup>());
    }
}
