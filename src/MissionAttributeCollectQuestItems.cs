/*
 * Tracks a timed mission to collect quest items by summing GameplayData.pointCollected from
 * quest-mode runs into a PlayerMission record. OnMissionSetup writes the record with a deadline
 * and a zero counter. The finish, crash and exit hooks forward to OnPlayerActiveEvent only while
 * that deadline is ahead. The condition methods and ToString reload cacheMission by missionID
 * before reading it. Success and failure both hand over to MissionManager for the next pending
 * mission.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionAttributeCollectQuestItems : MissionAttribute
{
	//------------------------------

	//Field
	public int missionItemCount;

	//------------------------------

	//Constructor
	public MissionAttributeCollectQuestItems(string id, int reward, int time, int count)
	{
		missionID = id;
		missionRewardCoins = reward;
		missionRewardPlanes = null;
		missionTimeLength = time;
		//------------------------------
		missionItemCount = count;
	}

	//------------------------------

	/*
	 * Mission Setup
	 */
	public override void OnMissionSetup()
	{
		// The deadline is the current TimeStamp plus missionTimeLength, stored as a string, and
		// Values[0] starts at 0.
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
			// Success is marked only once and never on a claimed record, while MissionManager is
			// asked for a pending mission either way.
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
		// Removing the record ends the mission, and the save runs only when something was removed.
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
		// IsMissionInProgress refreshes cacheMission before the update, so progress is added to
		// the latest stored record.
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
		// Runs in other game modes are ignored, so they neither change nor save the record.
		if (stageProperty.StageGameMode == GameMode.Quest)
		{
			//Quest items collected
			if (cacheMission.Values.Count == 0)
				cacheMission.Values.Add(0);

			// Adds this run's points, so 4 stored plus 3 collected leaves 7.
			cacheMission.Values[0] = ((int)cacheMission.Values[0] + gameplayData.pointCollected);

			Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
			Singleton<PlayerDataManager>.Instance.Save();
		}
	}

	/*
	 * Mission Condition
	 */
	public override bool IsMissionInProgress()
	{
		// A missing record is replaced by a placeholder with deadline "0", and any deadline of 0
		// or less reads as not in progress.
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
	/// Returns true once the summed items reach missionItemCount, and an empty Values list counts
	/// as not succeeded.
	/// </summary>
	public override bool IsMissionSucceed()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		//Player's value >= target value, mission success
		return (((cacheMission.Values.Count > 0) && ((int)cacheMission.Values[0] >= missionItemCount)) ? true : false);
	}

	/// <summary>
	/// Builds the localized text from the current count and the goal, showing "0" when Values is
	/// empty.
	/// </summary>
	public override string ToString()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		return GarnoviaLocalization.Get("MISSION_DESC_ITEMS", (cacheMission.Values.Count > 0 ? cacheMission.Values[0].ToString() : "0"), missionItemCount.ToString());
	}

	/// <summary>
	/// Uses cacheMission as left by the last reload and expects Values[0] to exist.
	/// </summary>
	public override float GetCurrentProgress()
	{
		return Convert.ToSingle(cacheMission.Values[0]);
	}

	public override float GetGoalProgress()
	{
		return Convert.ToSingle(missionItemCount);
	}
}
