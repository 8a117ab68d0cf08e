// The flight jobs through GameControl: the tutorial, a survival run, a quest stage, pause.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlightTests : GameTest
{
    static GameManager Game => Singleton<GameManager>.Instance;
    static GameData Data => Singleton<GameData>.Instance;

    // A player's thumb: holds while the plane is low with its nose under 30 degrees, else lets go.
    static void Fly(Func<bool> done, float seconds = 20f)
    {
        for (float t = 0f; t < seconds && !done(); t += 0.05f)
        {
            NewPlaneController plane = Game.plane;
            float pitch = plane == null ? 0f : Mathf.DeltaAngle(0f, plane.transform.eulerAngles.z);
            bool low = plane != null && plane.transform.position.y + 0.25f * plane.GetComponent<Rigidbody2D>().velocity.y < 0.3f;
            EngineHost.Execute(low && pitch < 30f ? "press" : "release");
            EngineHost.Execute("wait 0.05");
        }
        EngineHost.Execute("release");
        Assert.True(done());
    }

    // What the typed `show` lists for the panels whose names hold the filter.
    static string Shown(string filter) => Printed(() => Scenes.Show(filter)).Replace(Environment.NewLine, "\n");

    // The player's save as written to the data folder.
    static JObject Saved() => JObject.Parse((string)JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json")))["PlayerSaveData"]);

    // The experience panel has counted the team's flight XP up and slid its Next button in.
    static bool ExperienceCounted()
    {
        GameUIResultExperience panel = GameUI<GameUIResultExperience>.Instance;
        var next = (Transform)Field(panel, "tButtonNext");
        return panel.IsShowing && next.localPosition.y > -96f;
    }

    // A fresh save starts in the tutorial: fly it to its finish, then through its result to the start menu.
    void FlyTheTutorialToTheMenu()
    {
        StartGame();
        Assert.True(Game.IsTutorial && Game.IsPlaying);
        string prompt = "\n  " + GarnoviaLocalization.Get("TUTORIAL_TAKEOFF") + "\n";
        Assert.Contains(prompt, Shown("GameUITutorial"));
        Call("GameUIInGame OnBeginGameTapped", () => Game.IsTakeOff);
        Assert.DoesNotContain(prompt, Shown("GameUITutorial"));
        Fly(() => Data.FinishedTutorial, 30f);
        WaitFor(ExperienceCounted);
        Call("GameUIResultExperience OnButtonClosePressed", () => Showing<GameUIResult>());
        Call("GameUIResult OnButtonNextPressed", () => Showing<GameUIStart>() && !Game.IsPlaying);
        Assert.DoesNotContain(prompt, Shown(""));
    }

    [Fact]
    public void SurvivalRunEndsInTheResurrectionOfferThenTheResultAndThePayout()
    {
        FlyTheTutorialToTheMenu();
        int wallet = Singleton<PlayerDataManager>.Instance.playerData.Coins;
        Call("GameUIStart OnButtonStartGamePressed", () => Game.IsPlaying && Game.gameMode == GameMode.Survival);
        Call("GameUIInGame OnBeginGameTapped", () => Game.IsTakeOff);
        Fly(() => Game.gameplayData.coinsCollected >= 3);
        int coins = Game.gameplayData.coinsCollected, stage = Game.stageProperty.StageID;
        WaitFor(() => Game.IsGameOver, 10f);
        WaitFor(() => Showing<GameUIResurrection>());
        string hud = Shown("GameUIInGame");
        Assert.Contains("\n  " + GarnoviaLocalization.Get("INGAME_SCORE") + "\n", hud);
        Assert.DoesNotContain(" / ", hud); // the quest's point counter
        Assert.False(((UILabel)Field(GameUI<GameUIInGame>.Instance, "distanceGoalLeft")).gameObject.activeInHierarchy);
        Assert.Contains("[GameUICurrency] GameUICurrency\n  " + coins + "\n", Shown("GameUICurrency"));
        Call("GameUIResurrection OnButtonClosePressed", ExperienceCounted);
        Call("GameUIResultExperience OnButtonClosePressed", () => Showing<GameUIResult>());
        Call("GameUIResult OnButtonNextPressed", () => Showing<GameUIStart>());
        Assert.Equal(wallet + coins, (int)Singleton<PlayerDataManager>.Instance.playerData.Coins);
        Assert.Equal(wallet + coins, (int)Saved()["Coins"]);
        Assert.Contains((JArray)Saved()["StageList"], x => (int)x["StageID"] == stage && (int)x["BestScore"] == Game.BestScore && Game.BestScore > 0);
    }

    [Fact]
    public void TutorialRunsOnAFreshSaveToItsFinishAndIsKept()
    {
        FlyTheTutorialToTheMenu();
        Assert.Contains((JArray)Saved()["Statuses"], x => (string)x["StatusID"] == "FinishedTutorial" && (bool)x["Value"]);
    }

    // The stage map's node of that stage, pressed once no panel moves.
    static void PressNode(int stageID)
    {
        WaitFor(() => Showing<GameUIStageSelection>() && !GameUIManager.IsAnimating);
        UnityEngine.Object.FindObjectsOfType<WorldStageSelection>().First(n => (int)Field(n, "stageID") == stageID).OnButtonNodePressed();
        EngineHost.Execute("wait 0.5");
    }

    [Fact]
    public void QuestStageFromTheMapReachesTheFinishRecordsItsStarsAndOpensTheNextStageOnTheMap()
    {
        FlyTheTutorialToTheMenu();
        Call("GameUISideMenu OnButtonWorldPressed", () => Showing<GameUIStageSelection>());
        PressNode(2);
        Assert.False(Game.IsPlaying); // still locked
        PressNode(1);
        WaitFor(() => Game.IsPlaying && Game.gameMode == GameMode.Quest);
        string hud = Shown("GameUIInGame");
        Assert.Contains("\n  0 / ", hud);
        Assert.Contains("\n  " + ((UILabel)Field(GameUI<GameUIInGame>.Instance, "distanceGoalLeft")).text + "\n", hud);
        Assert.DoesNotContain(GarnoviaLocalization.Get("INGAME_SCORE"), hud);
        Call("GameUIInGame OnBeginGameTapped", () => Game.IsTakeOff);
        Fly(() => Showing<GameUIFinish>(), 30f);
        PlayerStage stage = null, next = null;
        Assert.True(Data.GetPlayerStage(ref stage, 1) && Data.GetPlayerStage(ref next, 2));
        Assert.Equal(Data.CalculateStar(Game.stageProperty, Game.Point), stage.Stars);
        Assert.True(stage.Stars > 0 && next.Stars >= 0);
        Assert.Contains(((JArray)Saved()["StageList"]), x => (int)x["StageID"] == 1 && (int)x["Stars"] == stage.Stars);
        int stars = stage.Stars;
        EngineHost.Execute("console unlockallstage"); // opens the locked stages and keeps the stars earned
        Assert.Equal(stars, stage.Stars);
        Call("GameUIFinish OnButtonBackToWorldMapPressed", () => Showing<GameUIStageSelection>() && !Game.IsPlaying, 15f);
        PressNode(2);
        WaitFor(() => Game.IsPlaying && Game.stageProperty.StageID == 2);
    }

    [Fact]
    public void PauseResumeRestartAndExitDoWhatGameControlAsks()
    {
        FlyTheTutorialToTheMenu();
        Call("GameUIStart OnButtonStartGamePressed", () => Game.IsPlaying);
        Call("GameUIInGame OnBeginGameTapped", () => Game.IsTakeOff);
        Fly(() => Game.plane.transform.position.x > 5f);
        Call("GameUIInGame OnButtonPausePressed", () => Showing<GameUIPause>() && Game.IsPaused);
        float x = Game.plane.transform.position.x;
        EngineHost.Execute("wait 0.5");
        Assert.Equal(x, Game.plane.transform.position.x);
        Call("GameUIPause OnButtonResumePressed", () => !Game.IsPaused && Game.plane.transform.position.x > x);
        Call("GameUIInGame OnButtonPausePressed", () => Game.IsPaused);
        Call("GameUIPause OnButtonRestartPressed", () => !Game.IsPaused && Game.IsPlaying && !Game.IsTakeOff && Game.plane.transform.position.x < 1f);
        Call("GameUIInGame OnButtonPausePressed", () => Game.IsPaused);
        Call("GameUIPause OnButtonMenuPressed", () => Showing<GameUIStart>() && !Game.IsPlaying);
    }
}
