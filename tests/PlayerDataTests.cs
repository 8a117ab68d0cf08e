// The player's data jobs: the first save, a save kept across starts, the daily login and its clock check.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerDataTests : GameTest
{
    static PlayerStatus Status(string id)
    {
        PlayerStatus status = null;
        GameData.Instance.GetPlayerStatus(ref status, id);
        return status;
    }

    // Quits once the menus are still, then starts again on the same device, offline as before, and waits for the game scene.
    void QuitAndStartAgain()
    {
        WaitFor(() => !GameUIManager.IsAnimating);
        EngineHost.Execute("quit");
        Restart(keepPrefs: true);
        WaitFor(() => Object.FindObjectOfType<GameUIOfflinePopup>() != null && GameUI<GameUIOfflinePopup>.Instance.IsShowing && !GameUIManager.IsAnimating, 30f);
        EngineHost.Execute("call GameUIOfflinePopup OnButtonPlayOfflinePressed");
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1 && GameControl.Instance != null, 30f);
        EngineHost.Execute("wait 1");
    }

    [Fact]
    public void FirstStartCreatesTheStartingSave()
    {
        StartGame(serverUp: false);
        PlayerSaveData save = PlayerDataManager.Instance.playerData;
        Assert.Equal(200, (int)save.Coins);
        Assert.Equal(8, (int)save.Gems);
        Assert.Equal(0, save.PlaneList[0].PlaneID);
        Assert.Equal(save.PlaneList[0].ID, save.PlaneTeam[0]);
        Assert.Equal(GameManager.TutorialStageID, (int)save.Stage); // a first start flies the tutorial
        Assert.Contains(save.StageList, x => x.StageID == 1 && x.Stars == 0);
        Assert.Equal("TotalFly1", save.Missions[0].MissionID);
        Assert.True(PlayerPrefs.HasKey("PlayerSaveData"));
    }

    [Fact]
    public void CoinsAddedThroughTheConsoleAreKeptAfterQuit()
    {
        StartGame(serverUp: false);
        EngineHost.Execute("console addcoin 50");
        QuitAndStartAgain();
        Assert.Equal(250, (int)PlayerDataManager.Instance.playerData.Coins);
    }

    [Fact]
    public void DailyLoginCountsTheStreakAndFlagsAClockFromTheFuture()
    {
        StartGame(serverUp: false);
        Assert.Equal(1, (int)Status("DailyLogin").Value);
        EngineHost.Execute("console settimestampyesterday");
        QuitAndStartAgain();
        Assert.Equal(2, (int)Status("DailyLogin").Value);
        Assert.Null(Status("Cheater"));

        PlayerDataManager.Instance.playerData.LoginTimeStamp = (TimeStamp.Tomorrow + 86400).ToString();
        PlayerDataManager.Instance.Save();
        QuitAndStartAgain();
        Assert.True((bool)Status("Cheater").Value);
        Assert.Equal(2, (int)Status("DailyLogin").Value);
    }

    [Fact]
    public void ASaveUploadedByOneInstallIsTheSaveAnotherInstallDownloads()
    {
        StartGame();
        EngineHost.Execute("console addcoin 50");
        PlayerDataManager data = PlayerDataManager.Instance;
        string[] parts = { data.ConvertPlaneData(), data.ConvertStageData(), data.ConvertWorldData() };
        EngineHost.Execute("call GameData SaveToOnline");
        EngineHost.Execute("wait 2");

        Restart(keepPrefs: false);
        WaitFor(() => Object.FindObjectOfType<GameUIOnlineSave>() != null && GameUI<GameUIOnlineSave>.Instance.IsShowing && !GameUIManager.IsAnimating, 30f);
        EngineHost.Execute("call GameUIOnlineSave OnButtonPressed");
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1 && GameControl.Instance != null, 30f);
        data = PlayerDataManager.Instance;
        Assert.Equal(250, (int)data.playerData.Coins);
        Assert.Equal(parts, new[] { data.ConvertPlaneData(), data.ConvertStageData(), data.ConvertWorldData() });
    }
}
