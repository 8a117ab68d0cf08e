/*
 * Tracks a timed mission to collect a total number of coins across runs. Progress lives in a
 * PlayerMission record kept in GameData and saved through PlayerDataManager. OnMissionSetup
 * creates the record with a deadline and a zero counter. While the deadline has not passed, the
 * finish, crash and exit hooks add each run's coins to Values[0]. Most methods first reload
 * cacheMission by missionID, and IsMissionSucceed compares the counter with missionCoinCount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionAttributeCollectCoins : MissionAttribute
{
	//------------------------------

	//Field
	public int missionCoinCount;

	//------------------------------

	//Constructor
	public MissionAttributeCollectCoins(string id, int reward, int time, int count)
	{
		// These fields are inherited, and this mission rewards coins only, with no plane reward.
		missionID = id;
		missionRewardCoins = reward;
		missionRewardPlanes = null;
		missionTimeLength = time;
		//------------------------------
		missionCoinCount = count;
	}

	//------------------------------

	/*
	 * Mission Setup
	 */
	public override void OnMissionSetup()
	{
		// The deadline is now plus missionTimeLength, so Now 1000 and length 3600 give "4600".
		// Values starts as a single boxed int 0, which is the coin counter.
		cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = (TimeStamp.Now + missionTimeLength).ToString(), Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };

		Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
		// Saving right after SetPlayerMission stores the new mission before any run reports
		// progress.
		Singleton<PlayerDataManager>.Instance.Save();
	}

	/*
	 * Mission Succeed
	 */
	public override void OnMissionSucceed()
	{
		if (Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			// A record already marked successful or claimed is skipped, so repeated calls save
			// nothing new.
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
		// The save runs only when a record was actually removed.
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
		// This check also reloads cacheMission, which OnPlayerActiveEvent then updates, so no
		// coins are counted after the deadline.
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
		//Coins collected
		if (cacheMission.Values.Count == 0)
			cacheMission.Values.Add(0);

		// Values[0] holds a boxed int, so it is unboxed before adding; 120 stored plus 35
		// collected gives 155.
		cacheMission.Values[0] = ((int)cacheMission.Values[0] + gameplayData.coinsCollected);

		Singleton<GameData>.Instance.SetPlayerMission(cacheMission);
		Singleton<PlayerDataManager>.Instance.Save();
	}

	/*
	 * Mission Condition
	 */
	public override bool IsMissionInProgress()
	{
		// With no stored record, a placeholder with deadline "0" is used, and that makes the
		// mission read as not in progress.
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
	/// The mission succeeds once the counter reaches the goal: with missionCoinCount 150, a counter
	/// of 155 returns true and 149 returns false.
	/// </summary>
	public override bool IsMissionSucceed()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		//Player's value >= target value, mission success
		return (((cacheMission.Values.Count > 0) && ((int)cacheMission.Values[0] >= missionCoinCount)) ? true : false);
	}

	public override string ToString()
	{
		if (!Singleton<GameData>.Instance.GetPlayerMission(ref cacheMission, missionID))
		{
			cacheMission = new PlayerMission() { MissionID = missionID, TimeUpTimeStamp = "0", Values = new List<object>() { 0 }, IsSuccess = false, IsClaimed = false };
		}
		//------------------------------

		return GarnoviaLocalization.Get("MISSION_DESC_COINS", (cacheMission.Values.Count > 0 ? cacheMission.Values[0].ToString() : "0"), missionCoinCount.ToString());
	}

	/// <summary>
	/// This reads cacheMission without reloading it, so an earlier call such as IsMissionSucceed or
	/// ToString must have filled it, with Values holding at least one entry.
	/// </summary>
	public override float GetCurrentProgress()
	{
		return Convert.ToSingle(cacheMission.Values[0]);
	}

	public override float GetGoalProgress()
	{
		return Convert.ToSingle(missionCoinCount);
	}
}
