/*
 * Tracks a timed mission to fly a total distance by adding each run's GameplayData.distance to a
 * counter in Values[0] of a PlayerMission record. Finishing, crashing and leaving gameplay all
 * feed the same OnPlayerActiveEvent, so every way a run ends counts while the deadline is ahead.
 * OnMissionSetup creates the record, and the condition methods and ToString reload it. The succeed
 * and fail handlers mark or remove it, and each change is saved with PlayerDataManager.Save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionAttributeFlyTotalDistance : MissionAttribute
{
	//------------------------------

	//Field
	public int missionDistance;

	//------------------------------

	//Constructor
	public MissionAttributeFlyTotalDistance(string id, int reward, int time, int distance)
	{
		missionID = id;
		missionRewardCoins = reward;
		missionRewardPlanes = null;
		missionTimeLength = time;
		//------------------------------
		missionDistance = distance;
	}

	//------------------------------

	/*
	 * Mission Setup
	 */
	public override void OnMissionSetup()
	{
		// TimeUpTimeStamp stores the absolute deadline as a string, which the condition methods
		// compare through GetTimeStamp.
		cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = (TimeStamp.Now + missionTimeLength).ToString(), Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };

		Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
		Singleton<PlayerDataManager>.Instance.Save();
	}

	/*
	 * Mission Succeed
	 */
	public override void OnMissionSucceed()
	{
		// Only a stored record is marked, and if none exists the mission still moves on to the
		// next pending one.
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
		// Failure deletes the record rather than flagging it, so later reloads fall back to the
		// placeholder.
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
		// The in-progress check reloads cacheMission, which OnPlayerActiveEvent then changes.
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
		//Distance flown
		if (cacheMission.Values.Count == 0)
			cacheMission.Values.Add(0);

		// Distances add up across runs, so 300 stored plus a 450 run gives 750.
		cacheMission.Values[0] = ((int)cacheMission.Values[0] + gameplayData.distance);

		Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
		Singleton<PlayerDataManager>.Instance.Save();
	}

	/*
	 * Mission Condition
	 */
	public override bool IsMissionInProgress()
	{
		// The placeholder has deadline "0", so a mission without a record is never in progress.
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
	/// With missionDistance 1000, a total of 750 is short and returns false, and another 250 would
	/// reach the goal.
	/// </summary>
	public override bool IsMissionSucceed()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		//Player's value >= target value, mission success
		return (((cacheMission.Values.Count > 0) && ((int)cacheMission.Values[0] >= missionDistance)) ? true : false);
	}

	/// <summary>
	/// The text shows the current total, or "0" for an empty list, against missionDistance.
	/// </summary>
	public override string ToString()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		return GarnoviaLocalization.Get("MISSION_DESC_DISTANCE", (cacheMission.Values.Count > 0 ? cacheMission.Values[0].ToString() : "0"), missionDistance.ToString());
	}

	/// <summary>
	/// Reads cacheMission as of its last reload, and Values[0] must exist.
	/// </summary>
	public override float GetCurrentProgress()
	{
		return Convert.ToSingle(cacheMission.Values[0]);
	}

	public override float GetGoalProgress()
	{
		return Convert.ToSingle(missionDistance);
	}
}
