/*
 * Tracks a timed mission that counts runs reaching a minimum distance, stored as a counter in
 * Values[0] of a PlayerMission record. Finishing, crashing and leaving gameplay all go to
 * OnPlayerActiveEvent, so a long enough run counts once however it ends. Each hook and
 * OnPlayerActiveEvent call IsMissionInProgress, which reloads cacheMission before the counter is
 * changed and saved. Success compares the counter with missionCrashCount, and both outcome
 * handlers ask MissionManager for the next pending mission.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionAttributeFlyWithoutCrash : MissionAttribute
{
	//------------------------------

	//Field
	public int missionCrashDistance;
	/// <summary>
	/// missionCrashDistance is the distance a run must reach, and missionCrashCount is how many
	/// such runs complete the mission.
	/// </summary>
	public int missionCrashCount;

	//------------------------------

	//Constructor
	public MissionAttributeFlyWithoutCrash(string id, int reward, int time, int distance, int count)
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
		// Starts the counter at 0 with a deadline of now plus missionTimeLength.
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
			// Records already marked successful or claimed are left as they are.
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
		// The record is deleted on failure, and the save happens only if the deletion succeeded.
		if (Singleton<GameData>.Instance.RemovePlayerMission(missionID))
		{
			Singleton<PlayerDataManager>.Instance.Save();
		}

		Singleton<MissionManager>.Instance.GeneratePendingMission();
	}

	/*
	 * Gameplay Update
	 */
	public override void OnPlayerFinish(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		if (!IsMissionInProgress())
			return;

		OnPlayerActiveEvent(stageProperty, planeProperty, worldProperty, gameplayData);
	}

	public override void OnPlayerCrash(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		if (!IsMissionInProgress())
			return;

		OnPlayerActiveEvent(stageProperty, planeProperty, worldProperty, gameplayData);
	}

	public override void OnPlayerExitGameplay(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		if (!IsMissionInProgress())
			return;

		OnPlayerActiveEvent(stageProperty, planeProperty, worldProperty, gameplayData);
	}

	/*
	 * Acitve Event
	 */
	void OnPlayerActiveEvent(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		// Repeats the caller's check, reloading cacheMission once more before it is changed.
		if (!IsMissionInProgress())
			return;

		// With a threshold of 500, runs of 520 and 800 each add 1, while a 300 run adds nothing.
		if (gameplayData.distance >= missionCrashDistance)
		{
			//Qualifying run count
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
		// A missing record gives a placeholder with deadline "0", so no progress is counted.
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
	/// Two qualifying runs against missionCrashCount 3 return false, and a third returns true.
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
	/// Uses the same MISSION_DESC_TIMES text as the crash-distance mission, filled with the count
	/// and the goal.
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
	/// Expects cacheMission from an earlier reload, with a Values[0] entry.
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
