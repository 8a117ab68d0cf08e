// The mission table (an inspector-filled asset of GameData) and its rows.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionData : ScriptableObject
{
	public List<MissionProperty> missionProperty;
}

[Serializable]
public class MissionProperty
{
	public string missionID;
	public string pairMissionID;
	public MissionType missionType;
	public MissionDifficulty missionDifficulty;
	public MissionMode missionMode;
	public string missionNameKey;
	public string[] missionNameValue;
	public int missionRewardCoinsAmount;
	public List<int> missionRewardPlaneID = new List<int>();
	public int missionTime;
	public int missionDistance;
	public int missionCount;

	/// <summary>
	/// Builds the tracker for this mission's type.
	/// </summary>
	public MissionAttribute GetAttribute()
	{
		switch (missionType)
		{
			case MissionType.CompleteDifferentQuestLevels: return new MissionAttributeCompleteLevels(missionID, missionRewardCoinsAmount, missionTime, missionCount);
			case MissionType.FlyTotalDistance: return new MissionAttributeFlyTotalDistance(missionID, missionRewardCoinsAmount, missionTime, missionDistance);
			case MissionType.CollectQuestItems: return new MissionAttributeCollectQuestItems(missionID, missionRewardCoinsAmount, missionTime, missionCount);
			case MissionType.CollectCoins: return new MissionAttributeCollectCoins(missionID, missionRewardCoinsAmount, missionTime, missionCount);
			case MissionType.FlyWithoutCrash: return new MissionAttributeFlyWithoutCrash(missionID, missionRewardCoinsAmount, missionTime, missionDistance, missionCount);
			case MissionType.FlyCrashDistance: return new MissionAttributeFlyCrashDistance(missionID, missionRewardCoinsAmount, missionTime, missionDistance, missionCount);
		}
		return null;
	}
}
