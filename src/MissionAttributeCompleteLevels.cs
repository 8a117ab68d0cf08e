/*
 * Tracks a timed mission to clear a number of distinct quest stages by storing each cleared
 * StageID in the Values list of a PlayerMission record. Only OnPlayerFinish records progress: a
 * quest-mode run that reaches the stage's first StagePoints entry adds its StageID once. Progress
 * is the length of the list, so IsMissionSucceed, ToString and GetCurrentProgress count entries
 * rather than read a counter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionAttributeCompleteLevels : MissionAttribute
{
	//------------------------------

	//Field
	public int missionStageCount;

	//------------------------------

	//Constructor
	public MissionAttributeCompleteLevels(string id, int reward, int time, int stagecount)
	{
		missionID = id;
		missionRewardCoins = reward;
		missionRewardPlanes = null;
		missionTimeLength = time;
		//------------------------------
		missionStageCount = stagecount;
	}

	//------------------------------

	/*
	 * Mission Setup
	 */
	public override void OnMissionSetup()
	{
		// Values starts empty here, unlike the counter missions, because each entry is a stage ID
		// rather than a running total.
		cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = (TimeStamp.Now + missionTimeLength).ToString(), Values = new List<object>() { }, IsSuccess = false, IsClaimed = false };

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
	public override void OnPlayerFinish(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		if (!IsMissionInProgress())
			return;

		if (stageProperty.StageGameMode == GameMode.Quest)
		{
			// StagePoints[0] is the clear threshold, so 10 points against a threshold of 8 counts
			// the stage.
			if (gameplayData.pointCollected >= stageProperty.StagePoints[0])
			{
				//Stage completion
				if (!cacheMission.Values.Contains(stageProperty.StageID))
					cacheMission.Values.Add(stageProperty.StageID);

				// Contains compares boxed IDs by value, so clearing stage 5 twice keeps one entry,
				// and the record is saved again even when nothing was added.
				Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
				Singleton<PlayerDataManager>.Instance.Save();
			}
		}
	}

	/*
	 * Mission Condition
	 */
	public override bool IsMissionInProgress()
	{
		// A missing record falls back to an empty placeholder with deadline "0", which reads as
		// not in progress.
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		if (cacheMission.GetTimeStamp() > 0)
			return ((TimeStamp.Now < cacheMission.GetTimeStamp()) ? true : false);

		//Default false
		return false;
	}

	/// <summary>
	/// With missionStageCount 3 and stored IDs {5, 7}, the count of 2 is short of the goal and this
	/// returns false.
	/// </summary>
	public override bool IsMissionSucceed()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		//Player's value >= target value, mission success
		return ((cacheMission.Values.Count >= missionStageCount) ? true : false);
	}

	public override string ToString()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		return GarnoviaLocalization.Get("MISSION_DESC_LEVELS", cacheMission.Values.Count.ToString(), missionStageCount.ToString());
	}

	/// <summary>
	/// Counts the entries in cacheMission as of its last reload, so an empty list gives 0.
	/// </summary>
	public override float GetCurrentProgress()
	{
		return Convert.ToSingle(cacheMission.Values.Count);
	}

	public override float GetGoalProgress()
	{
		return Convert.ToSingle(missionStageCount);
	}
}
