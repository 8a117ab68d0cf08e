using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
    static string NewDataDir()
    {
        return Path.Combine(Path.GetTempPath(), "pdm-" + Guid.NewGuid().ToString("N"));
    }

    // One start of the program: both scenes registered, the loading scene loaded, a few seconds run
    // so that the game scene is in.
    static void Start(string dir)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.Boot();
        EngineHost.Execute("wait 3");
    }

    static PlayerStatus Status(string id)
    {
        PlayerStatus status = null;
        GameData.Instance.GetPlayerStatus(ref status, id);
        return status;
    }

    [Fact]
    public void FirstStartCreatesTheStartingSave()
    {
        Start(NewDataDir());
        PlayerSaveData save = PlayerDataManager.Instance.playerData;
        Assert.Equal(200, (int)save.Coins);
        Assert.Equal(8, (int)save.Gems);
        Assert.Equal(0, save.PlaneList[0].PlaneID);
        Assert.Equal(save.PlaneList[0].ID, save.PlaneTeam[0]);
        Assert.Equal(101, (int)save.Stage);
        Assert.Contains(save.StageList, x => x.StageID == 1 && x.Stars == 0);
        Assert.Equal("TotalFly1", save.Missions[0].MissionID);
        Assert.True(PlayerPrefs.HasKey("PlayerSaveData"));
    }

    [Fact]
    public void CoinsAddedThroughTheConsoleAreKeptAfterQuit()
    {
        string dir = NewDataDir();
        Start(dir);
        EngineHost.Execute("console addcoin 50");
        EngineHost.Execute("quit");
        Start(dir);
        Assert.Equal(250, (int)PlayerDataManager.Instance.playerData.Coins);
    }

    [Fact]
    public void DailyLoginCountsTheStreakAndFlagsAClockFromTheFuture()
    {
        string dir = NewDataDir();
        Start(dir);
        Assert.Equal(1, (int)Status("DailyLogin").Value);
        EngineHost.Execute("console settimestampyesterday");
        EngineHost.Execute("quit");

        Start(dir);
        Assert.Equal(2, (int)Status("DailyLogin").Value);
        Assert.Null(Status("Cheater"));
        PlayerDataManager.Instance.playerData.LoginTimeStamp = (TimeStamp.Tomorrow + 86400).ToString();
        PlayerDataManager.Instance.Save();
        EngineHost.Execute("quit");

        Start(dir);
        Assert.True((bool)Status("Cheater").Value);
        Assert.Equal(2, (int)Status("DailyLogin").Value);
    }
}
