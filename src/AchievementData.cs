// The achievement table (an inspector-filled asset of GameData): one header per PlayerStatus, each with its tiers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementData : ScriptableObject
{
	public List<AchievementHeaderProperty> headerProperty;
}

[Serializable]
public class AchievementHeaderProperty
{
	public string headerStatus;
	public string headerNameKey;
	public string headerProgressKey;
	public AchievementDisplayFormat displayFormat;
	public List<AchievementProperty> achievementProperty;
}

[Serializable]
public class AchievementProperty
{
	public string achievementID;
	public string achievementNameKey;
	public int achievementParam;
	public int achievementCoinReward;
}
