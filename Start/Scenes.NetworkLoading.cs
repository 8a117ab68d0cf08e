// The loading scene's sequence: GameServer, LoadingManager (game scene next, its version check, the maintenance flags
// asked at this machine) and the offline popup; they live on into the game scene. Joins the build (Start.csproj) once
// GameServer and LoadingManager compile.
using UnityEngine;

public static partial class Scenes
{
    static partial void LoadingFlow(string services)
    {
        LivesOn(Make<GameServer>("GameServer"));
        var loading = LivesOn(Make<LoadingManager>("LoadingManager"));
        SetField(loading, "sceneID", 1);
        loading.maintenanceGlobalURL = services + "/global/maintenance.txt";
        loading.maintenanceGameURL = services + "/game/maintenance.txt";
    }

    static partial void LoadingFlowPanels(Transform root)
    {
        Panel(Make<GameUIOfflinePopup>("GameUIOfflinePopup", root), "groupUI", "groupCollider");
    }
}
