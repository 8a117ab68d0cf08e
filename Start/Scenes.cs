// Composes the loading scene (build index 0) and the game scene (build index 1) from the game's
// real classes, with the inspector values and prefabs they need. Each part of the game adds its
// objects in a file of its own (Scenes.*.cs) through the partial methods below.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(0, "Loading", BuildLoading);
        EngineHost.RegisterScene(1, "Game", BuildGame);
        RegisterShow();
        RegisterConsole();
        RegisterPrefabs();
    }

    static void BuildLoading()
    {
        LoadingCore();
        LoadingNetwork();
        LoadingSdk();
        LoadingPanels();
        ResolveShared();
    }

    static void BuildGame()
    {
        GameCore();
        GameSdk();
        GameGameplay();
        GamePanels();
        ResolveShared();
    }

    static partial void RegisterShow();
    static partial void RegisterConsole();
    static partial void RegisterPrefabs();
    static partial void LoadingCore();
    static partial void LoadingNetwork();
    static partial void LoadingSdk();
    static partial void LoadingPanels();
    static partial void GameCore();
    static partial void GameSdk();
    static partial void GameGameplay();
    static partial void GamePanels();
}
