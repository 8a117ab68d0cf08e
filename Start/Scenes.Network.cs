// The network part of the loading scene: the game server's client (ConnectionManager with ArkNet and its task queue),
// the version, maintenance and reachability checks, and the loading panels. The managers live on into the game scene.
// Settings pointing outside go to this machine: GAME_SERVER_PORT (and GAME_SERVER_HOST) give the game server's address,
// as for the server stand-in; discovery and the maintenance flags ask GAME_SERVICES_URL (default http://localhost:6970),
// where nothing answers unless one runs, so the discovery falls back to BuildSettings' address and there is no maintenance.
using System;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static partial class Scenes
{
    static string Env(string name, string fallback)
    {
        string v = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(v) ? fallback : v;
    }

    static partial void LoadingNetwork()
    {
        string services = Env("GAME_SERVICES_URL", "http://localhost:6970").TrimEnd('/');
        MelbeRix.DiscoveryService.connectionStrPrefix = services + "/game-discovery/";

        var connection = LivesOn(Make<ConnectionManager>("ConnectionManager"));
        UnityEngine.Object.Destroy(connection.arknetTaskQueue.gameObject); // ArkNet's own queue (RequireComponent) serves
        connection.arknetTaskQueue = connection.arknet.GetComponent<ArkNetTaskQueue>();
        JObject build = JObject.Parse(Resources.Load<TextAsset>("BuildSettings").text);
        string host = Env("GAME_SERVER_HOST", null);
        if (host != null) { build["IPv4"] = host; build["IPv6"] = host; }
        build["Port"] = int.Parse(Env("GAME_SERVER_PORT", (string)build["Port"] ?? "6969"));
        connection.addressJson = new TextAsset(build.ToString());

        LivesOn(Make<MaintenanceControl>("MaintenanceControl"));
        var ability = LivesOn(Make<NetworkAbility>("NetworkAbility"));
        SetField(ability, "pingAddress", Env("GAME_PING_ADDRESS", "127.0.0.1"));
        LoadingFlow(services);
    }

    static partial void LoadingFlow(string services);
    static partial void LoadingFlowPanels(Transform root);

    static partial void LoadingPanels()
    {
        Transform root = new GameObject("LoadingUI").transform;
        Panel(Make<GameUIIntro>("GameUIIntro", root), "groupLogo");
        Panel(Make<GameUILoadingBar>("GameUILoadingBar", root), "groupUICenter", "groupUITopLeft", "groupUIBottom");
        Panel(Make<GameUILoadingModal>("GameUILoadingModal", root), "groupUI");
        Panel(Make<GameUIAlert>("GameUIAlert", root), "groupUI", "groupCollider");
        Panel(Make<GameUIConfilm>("GameUIConfilm", root), "groupUI", "groupCollider");
        Panel(Make<GameUILoader>("GameUILoader", root), "groupUI", "groupCollider");
        Panel(Make<GameUIOnlineSave>("GameUIOnlineSave", root), "groupUI", "groupCollider");
        LoadingFlowPanels(root);
    }

    static T LivesOn<T>(T component) where T : Component
    {
        if (component.GetComponent<DontDestroyOnLoad>() == null) component.gameObject.AddComponent<DontDestroyOnLoad>();
        return component;
    }

    static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A panel as its prefab has it: hidden groups, and a label for each localized text.</summary>
    static T Panel<T>(T panel, params string[] hiddenGroups) where T : Component
    {
        foreach (string g in hiddenGroups)
            ((GameObject)panel.GetType().GetField(g, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(panel)).SetActive(false);
        foreach (FieldInfo f in panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            if (f.FieldType == typeof(LocalizationNode) && f.GetValue(panel) == null)
            {
                var go = new GameObject(f.Name);
                go.transform.SetParent(FirstGroup(panel, hiddenGroups), false);
                go.AddComponent<UILabel>();
                var node = go.AddComponent<LocalizationNodeNGUI>();
                node.settings = new LocalizationAttributeNGUI[0];
                f.SetValue(panel, node);
            }
        return panel;
    }

    static Transform FirstGroup(Component panel, string[] groups)
    {
        return groups.Length == 0 ? panel.transform : ((GameObject)panel.GetType().GetField(groups[0], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(panel)).transform;
    }
}
