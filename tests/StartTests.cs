using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests
{
    [Fact]
    public void LoadingSceneComesUpAndRuns()
    {
        EngineHost.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        Scenes.Register();
        EngineHost.Boot();
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);

        EngineHost.Execute("wait 0.5");

        Assert.False(EngineHost.Quitting);
        Assert.True(Time.frameCount >= 20);
        Assert.NotNull(Object.FindObjectOfType<JalnovexFacebookAPI>());
    }
}
