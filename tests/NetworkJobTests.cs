// The loading scene's jobs against the stand-in server (GameTest.Begin starts it).
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NetworkJobTests : GameTest
{
    static void Call(string line)
    {
        WaitFor(() => !GameUIManager.IsAnimating);
        EngineHost.Execute("call " + line);
    }

    JObject Stored() => JObject.Parse(File.ReadAllText(Path.Combine(Dir, "players.json")));

    [Fact]
    public void FirstStartRegistersUploadsAndReachesTheGame()
    {
        Begin();
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1, 30f);
        JObject player = (JObject)Stored()["Players"][0];
        Assert.Equal(PlayerPrefs.GetString("PlayerToken"), (string)player["Token"]);
        Assert.Equal(6, ((JObject)player["Parts"]).Count);
    }

    [Fact]
    public void NewInstallLogsInAndOffersTheOnlineSave()
    {
        Begin();
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1, 30f);
        Restart(keepPrefs: false);
        WaitFor(() => Showing<GameUIOnlineSave>(), 30f);
        Call("GameUIOnlineSave OnButtonPressed");
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1, 15f);
        Assert.Equal(1, PlayerPrefs.GetInt("FreshInstall"));
    }

    [Fact]
    public void ServerDownShowsTheOfflinePopupAndPlayOfflineGoesOn()
    {
        Begin(serverUp: false);
        WaitFor(() => Showing<GameUIOfflinePopup>(), 30f);
        Call("GameUIOfflinePopup OnButtonTryAgainPressed");
        WaitFor(() => Showing<GameUIOfflinePopup>(), 15f);
        Call("GameUIOfflinePopup OnButtonPlayOfflinePressed");
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1, 15f);
        Assert.True(ConnectionManager.Instance.IsOfflineMode);
    }

    [Fact]
    public void NewerServerVersionShowsTheOutdatedAlert()
    {
        Begin(version: "1.0.1.0");
        WaitFor(() => Showing<GameUIAlert>(), 30f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ConsoleServerCommandsAnswer()
    {
        StartGame();
        var log = new StringWriter();
        System.Console.SetOut(log);
        EngineHost.Execute("console serversetnickname Pilot7");
        EngineHost.Execute("wait 1");
        EngineHost.Execute("console servergetnickname");
        EngineHost.Execute("wait 1");
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("Player name: Pilot7", log.ToString());
    }

    [Fact]
    public void LeaderboardTakesANicknameAndShowsTheTournamentBoard()
    {
        StartInMainMenu();
        Call("GameControl LeaderBoard");
        WaitFor(() => Showing<GameUILeaderBoard>());
        Call("playerName set_text Pilot7");
        Call("GameUILeaderBoard OnSubmitNameInputPressed");
        WaitFor(() => ((JArray)Stored()["Players"][0]["Scores"]).Count == 1);
        Assert.Equal("Pilot7", (string)Stored()["Players"][0]["Name"]);
        Call("GameUILeaderBoard OnButtonTournamentsRefreshPressed");
        WaitFor(() => GameServer.Instance.scoreboardTournamentData.Exists(x => x.isMe && x.name == "Pilot7" && x.rank == 1));
    }

    [Fact]
    public void AFinishedTournamentPhaseGivesItsReward()
    {
        StartInMainMenu();
        Call("GameControl LeaderBoard");
        WaitFor(() => Showing<GameUILeaderBoard>());
        Call("playerName set_text Pilot7");
        Call("GameUILeaderBoard OnSubmitNameInputPressed");
        WaitFor(() => ((JArray)Stored()["Players"][0]["Scores"]).Count == 1);
        int coins = PlayerDataManager.Instance.playerData.Coins;
        EngineHost.Execute("console endtournament");
        Call("GameControl LeaderBoardClose");
        WaitFor(() => Showing<GameUILeaderboardRewardPopup>());
        Assert.Equal(coins + DataList.TournamentReward1stPlace, (int)PlayerDataManager.Instance.playerData.Coins);
    }
}
