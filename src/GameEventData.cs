using System.Collections.Generic;
using UnityEngine;

public class GameEventData : MonoBehaviour
{
    public bool isOnEvent { get; private set; }

    bool isInit;
    GameData gameData;

    public int christmasWorldID = 20001;

    List<NewWorldProperty> worldPropertyList = new List<NewWorldProperty>();

    void Awake()
    {
        Singleton<GameEventData>.Instance = this;
    }

    public void Initialize(Dictionary<string, object> dict)
    {
        if (isInit) return;

        gameData = Singleton<GameData>.Instance;
        isOnEvent = false;

        worldPropertyList.Clear();

        foreach (var kv in dict)
        {
            if (kv.Key == "xmas" && (bool)kv.Value)
            {
                gameData.SetSessionValue("EventWorld", true);
                worldPropertyList.Add(gameData.FindWorldProperty(x => x.WorldID == christmasWorldID));
                gameData.AddPlayerWorld(new PlayerWorld { WorldID = christmasWorldID });
                gameData.AddPlayerStage(new PlayerStage { StageID = christmasWorldID, IsNew = true });
            }
        }

        Singleton<GameData>.Instance.Save();

        if (worldPropertyList.Count > 0)
        {
            isOnEvent = true;
            GameUI<GameUIStageSelection>.Instance.SetupEvent(worldPropertyList);
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
        }

        isInit = true;
    }
}
