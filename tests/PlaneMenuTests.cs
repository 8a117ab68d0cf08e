// The plane menus through the calls their buttons make: flight team and plane selection, level up and
// rank up by sacrificing planes, the upgrade effect.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlaneMenuTests : GameTest
{
    // The plane selection list's element for that plane, pressed.
    static void Pick(PlayerPlane plane, Func<bool> until)
    {
        WaitFor(() => Showing<GameUIPlaneSelection>() && !GameUIManager.IsAnimating, 5f);
        var all = GameUI<GameUIPlaneSelection>.Instance.planeList.GetComponentsInChildren<PlaneSelectorElement>(true);
        Assert.True(all.Any(e => e.PlaneElement == plane), all.Length + " " + string.Join(",", all.Select(e => e.PlaneElement?.ID + "/" + e.gameObject.activeInHierarchy)) + " want " + plane.ID + " list " + string.Join(",", Player.PlaneList.Select(x => x.ID)));
        GameUI<GameUIPlaneSelection>.Instance.planeList.GetComponentsInChildren<PlaneSelectorElement>().First(e => e.PlaneElement == plane).OnButtonSelectClick();
        WaitFor(() => until() && !GameUIManager.IsAnimating, 5f);
    }

    static bool DetailsButton(string name) =>
        ((GameObject)Field(GameUI<GameUIPlaneDetails>.Instance, name)).activeSelf;

    [Fact]
    public void FlightTeamLevelUpAndRankUpTakeTheChosenPlanes()
    {
        StartInMenuOffline();
        PlayerPlane main = Player.PlaneList[0];
        PlayerPlane teamed = new PlayerPlane { PlaneID = main.PlaneID }, twin = new PlayerPlane { PlaneID = main.PlaneID, Rank = main.Rank };
        Player.PlaneList.AddRange(new[] { teamed, twin });
        Player.Coins = 100000;
        Call("GameControl PlaneInventory", () => Showing<GameUIPlaneInventory>());
        Assert.Equal(Player.PlaneList, GameUI<GameUIPlaneInventory>.Instance.planeList.GetComponentsInChildren<PlaneInventoryElement>().Select(e => e.PlaneElement));
        Call("GameUIPlaneInventory OnButtonTeamPressed", () => Showing<GameUIFlightTeam>());
        GameUI<GameUIFlightTeam>.Instance.GetComponentsInChildren<FlightTeamElement>()[1].OnButtonSelectPressed();
        Pick(teamed, () => Showing<GameUIFlightTeam>());
        Assert.Equal(teamed.ID, Player.PlaneTeam[1]);
        Assert.Same(teamed, GameUI<GameUIFlightTeam>.Instance.GetComponentsInChildren<FlightTeamElement>()[1].PlaneElement);
        Call("GameUIFlightTeam OnButtonClosePressed", () => Showing<GameUIPlaneInventory>());

        GameUI<GameUIPlaneInventory>.Instance.planeList.GetComponentsInChildren<PlaneInventoryElement>()[0].OnButtonDetailsClick();
        WaitFor(() => Showing<GameUIPlaneDetails>() && !GameUIManager.IsAnimating);
        double xp = main.TotalExperienceCollected;
        Call("GameUIPlaneDetails OnButtonLevelUpPressed", () => Showing<GameUILevelUp>());
        PlaneLevelSacrificeElement slot = Object.FindObjectOfType<PlaneLevelSacrificeElement>();
        slot.OnButtonAddClick();
        Pick(teamed, () => Showing<GameUILevelUp>());
        slot.OnButtonAddClick(); // a filled slot empties, and shows no plane
        Assert.False(((UISprite)Field(slot, "planeSprite")).gameObject.activeSelf);
        slot.OnButtonAddClick();
        Pick(teamed, () => Showing<GameUILevelUp>());
        int price = GameUI<GameUILevelUp>.Instance.priceInCoins, gain = teamed.TotalExperienceCollected + 500;
        Player.Coins = 0;
        Call("GameUILevelUp OnButtonLevelUpPressed", () => Showing<GameUINoCoinsPopUp>());
        Assert.Equal(GameUINoCoinsPopUp.CurrentScreen.LevelUp, GameUI<GameUINoCoinsPopUp>.Instance.currentScreen);
        Assert.Contains(teamed, Player.PlaneList);
        Assert.Equal(xp, main.TotalExperienceCollected);
        Call("GameUINoCoinsPopUp OnButtonOkayPressed", () => !Showing<GameUINoCoinsPopUp>());
        Player.Coins = 100000;
        Call("GameUILevelUp OnButtonLevelUpPressed", () => Showing<GameUIPlaneUpgrade>());
        Assert.Equal(xp + gain, main.TotalExperienceCollected);
        Assert.Equal(100000 - price, (int)Player.Coins);
        Assert.DoesNotContain(teamed, Player.PlaneList);
        Assert.DoesNotContain(teamed.ID, Player.PlaneTeam);
        main.Level = main.LevelCap; // a plane at its level cap offers a rank up instead
        Call("GameUIPlaneUpgrade OnButtonClosePressed", () => Showing<GameUIPlaneDetails>());
        Assert.True(DetailsButton("buttonRankUp") && !DetailsButton("buttonLevelUp"));

        int rank = main.Rank;
        Call("GameUIPlaneDetails OnButtonRankUpPressed", () => Showing<GameUIRankUp>());
        Call("GameUIRankUp OnButtonRankUpPressed", () => Showing<GameUIRankUp>());
        Assert.Equal(rank, main.Rank);
        Object.FindObjectOfType<PlaneRankSacrificeElement>().OnButtonAddClick();
        Pick(twin, () => Showing<GameUIRankUp>());
        Call("GameUIRankUp OnButtonRankUpPressed", () => Showing<GameUIPlaneUpgrade>());
        Assert.Equal(Singleton<GameData>.Instance.planeData.PlaneList.Find(p => p.PlaneID == main.PlaneID).PlaneName, GameUI<GameUIPlaneUpgrade>.Instance.GetComponentInChildren<PlaneUpgradeEffect>().GetComponent<UISprite>().spriteName);
        Assert.Equal(rank + 1, main.Rank);
        Assert.DoesNotContain(twin, Player.PlaneList);
    }

    // A typed call reaches any card of a list by its place: the second inventory card opens the second plane.
    [Fact]
    public void TheSecondInventoryCardOpensTheSecondPlane()
    {
        StartInMenuOffline();
        EngineHost.Execute("console addplane 1");
        Call("GameControl PlaneInventory", () => Showing<GameUIPlaneInventory>());
        Call("PlaneInventoryElement#2 OnButtonDetailsClick", () => Showing<GameUIPlaneDetails>());
        Assert.Same(Player.PlaneList[1], GameUI<GameUIPlaneDetails>.Instance.plane);
    }
}
