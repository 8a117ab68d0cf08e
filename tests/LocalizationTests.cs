using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void SwitchedLanguageChangesTextsAndIsKeptForTheNextStart()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "loc-" + Guid.NewGuid().ToString("N")));
        EngineHost.Reset();

        GarnoviaLocalization.SwitchLanguage(LanguageCode.EN);
        Assert.Equal("Resume", GarnoviaLocalization.Get("PAUSE_RESUME"));

        GarnoviaLocalization.SwitchLanguage(LanguageCode.FR);
        Assert.Equal("Reprendre", GarnoviaLocalization.Get("PAUSE_RESUME"));
        // A key the French table lacks falls back to English; an unknown key reads as empty.
        Assert.Equal("Sell this plane for 50 coins?", GarnoviaLocalization.Get("PLANE_SELL_CONFIRMATION", "50"));
        Assert.Equal(string.Empty, GarnoviaLocalization.Get("NO_SUCH_KEY"));

        EngineHost.Reset();
        Scenes.Register();
        EngineHost.Boot();
        Assert.Equal(LanguageCode.FR, Language.CurrentLanguage());
        Assert.Equal("Reprendre", GarnoviaLocalization.Get("PAUSE_RESUME"));
    }
}
