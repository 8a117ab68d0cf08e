// The content tables' jobs: stage selection, the plane inventory, the achievements panel.
using System.Linq;
using UnityEngine;
using Xunit;

public class ContentTests : GameTest
{
    [Fact]
    public void StageSelectionHasWorldsAndStagesWithStarsAndLocks()
    {
        StartGame();
        GameData data = GameData.Instance;
        var worlds = data.worldData.WorldList.Where(x => !x.IsHideFromSelection).ToList();
        Assert.Equal(4, worlds.Count);
        Assert.All(worlds.SelectMany(w => w.StageLevelID), id => Assert.NotNull(data.FindStageProperty(x => x.StageID == id)));

        // Clearing stage 1 with every point gives three stars and opens stage 2; stage 3 stays locked.
        data.SetStageCleared(data.FindStageProperty(x => x.StageID == 1), 3, 120);
        PlayerStage stage = null;
        Assert.True(data.GetPlayerStage(ref stage, 1));
        Assert.Equal(3, stage.Stars);
        Assert.True(data.GetPlayerStage(ref stage, 2));
        Assert.Equal(0, stage.Stars);
        Assert.False(data.GetPlayerStage(ref stage, 3) && stage.Stars >= 0); // the stage map records it as locked when it first shows
        Assert.Equal(3, (int)PlayerDataManager.Instance.playerData.Stars);
    }

    [Fact]
    public void OwnedPlanesHaveTheirAttributes()
    {
        StartGame();
        PlayerPlane plane = PlayerDataManager.Instance.playerData.PlaneList[0];
        Assert.Equal(2, plane.Attributes.Length);
        Assert.Equal(PlaneAttributeType.FuelEfficiency, plane.Attributes[0].attribute);
        Assert.Equal(10f, plane.CalculateAttributeChance(PlaneAttributeType.FuelEfficiency));
        Assert.Equal(0f, plane.CalculateAttributeChance(PlaneAttributeType.ScorePerCoin));
        Assert.Equal("COMMON", plane.Rarity);
    }

    [Fact]
    public void AchievementHeadersTrackProgress()
    {
        StartGame();
        Assert.Equal(19, GameData.Instance.achievementData.headerProperty.Count);
        AchievementManager.Instance.UpdateResult(new GameplayData { bestDistance = 1200, crashCount = 1 },
            new GameplayWorldData { worldID = (int)GameControl.WorldIdentifier.Pyramids, distance = 1200, coins = 60, playtime = 30 });
        PlayerAchievement achievement = null;
        Assert.True(GameData.Instance.GetPlayerAchievement(ref achievement, "TotalFlown1"));
        Assert.True(achievement.IsAchieved);
        Assert.True(GameData.Instance.GetPlayerAchievement(ref achievement, "StagePyramids1"));
        Assert.True(achievement.IsAchieved);
        Assert.True(GameData.Instance.GetPlayerAchievement(ref achievement, "TotalFlown2"));
        Assert.False(achievement.IsAchieved);
    }
}
