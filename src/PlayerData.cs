using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class UnobscuredPlayerData
{
    public int PlaneID;
    public int WorldID;
    public int StageID;
    public int Coins;
    public int Medals;
    public int Stars;

    public List<int> PlaneList;
    public List<int> WorldList;
    public Dictionary<string, int> StageList;
    public Dictionary<string, int> Status;
    public Dictionary<string, bool> Achievement;
    public Dictionary<string, bool> ClaimReward;

    public bool FinishedTutorial;

    public int LastLoginTimestamp;
    public int NextGiftTimestamp;


    public UnobscuredPlayerData()
    {
        PlaneID = 0;
        WorldID = 0;
        StageID = 1;
        Coins = 0;
        Medals = 0;
        Stars = 0;

        PlaneList = new List<int>();
        PlaneList.Add(0);

        WorldList = new List<int>();
        WorldList.Add(0);

        StageList = new Dictionary<string, int>();
        StageList.Add("1", 0);

        Status = new Dictionary<string, int>();

        Achievement = new Dictionary<string, bool>();

        ClaimReward = new Dictionary<string, bool>();

        FinishedTutorial = false;

        LastLoginTimestamp = 0;
        NextGiftTimestamp = 0;
    }

    public PlayerData Obscured()
    {
        return new PlayerData
        {
            PlaneID = PlaneID,
            WorldID = WorldID,
            StageID = StageID,
            Stars = Stars,
            Coins = Coins,
            Medals = Medals,

            PlaneList = new List<int>(this.PlaneList),
            WorldList = new List<int>(this.WorldList),
            StageList = new Dictionary<string, int>(this.StageList),
            Status = new Dictionary<string, int>(this.Status),
            Achievement = new Dictionary<string, bool>(this.Achievement),
            ClaimReward = new Dictionary<string, bool>(this.ClaimReward),

            FinishedTutorial = FinishedTutorial,

            LastLoginTimestamp = LastLoginTimestamp,
            NextGiftTimestamp = NextGiftTimestamp
        };
    }
}


public class PlayerData
{
    public ObscuredInt PlaneID;
    public ObscuredInt WorldID;
    public ObscuredInt StageID;
    public ObscuredInt Coins;
    public ObscuredInt Medals;
    public ObscuredInt Stars;

    public List<int> PlaneList;
    public List<int> WorldList;
    public Dictionary<string, int> StageList;
    public Dictionary<string, int> Status;
    public Dictionary<string, bool> Achievement;
    public Dictionary<string, bool> ClaimReward;

    public ObscuredBool FinishedTutorial;

    public ObscuredInt LastLoginTimestamp;
    public ObscuredInt NextGiftTimestamp;

    public PlayerData()
    {
        PlaneID = 0;
        WorldID = 0;
        StageID = 1;
        Coins = 0;
        Medals = 0;
        Stars = 0;

        PlaneList = new List<int>();
        PlaneList.Add(0);

        WorldList = new List<int>();
        WorldList.Add(0);

        StageList = new Dictionary<string, int>();
        StageList.Add("1", 0);

        Status = new Dictionary<string, int>();

        Achievement = new Dictionary<string, bool>();

        ClaimReward = new Dictionary<string, bool>();

        FinishedTutorial = false;

        LastLoginTimestamp = 0;
        NextGiftTimestamp = 0;
    }

    public UnobscuredPlayerData UnObscured()
    {
        return new UnobscuredPlayerData
        {
            PlaneID = PlaneID,
            WorldID = WorldID,
            StageID = StageID,
            Coins = Coins,
            Medals = Medals,
            Stars = Stars,

            PlaneList = new List<int>(this.PlaneList),
            WorldList = new List<int>(this.WorldList),
            StageList = new Dictionary<string, int>(this.StageList),
            Status = new Dictionary<string, int>(this.Status),
            Achievement = new Dictionary<string, bool>(this.Achievement),
            ClaimReward = new Dictionary<string, bool>(this.ClaimReward),

            FinishedTutorial = FinishedTutorial,

            LastLoginTimestamp = LastLoginTimestamp,
            NextGiftTimestamp = NextGiftTimestamp
        };
    }

}
