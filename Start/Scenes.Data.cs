// The data part of the scenes: the loading scene's GameSetup, PlayerDataManager and the managers that
// live on into the game scene (options, sound with its named clips, analytics), and the game scene's
// GameData with its tables loaded from src/Resources/Data.
using System;
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] musicClips = { "Gameplay1", "Gameplay2", "Gameplay3" };
    static readonly string[] soundClips = { "Accept", "Achievement", "AlarmSlow", "BoxOpen1", "BoxOpen2", "Button", "Buzzer", "Coin", "FanFare",
        "Firework", "Freeze", "GachaponNewPlane", "Portal", "RWOpen", "StageChange1", "StarStomp", "UnlockPlane", "ViviPlane", "WindZone" };

    static partial void LoadingCore()
    {
        Make<GameSetup>("GameSetup");
        Make<PlayerDataManager>("PlayerDataManager").gameObject.AddComponent<DontDestroyOnLoad>();
        Make<GameOption>("GameOption").gameObject.AddComponent<DontDestroyOnLoad>();
        SoundManager sound = Make<SoundManager>("SoundManager");
        sound.BGM = Array.ConvertAll(musicClips, n => new AudioClip(n, 120f));
        sound.SFX = Array.ConvertAll(soundClips, n => new AudioClip(n, 1f));
        sound.gameObject.AddComponent<DontDestroyOnLoad>();
        Make<GameAnalyticsManager>("GameAnalyticsManager").gameObject.AddComponent<DontDestroyOnLoad>();
    }

    static partial void GameCore()
    {
        // The game scene's script execution order: AchievementManager's Start loads the thresholds before GameData's Start checks the login.
        Make<AchievementManager>("AchievementManager");
        GameData data = Make<GameData>("GameData");
        data.worldData = Resources.Load<WorldData>("Data/WorldData");
        data.stageData = Resources.Load<StageData>("Data/StageData");
        data.planeData = Resources.Load<PlaneData>("Data/PlaneData");
        data.achievementData = Resources.Load<AchievementData>("Data/AchievementData");
        data.missionData = Resources.Load<MissionData>("Data/MissionData");
    }
}
