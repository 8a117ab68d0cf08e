// The shared start of the job tests.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Starts the program for a test as a player would: a fresh data folder, the stand-in server on a free
/// local port that the start's setting points at, both scenes registered and the loading scene booted.</summary>
public abstract class GameTest : IDisposable
{
    protected ServerStandIn.Server server;
    protected string Dir => dir;
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-net-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>A fresh engine and data folder; the stand-in server on a free local port that the start's setting points at.</summary>
    protected void Begin(bool serverUp = true, string version = "1.0.0.0")
    {
        NewProgram();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(dir, "game"));
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        server = new ServerStandIn.Server(port, Path.Combine(dir, "players.json"), version, "1:1");
        if (serverUp) server.Start();
        Scenes.Register();
        EngineHost.Boot();
    }

    public void Dispose()
    {
        if (server != null) try { server.Stop(); } catch (Exception) { }
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
    }

    /// <summary>A new start of the game on the same device (a new install drops its PlayerPrefs), the server going on.</summary>
    protected void Restart(bool keepPrefs)
    {
        NewProgram();
        if (!keepPrefs) foreach (string f in Directory.GetFiles(Path.Combine(dir, "game"))) if (!f.EndsWith("device-id")) File.Delete(f);
        Scenes.Register();
        EngineHost.Boot();
    }

    /// <summary>A new run of the program: the engine reset, and the UI kit's static count of moving panels back at none.</summary>
    static void NewProgram()
    {
        EngineHost.Reset();
        typeof(GameUIManager).GetField("_uianim", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0);
    }

    protected static void WaitFor(Func<bool> done, float seconds = 15f)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) EngineHost.Execute("wait 0.1");
        Assert.True(done());
    }

    /// <summary>Boots and waits until the game scene has come up and its menus have started.</summary>
    protected void StartGame(bool serverUp = true)
    {
        Begin(serverUp);
        if (!serverUp)
        {
            WaitFor(() => Object.FindObjectOfType<GameUIOfflinePopup>() != null && GameUI<GameUIOfflinePopup>.Instance.IsShowing && !GameUIManager.IsAnimating, 30f);
            EngineHost.Execute("call GameUIOfflinePopup OnButtonPlayOfflinePressed");
        }
        WaitFor(() => SceneManager.GetActiveScene().buildIndex == 1 && GameControl.Instance != null, 30f);
        EngineHost.Execute("wait 1");
    }

    /// <summary>Online: a first start whose tutorial is marked finished, then a new start that takes the online save into the main menu.</summary>
    protected void StartInMainMenu()
    {
        StartGame();
        EngineHost.Execute("call GameControl FinishTutorial");
        WaitFor(() => File.ReadAllText(Path.Combine(dir, "players.json")).Contains("FinishedTutorial\\\",\\\"Value\\\":true"));
        Restart(keepPrefs: true);
        WaitFor(() => Object.FindObjectOfType<GameUIOnlineSave>()?.IsShowing == true && !GameUIManager.IsAnimating, 30f);
        EngineHost.Execute("call GameUIOnlineSave OnButtonPressed");
        WaitFor(() => Object.FindObjectOfType<GameUIStart>()?.IsShowing == true && !GameUIManager.IsAnimating, 30f);
    }

    /// <summary>What the game printed while the action ran (the engine's Application.OpenURL logs the URL, `show` lists the panels).</summary>
    protected static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>An inspector field of the object, public or private.</summary>
    protected static object Field(object target, string name) =>
        target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);

    protected static PlayerSaveData Player => Singleton<PlayerDataManager>.Instance.playerData;

    protected static bool Showing<T>() where T : MonoBehaviour
    {
        T panel = Object.FindObjectOfType<T>();
        return panel != null && panel.gameObject.activeInHierarchy && (bool)typeof(T).GetProperty("IsShowing").GetValue(panel);
    }

    /// <summary>A button press once no panel moves (panels drop taps while they move), then a wait until it took effect.</summary>
    protected static void Call(string line, Func<bool> until, float seconds = 10f)
    {
        WaitFor(() => !GameUIManager.IsAnimating);
        EngineHost.Execute("call " + line);
        try { WaitFor(() => until() && !GameUIManager.IsAnimating, seconds); } catch { Scenes.Show(""); throw; }
    }

    /// <summary>The offline popup asks once a process; the game scene follows.</summary>
    protected static void PlayOffline()
    {
        WaitFor(() => Object.FindObjectOfType<GameControl>() != null || Showing<GameUIOfflinePopup>(), 30f);
        EngineHost.Execute("wait 1");
        if (Showing<GameUIOfflinePopup>()) EngineHost.Execute("call GameUIOfflinePopup OnButtonPlayOfflinePressed");
        WaitFor(() => Object.FindObjectOfType<GameControl>() != null, 30f);
        EngineHost.Execute("wait 1");
    }

    /// <summary>Offline: a first start plays the tutorial; finishing it and starting again opens the main menu.</summary>
    protected void StartInMenuOffline()
    {
        Begin(serverUp: false);
        PlayOffline();
        EngineHost.Execute("call GameControl FinishTutorial");
        EngineHost.Execute("wait 0.5");
        Restart(keepPrefs: true);
        PlayOffline();
        WaitFor(() => Showing<GameUISideMenu>() && !GameUIManager.IsAnimating, 10f);
    }
}
