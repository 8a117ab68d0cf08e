/*
 * Keeps the list of missions active in the current session and passes gameplay events on to them.
 * On Start it reads the GameData and PlayerDataManager singletons, makes sure pending easy and
 * hard mission IDs exist as player statuses, and loads each unfinished player mission that is
 * still in progress into eventList. Callers then run the Check methods: some pass finish, crash
 * and exit events to every entry, and others call the failure or success handlers and remove those
 * entries. SetupNewMission adds a chosen mission, raises the accept count and saves the player
 * data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// <para>Mission Manager of in-Game manage player-in-gmae action. Each action myst have an cause.</para>
/// <para>Also, This manager only manage mission but not progress.</para>
/// <para>For Each mission progress, It managed by <see cref="WorldAchievement"/> and <see cref="MissionAttribute"/>. </para>
/// <para>See at created custom mission in <see cref="MissionOnCoinCollect"/>.</para>
/// <para>To create new mission, go ahead to <see cref="MissionData"/>.</para>
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
	/// <summary>
	/// Both are set in Start; Initialize and every later method read them, so they need Start to
	/// have run.
	/// </summary>
	GameData gameData;
	PlayerDataManager player;
	/// <summary>
	/// Auto turn off when select mission.
	/// </summary>
	[HideInInspector]
	public bool IsShowMissionSelection = true;

	/// <summary>
	/// Accessory claas for manage runtime mission
	/// controls by Script's Component.
	/// </summary>
	public List<MissionAttribute> eventList = new List<MissionAttribute>();
	/// <summary>
	/// Amount of mission Event in the <see cref="MissionManager"/>
	/// register by instantiate GameObject.
	/// </summary>
	public int EventCount
	{
		get { return eventList.Count; }
	}

	/// <summary>
	/// Loads Singleton.
	/// </summary>
	void Awake()
	{
		// Registering in Awake lets other components find this instance before any Start runs.
		Singleton<MissionManager>.Instance = this;
	}

	/// <summary>
	/// Starts the mission manager.
	/// </summary>
	void Start()
	{
		gameData = Singleton<GameData>.Instance;
		player = Singleton<PlayerDataManager>.Instance;
		// Initialize reads gameData and player, so the two lookups must come first.
		Initialize (); // initialize.
	}

	/// <summary>
	/// Initialize mission manager.
	/// </summary>
	public void Initialize()
	{
		// Clearing first makes a repeated Initialize rebuild eventList instead of adding
		// duplicates.
		eventList.Clear ();
		PlayerStatus sEasy = null;
		PlayerStatus sHard = null;
		// A missing pending-mission status is created with an empty value; if adding it fails,
		// this throws.
		if (!gameData.GetPlayerStatus(ref sEasy, "PendingMissionIDEasy"))
		{
			sEasy = new PlayerStatus
			{
				StatusID = "PendingMissionIDEasy",
				Value = string.Empty,
			};
			if (!gameData.AddPlayerStatus(sEasy))
			{
					throw new InvalidOperationException("Already have an status while trying to add new one");
			}
		}
		if (!gameData.GetPlayerStatus(ref sHard, "PendingMissionIDHard"))
		{
			sHard = new PlayerStatus
			{
				StatusID = "PendingMissionIDHard",
				Value = string.Empty,
			};
			if (!gameData.AddPlayerStatus(sHard))
			{
				throw new InvalidOperationException("Already have an status while trying to add new one");
			}
		}
		// A pending ID that matches no mission definition triggers GeneratePendingMission.
		if (!gameData.missionData.missionProperty.Exists(x => (sEasy.Value.ToString() == x.missionID)))
		{
			sEasy = new PlayerStatus
			{
				StatusID = "PendingMissionIDEasy",
				Value = string.Empty,
			};
			GeneratePendingMission();
		}
		if (!gameData.missionData.missionProperty.Exists(x => (sHard.Value.ToString() == x.missionID)))
		{
			sHard = new PlayerStatus
			{
				StatusID = "PendingMissionIDHard",
				Value = string.Empty,
			};
			GeneratePendingMission();
		}
		// An empty ID in either status also regenerates, so GeneratePendingMission can run up to
		// three times in one Initialize call.
		if (sEasy.Value.ToString() == string.Empty || sHard.Value.ToString() == string.Empty)
		{
			GeneratePendingMission();
		}
		// Matches each definition against the player's missions that are not yet successful;
		// in-progress ones get their progress values and join eventList.
		for (int i = 0; i < gameData.missionData.missionProperty.Count; i++)
		{
			for (int j = 0; j < player.playerData.Missions.Count; j++)
			{
				if (player.playerData.Missions[j].MissionID == gameData.missionData.missionProperty[i].missionID && !player.playerData.Missions[j].IsSuccess)
				{
					MissionAttribute currentProperty = gameData.missionData.missionProperty[i].GetAttribute();
					// A null attribute skips only this match, and the search continues.
					if (currentProperty == null)
						continue;
					// Missions no longer in progress are failed here instead of being resumed.
					if (!currentProperty.IsMissionInProgress())
					{
						currentProperty.OnMissionFailed();
					}
					else
					{
						currentProperty.missionProgressPercentage = currentProperty.GetCurrentProgress() / currentProperty.GetGoalProgress();
						currentProperty.missionProgressCurrent = currentProperty.GetCurrentProgress();
						eventList.Add(currentProperty);
					}
				}
			}
		}
	}

	/// <summary>
	/// Setups the new mission.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetupNewMission(string id)
	{
		// Only the first definition with this ID and a non-null attribute is set up, because the
		// method returns after it; an unknown ID changes nothing.
		for (int i = 0; i < gameData.missionData.missionProperty.Count; i++)
		{
			if (gameData.missionData.missionProperty[i].missionID == id)
			{
				MissionAttribute currentProperty = gameData.missionData.missionProperty[i].GetAttribute();
				if (currentProperty == null)
					continue;
				currentProperty.OnMissionSetup();
				eventList.Add(currentProperty);
				// increase the amout of accept count
				PlayerStatus ps = null;
				// The accept count is created at zero if missing and then raised, so the first
				// accepted mission stores 1.
				if (!gameData.GetPlayerStatus(ref ps, "MissionAcceptCount"))
				{
					ps = new PlayerStatus
					{
						StatusID = "MissionAcceptCount",
						Value = 0,
					};
					if (!gameData.AddPlayerStatus(ps))
					{
						throw new InvalidOperationException("Already have an status while trying to add new one");
					}
				}
				ps.Value = (int)ps.Value + 1;
				// save player status.
				player.Save();
				return;
			}
		}
	}

	/// <summary>
	/// Checkings the mission failed and call <see cref="MissionAttribute.OnMissionFailed"/>.
	/// </summary>
	public void CheckAllMissionProgress()
	{
		// The i-- after Remove makes sure the next entry, which has moved into index i, is not
		// skipped.
		for (int i = 0; i < eventList.Count; i++)
		{
			if (!eventList[i].IsMissionInProgress())
			{
				Singleton<GameAnalyticsManager>.Instance.ResultTriggerMissionFail();
				eventList[i].OnMissionFailed();
				eventList.Remove(eventList[i]);
				i--;
			}
		}
	}

	/// <summary>
	/// Checkings the mission successful and call <see cref="MissionAttribute.OnMissionSucceed"/>.
	/// </summary>
	public void CheckAllMissionSuccessful()
	{
		// Same removal pattern as CheckAllMissionProgress, for missions that have succeeded.
		for (int i = 0; i < eventList.Count; i++)
		{
			if (eventList[i].IsMissionSucceed())
			{
				// The definition is looked up only to pass its ID and difficulty to analytics.
				MissionProperty property = Singleton<GameData>.Instance.missionData.missionProperty.Find(x => x.missionID == eventList[i].missionID);
				Singleton<GameAnalyticsManager>.Instance.ResultTriggerMissionSuccess(property.missionID, property.missionDifficulty);
				eventList[i].OnMissionSucceed();
				eventList.Remove(eventList[i]);
				i--;
			}
		}
	}

	public void CheckOnPlayerFinish(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		// Passes the event to every entry in order; nothing is removed here.
		for (int i = 0; i < eventList.Count; i++)
		{
			eventList[i].OnPlayerFinish(stageProperty, planeProperty, worldProperty, gameplayData);
		}
	}

	public void CheckOnPlayerCrash(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		for (int i = 0; i < eventList.Count; i++)
		{
			eventList[i].OnPlayerCrash(stageProperty, planeProperty, worldProperty, gameplayData);
		}
	}

	public void CheckOnPlayerExitGameplay(NewStageProperty stageProperty, NewPlaneProperty planeProperty, NewWorldProperty worldProperty, GameplayData gameplayData)
	{
		for (int i = 0; i < eventList.Count; i++)
		{
			eventList[i].OnPlayerExitGameplay(stageProperty, planeProperty, worldProperty, gameplayData);
		}
	}
	
	/// <summary>
	/// The easy and hard pending IDs always come from one definition as a pair: its missionID and
	/// its pairMissionID.
	/// </summary>
	public void GeneratePendingMission()
	{
		PlayerStatus ps = null;
		PlayerStatus psEasy = null;
		PlayerStatus psHard = null;
		// GetStatus of accept count.
		if (!gameData.GetPlayerStatus(ref ps, "MissionAcceptCount"))
		{
			ps = new PlayerStatus
			{
				StatusID = "MissionAcceptCount",
				Value = 0,
			};
			if (!gameData.AddPlayerStatus(ps))
			{
				throw new InvalidOperationException("Already have an status while trying to add new one");
			}
		}
		// A missing pending status is created from definition index 2, so at least three
		// definitions are needed.
		if (!gameData.GetPlayerStatus(ref psEasy, "PendingMissionIDEasy"))
		{
			psEasy = new PlayerStatus
			{
				StatusID = "PendingMissionIDEasy",
				Value = gameData.missionData.missionProperty[2].missionID,
			};
			if (!gameData.AddPlayerStatus(psEasy))
			{
				throw new InvalidOperationException("Already have an status while trying to add new one");
			}
		}
		if (!gameData.GetPlayerStatus(ref psHard, "PendingMissionIDHard"))
		{
			psHard = new PlayerStatus
			{
				StatusID = "PendingMissionIDHard",
				Value = gameData.missionData.missionProperty[2].pairMissionID,
			};
			if (!gameData.AddPlayerStatus(psHard))
			{
				throw new InvalidOperationException("Already have an status while trying to add new one");
			}
		}
		// check whether it is a first mission generater.
		if ((int)ps.Value > 0)
		{
			int missionIndex;
			// Draws again until the definition is Easy and its mode is not Normal.
			do
			{
				missionIndex = UnityEngine.Random.Range(0, gameData.missionData.missionProperty.Count);
			}
			while (gameData.missionData.missionProperty[missionIndex].missionDifficulty != EnumManager.MissionDifficulty.Easy || gameData.missionData.missionProperty[missionIndex].missionMode == EnumManager.MissionMode.Normal);
			psEasy.Value = gameData.missionData.missionProperty[missionIndex].missionID;
			psHard.Value = gameData.missionData.missionProperty[missionIndex].pairMissionID;
		}
		else
		{
			psEasy.Value = gameData.missionData.missionProperty[2].missionID;
			psHard.Value = gameData.missionData.missionProperty[2].pairMissionID;
		}
	}
}
