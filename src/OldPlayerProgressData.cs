using System.Collections.Generic;

public class OldPlayerProgressData{

	public Dictionary<string, byte[][]> StageList;
    public Dictionary<string, string> StageUDID;

    public Dictionary<string, MissionStruct> Mission;
    public List<MissionRewardStruct> MissionReward;

	public OldPlayerProgressData ()
    {
        StageList = new Dictionary<string, byte[][]>();
        StageUDID = new Dictionary<string, string>();

        Mission = new Dictionary<string, MissionStruct>();
        MissionReward = new List<MissionRewardStruct>();
    }
	
}

public struct MissionRewardStruct
{
    public int coins;
    public List<int> planeID;

    public MissionRewardStruct(int coinsAmount)
    {
        coins = coinsAmount;
        planeID = new List<int>();
    }

    public MissionRewardStruct(List<int> planesID)
    {
        coins = 0;
        planeID = new List<int>(planesID);
    }

    public MissionRewardStruct(int coinsAmount, List<int> planesID)
    {
        coins = coinsAmount;
        planeID = new List<int>(planesID);
    }
}
