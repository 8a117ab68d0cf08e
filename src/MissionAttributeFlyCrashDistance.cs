/*
 * Tracks a timed mission that counts crashes at or beyond a set distance, kept as a counter in
 * Values[0] of a PlayerMission record. Only OnPlayerCrash adds progress, one per qualifying crash,
 * however far past the threshold it happens. Setup, success marking, removal on failure and the
 * reload-or-placeholder pattern work as in the other missions. IsMissionSucceed compares the
 * counter with missionCrashCount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionAttributeFlyCrashDistance : MissionAttribute
{
	//------------------------------

	//Field
	public int missionCrashDistance;
	/// <summary>
	/// missionCrashDistance is the minimum run distance for a crash to count, and missionCrashCount
	/// is how many such crashes are needed.
	/// </summary>
	public int missionCrashCount;

	//------------------------------

	//Constructor
	public MissionAttributeFlyCrashDistance(string id, int reward, int time, int distance, int count)
	{
		missionID = id;
		missionRewardCoins = reward;
		missionRewardPlanes = null;
		missionTimeLength = time;
		//------------------------------
		missionCrashDistance = distance;
		missionCrashCount = count;
	}

	//------------------------------

	/*
	 * Mission Setup
	 */
	public override void OnMissionSetup()
	{
		// The deadline is now plus missionTimeLength, and the counter starts at 0.
		cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = (TimeStamp.Now + missionTimeLength).ToString(), Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };

		Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
		Singleton<PlayerDataManager>.Instance.Save();
	}

	/*
	 * Mission Succeed
	 */
	public override void OnMissionSucceed()
	{
		if (Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			if (!cacheMission.IsSuccess && !cacheMission.IsClaimed)
			{
				cacheMission.IsSuccess = true;
				Singleton<PlayerDataManager>.Instance.Save();
			}
		}

		Singleton<MissionManager>.Instance.GeneratePendingMission();
	}

	/*
	 * Mission Fail
	 */
	public override void OnMissionFailed()
	{
		if (Singleton<GameData>.Instance.RemovePlayerMission(missionID))
		{
			Singleton<PlayerDataManager>.Instance.Save();
		}

		Singleton<MissionManager>.Instance.GeneratePendingMission();
	}

	/*
	 * Gameplay Update
	 */
	public override void OnPlayerCrash(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		// Crashes after the deadline, or with no stored record, are ignored, and this check also
		// reloads cacheMission.
		if (!IsMissionInProgress())
			return;

		// With a threshold of 500, a crash at distance 620 adds 1 and one at 499 adds nothing.
		if (gameplayData.distance >= missionCrashDistance)
		{
			//Qualifying crash count
			if (cacheMission.Values.Count == 0)
				cacheMission.Values.Add(0);

			cacheMission.Values[0] = ((int)cacheMission.Values[0] + 1);

			Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
			Singleton<PlayerDataManager>.Instance.Save();
		}
	}

	/*
	 * Mission Condition
	 */
	public override bool IsMissionInProgress()
	{
		// Only a positive deadline still ahead of the current time counts as in progress.
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		if (cacheMission.GetTimeStamp() > 0)
			return ((TimeStamp.Now < cacheMission.GetTimeStamp()) ? true : false);

		//Default false
		return false;
	}

	/// <summary>
	/// Needs at least one counter entry and a value at or above missionCrashCount.
	/// </summary>
	public override bool IsMissionSucceed()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		//Player's value >= target value, mission success
		return (((cacheMission.Values.Count > 0) && ((int)cacheMission.Values[0] >= missionCrashCount)) ? true : false);
	}

	/// <summary>
	/// Shares the MISSION_DESC_TIMES text with the fly-without-crash mission, passing the count and
	/// the goal.
	/// </summary>
	public override string ToString()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		return GarnoviaLocalization.Get("MISSION_DESC_TIMES", (cacheMission.Values.Count > 0 ? cacheMission.Values[0].ToString() : "0"), missionCrashCount.ToString());
	}

	/// <summary>
	/// Reads the cached counter without reloading, so an earlier reload must have filled
	/// cacheMission.
	/// </summary>
	public override float GetCurrentProgress()
	{
		return Convert.ToSingle(cacheMission.Values[0]);
	}

	public override float GetGoalProgress()
	{
		return Convert.ToSingle(missionCrashCount);
	}
}
