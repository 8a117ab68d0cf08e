/*
 * Serves as the game's central data hub. It holds the static definitions for worlds, stages,
 * planes, achievements and missions, and reads and edits the player's saved record owned by the
 * player data manager. On start it prepares plane definitions, makes sure the default statuses
 * exist, scores the daily login, recomputes the star total and requests leaderboard data. Later
 * steps in that sequence rely on the tutorial flag cached by earlier ones. Remote tweak data
 * overwrites plane and achievement values, decrypting each number as it goes. Player records are
 * found and added by linear id scans, and Android store purchases become coins or status flags,
 * followed by local and online saves.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Prime31;

public class GameData : Singleton<GameData> 
{
	#region Private Attributes
	private const int AndroidPlaneID = 46;
	/// <summary>
	/// Cached in Start, so any member that goes through it fails if called before Start has run.
	/// </summary>
	private PlayerDataManager player;
	/// <summary>
	/// Cached copy of the "FinishedTutorial" status value; the FinishedTutorial setter keeps this
	/// field and the saved status in step.
	/// </summary>
	private bool finishTutorial;
	private bool isSetOnlineName;
    #endregion

    #region Public Attributes
    public WorldData worldData;
	public StageData stageData;
	public PlaneData planeData;
	public AchievementData achievementData;
    public MissionData missionData;
    /// <summary>
    /// Per-run key/value store read and written through GetSessionValue and SetSessionValue;
    /// nothing shown here saves it with the player data.
    /// </summary>
    public Dictionary<string, object> sessionValue = new Dictionary<string, object>();
    /// <summary>
    /// Forwards to the player data manager singleton on every read, so it works even before Start
    /// has filled the cached player field.
    /// </summary>
    public PlayerSaveData playerData { get { return Singleton<PlayerDataManager>.Instance.playerData; } }
    public void Save() { Singleton<PlayerDataManager>.Instance.Save(); }
    #endregion

    #region Untiy Methods
    /// <summary>
    /// Registers this object as the singleton first, so that anything reached from the tweaks event
    /// can already resolve GameData.
    /// </summary>
    private void Awake(){
		Singleton<GameData>.Instance = this;
        Tweaks.OnNewTweaksAvailable += HandleNewTweaksAvailable;
        Tweaks.FireTweaksEvent();
    }

	/// <summary>
	/// Order matters here: player must be set before every call below, planeData.Initialize must
	/// come before SetDefaultData looks up the first plane's survival stage, and SetDefaultData
	/// caches the tutorial flag that CheckLogin reads.
	/// </summary>
	private void Start(){
		player = Singleton<PlayerDataManager>.Instance;
		planeData.Initialize ();
		SetDefaultData ();
		CheckLogin ();
		BatchTotalStars ();
		GetScoreData ();
		CheckFacebookLogin ();
	}
	#endregion

	#region Public Method
	/// <summary>
	/// Each tweak number arrives as an encrypted long; loading it into an obscured double and
	/// casting it back to double yields the plain value. Entries whose id matches no plane
	/// definition are skipped. Attribute entries beyond the plane's own attribute array are
	/// dropped, so a tweak list of 5 entries for a plane with 3 attributes updates only the first
	/// 3.
	/// </summary>
	public void SetPlaneData(IList planeTweakData)
    {
		ObscuredDouble _od = 0;
		ObscuredBool _ob = false;
		for (int i = 0; i < planeTweakData.Count; i++)
        {
			_od.SetEncrypted((long)((Hashtable)planeTweakData[i])["id"]);
			int id = (int)(double)_od;
			int listIndex = planeData.PlaneList.FindIndex(x => x.PlaneID == id);
			if(listIndex < 0)
				continue;
			_od.SetEncrypted((long)((Hashtable)planeTweakData[i])["weight"]);
			planeData.PlaneList[listIndex].PlaneWeight = (int)(double)_od;
			_od.SetEncrypted((long)((Hashtable)planeTweakData[i])["max_stars"]);
			planeData.PlaneList[listIndex].MaxStars = (int)(double)_od;
			IList att = (IList)((Hashtable)planeTweakData[i])["plane_attributes"];
			for (int j = 0; j < att.Count; j++)
            {
				if(j > planeData.PlaneList[listIndex].Attributes.Length - 1)
					break;
				_od.SetEncrypted((long)((Hashtable)att[j])["stage"]);
				planeData.PlaneList[listIndex].Attributes[j].Stage = (int)(double)_od;
				_od.SetEncrypted((long)((Hashtable)att[j])["is_unlocked"]);
				// A decoded 0 becomes false and any other integer becomes true.
				planeData.PlaneList[listIndex].Attributes[j].IsUnlocked = Convert.ToBoolean ((int)(double)_od);
				_od.SetEncrypted((long)((Hashtable)att[j])["attribute"]);
				planeData.PlaneList[listIndex].Attributes[j].attribute = (PlaneAttributeType)(int)(double)_od;
			}
		}
	}
	
	/// <summary>
	/// Matches each tweak category to a header by its status string, then each achievement by its
	/// id within that header. Unknown categories or ids are skipped, so tweak data can only change
	/// entries that already exist.
	/// </summary>
	public void SetAchievementsData(IList achievementsTweakData)
    {
		ObscuredDouble _od = 0;
		for(int i = 0; i < achievementsTweakData.Count; i++)
        {
			string achievementsCategory = (string)((Hashtable)achievementsTweakData[i])["achievement_category"];
			int category = achievementData.headerProperty.FindIndex(x => x.headerStatus == achievementsCategory);
			if(category < 0)
				continue;
			IList achievements = (IList)((Hashtable)achievementsTweakData[i])["achievements"];
			for(int j = 0; j < achievements.Count; j++)
            {
				string achievementID = (string)((Hashtable)achievements[j])["achievement_id"];
				int achievement = achievementData.headerProperty[category].achievementProperty.FindIndex(x => x.achievementID == achievementID);
				if(achievement < 0)
					continue;
				_od.SetEncrypted((long)((Hashtable)achievements[j])["achievement_coin_reward"]);
				achievementData.headerProperty[category].achievementProperty[achievement].achievementCoinReward = (int)(double)_od;
				_od.SetEncrypted((long)((Hashtable)achievements[j])["achievement_goal"]);
				achievementData.headerProperty[category].achievementProperty[achievement].achievementParam = (int)(double)_od;
			}
		}
	}
	
	/// <summary>
	/// Only a logged-in Facebook session triggers the friends scoreboard refresh; its callback does
	/// nothing with the result.
	/// </summary>
	public void CheckFacebookLogin()
    {
		if(FB.IsLoggedIn)
			Singleton<GameServer>.Instance.UpdateFriendsScoreboard(UpdateFriendsScoreboardCallback);
	}
	
	/// <summary>
	/// Compares the stored login timestamp against the day boundaries from TimeStamp. A timestamp
	/// later than tomorrow marks the player as a cheater. Otherwise the daily login streak is
	/// handled by case: last login yesterday adds one, an older nonzero stamp resets it to 1, a
	/// zero stamp (first run) sets 1, and a login earlier today leaves it as is. Achievement login
	/// updates happen only after the tutorial is finished.
	/// </summary>
	public void CheckLogin()
    {
		long prevTimeStamp = Singleton<PlayerDataManager>.Instance.playerData.GetLoginTimestamp ();
		// A saved login in the future can only come from a clock that was moved forward and then
		// back, so this branch flags the "Cheater" status instead of touching the streak.
		if (prevTimeStamp > TimeStamp.Tomorrow){
			PlayerStatus cheater = null;
			if(!GetPlayerStatus(ref cheater, "Cheater"))
            {//add new
				cheater = new PlayerStatus{StatusID = "Cheater", Value = false};
				if(!AddPlayerStatus(cheater))
					throw new System.InvalidOperationException("Already have a status while trying to add new one");
			}
			cheater.Value = true;
			Singleton<GameAnalyticsManager>.Instance.GeneralTriggerHackAttemptDetected ("DailyHacker");
		} else {
			PlayerStatus dailyLogin = null;
			if(!GetPlayerStatus(ref dailyLogin, "DailyLogin"))
            {//add new
				dailyLogin = new PlayerStatus{StatusID = "DailyLogin", Value = 1};
				if(!AddPlayerStatus(dailyLogin))
					throw new System.InvalidOperationException("Already have an status while trying to add new one");
			}
			if(prevTimeStamp >= TimeStamp.Yesterday && prevTimeStamp < TimeStamp.Today){
				// Value is stored as object, so it is unboxed to int before adding; with a streak
				// of 4 and a last login yesterday it becomes 5.
				dailyLogin.Value = (int)dailyLogin.Value + 1;
				if(FinishedTutorial)
				Singleton<AchievementManager>.Instance.UpdateLogin();
			} else if(prevTimeStamp < TimeStamp.Yesterday && prevTimeStamp > 0){
				dailyLogin.Value = 1;
				if(FinishedTutorial)
				Singleton<AchievementManager>.Instance.UpdateLogin();
			}
			else if(prevTimeStamp == 0){
				dailyLogin.Value = 1;
			}

		}

		// Fires the notification analytics only when the game starts within 300 TimeStamp units
		// after the stored gift time; before the gift time or after that window nothing is sent.
		if (TimeStamp.Now > player.playerData.GetGiftTimestamp() && TimeStamp.Now < player.playerData.GetGiftTimestamp() + 300) {
			Singleton<GameAnalyticsManager>.Instance.GeneralTriggerGameStartAfterNotification ();
		}

		// The current time is stored as a string and saved right away, so the next launch compares
		// against this session.
		player.playerData.LoginTimeStamp = TimeStamp.Now.ToString();
		player.Save ();
	}

	/// <summary>
	/// Skipped entirely in offline mode. The save modal shown here is hidden by
	/// SaveToOnlineUDIDCallback whatever the result; a timeout only adds an error log.
	/// </summary>
	public void SaveToOnline()
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
            return;

        Singleton<GameControl>.Instance.ShowOnlineSaveDataModal();
        Singleton<GameServer>.Instance.SaveDataToServer(SaveToOnlineUDIDCallback);
    }

	void SaveToOnlineUDIDCallback(GameServerState state){
		Singleton<GameControl>.Instance.HideOnlineSaveDataModal ();
		if (state == GameServerState.Timeout) {
			Debug.LogError ("FAILED TO CONNECT SERVER");
		}
	}

	public void SavePlayerDataToOnline()
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
            return;
        // Shares the offline guard with SaveToOnline but sends the player data save instead; the
        // modal is shown and hidden the same way.
        SavePlayerDataUDID();
    }

    private void SavePlayerDataUDID()
    {
        Singleton<GameControl>.Instance.ShowOnlineSaveDataModal();
        Singleton<GameServer>.Instance.SavePlayerDataToServer(SavePlayerDataUDIDCallback);
    }

    void SavePlayerDataUDIDCallback(GameServerState state)
    {
        Singleton<GameControl>.Instance.HideOnlineSaveDataModal();
        if (state == GameServerState.Timeout)
        {
            Debug.LogError("FAILED TO CONNECT SERVER");
        }
    }

	
	public void GetScoreData()
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
            return;
		
		Singleton<GameServer>.Instance.GetScore(GetPlayerScoreLeaderboardCallback);
	}
	
	/// <summary>
	/// A server answer of no player found resets the cached leaderboard score to 0, which lets
	/// UpdatePlayerScoreLeaderboard submit a first score.
	/// </summary>
	void GetPlayerScoreLeaderboardCallback(GameServerState state)
    {
		if(state == GameServerState.NoPlayerFound){
            Singleton<GameServer>.Instance.LatestScoreOnLeaderboard = 0;
        }
	}

	void UpdateFriendsScoreboardCallback(GameServerState state)
    {
	}

	/// <summary>
	/// Submits only when online, when the cached leaderboard score is not negative, when the
	/// tutorial is finished and when the new score beats the cached one. With a cached score of
	/// 120, a run of 150 is sent and a run of 100 is not.
	/// </summary>
	public void UpdatePlayerScoreLeaderboard(int score)
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
            return;

		if (Singleton<GameServer>.Instance.LatestScoreOnLeaderboard < 0)
			return;
		
		if (!Singleton<GameData>.Instance.FinishedTutorial)
			return;
		
		if (Singleton<GameServer>.Instance.LatestScoreOnLeaderboard < score) {

			Singleton<GameAnalyticsManager>.Instance.ResultTriggerLeaderboard ();

				Singleton<GameServer>.Instance.UpdateScore (score, state => {
					// The cached best is raised inside the callback only after a confirmed update,
					// and only if it is still lower, because the request completes later and
					// another update may have raised it in the meantime.
					if (state == GameServerState.UpdateComplete && Singleton<GameServer>.Instance.LatestScoreOnLeaderboard < score)
						Singleton<GameServer>.Instance.LatestScoreOnLeaderboard = score;
					UpdatePlayerScoreLeaderboardUDIDCallback (state);
				});
		}
	}

	/// <summary>
	/// A successful update marks a new ranking on the player data manager and refreshes the menu
	/// badge so that the menu can show it.
	/// </summary>
	void UpdatePlayerScoreLeaderboardUDIDCallback(GameServerState state)
    {
		if(state == GameServerState.UpdateComplete){
			Singleton<PlayerDataManager>.Instance.IsNewRanking = true;
			Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
		}
	}

	/// <summary>
	/// Zero and negative amounts are refused with false, leaving the balance unchanged; the stored
	/// value is cast to int before the addition.
	/// </summary>
	public bool AddCoin(int amount)
    {
		if(amount > 0)
        {
			PlayerSaveData playerData = player.playerData;
			playerData.Coins = (int)playerData.Coins + amount;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Refuses non-positive amounts and amounts above the balance: with 30 coins, removing 50
	/// returns false and keeps 30, while removing 30 leaves 0.
	/// </summary>
	public bool RemoveCoin(int amount)
    {
		if(amount > 0 && (int)player.playerData.Coins >= amount){
			PlayerSaveData playerData = player.playerData;
			playerData.Coins = (int)playerData.Coins - amount;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rules as AddCoin, applied to gems.
	/// </summary>
	public bool AddGem(int amount)
    {
		if(amount > 0)
        {
			PlayerSaveData playerData = player.playerData;
			playerData.Gems = (int)playerData.Gems + amount;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rules as RemoveCoin, applied to gems.
	/// </summary>
	public bool RemoveGem(int amount)
    {
		if(amount > 0 && (int)player.playerData.Gems >= amount)
        {
			PlayerSaveData playerData = player.playerData;
			playerData.Gems = (int)playerData.Gems - amount;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null for a missing id, which callers cannot tell apart from a stored null.
	/// </summary>
	public object GetSessionValue (string id){
		return sessionValue.ContainsKey (id) ? sessionValue [id] : null;
	}

	/// <summary>
	/// Returns true when an existing key was overwritten and false when the key was newly added;
	/// the value is stored in both cases.
	/// </summary>
	public bool SetSessionValue (string id, object val){
		if(sessionValue.ContainsKey (id)){
			sessionValue [id] = val;
			return true;
		} else {
			sessionValue.Add (id, val);
		}
		return false;
	}
	
	/// <summary>
	/// Expects StagePoints to hold at least three ascending thresholds. With thresholds 100, 200,
	/// 300 and 250 points, the first check fails, the second passes and the result is 2 stars.
	/// </summary>
	public int CalculateStar(NewStageProperty sp, int pointsCollected){
		if(pointsCollected >= sp.StagePoints [2]) {
			return 3;
		} else if(pointsCollected >= sp.StagePoints [1]) {
			return 2;
		} else if(pointsCollected >= sp.StagePoints [0]) {
			return 1;
		} else {
			return 0;
		}
	}

    /// <summary>
    /// Records a stage clear and unlocks the next stage. A Stars value of -1 marks a stage entry
    /// that exists but has not been unlocked yet; 0 means unlocked with no stars. Only improvements
    /// count: going from 1 to 3 stars adds 2 to the player's total and also replaces the best
    /// distance, while a worse or equal run changes neither.
    /// </summary>
    public void SetStageCleared(NewStageProperty sp, int points, int bestDistance)
    {
        PlayerStage playerStage = null;

        //Update Current Stage
        if (!GetPlayerStage(ref playerStage, sp.StageID))
        {//add new
            playerStage = new PlayerStage { StageID = sp.StageID, Stars = -1, BestDistance = 0, IsNew = false };
            if (!AddPlayerStage(playerStage))
                throw new System.InvalidOperationException("Already have a stage while trying to add new one");
        }

			// The indentation here differs from the surrounding code, but these lines run
			// unconditionally after the lookup or creation of the current stage.
			playerStage.IsNew = false;
			if (playerStage.Stars < 0)
				playerStage.Stars = 0;
			int newStar = CalculateStar (sp, points);
			int difference = newStar - playerStage.Stars;
			if (difference > 0) {
				PlayerSaveData playerData = player.playerData;
				playerData.Stars = (int)playerData.Stars + difference;
				playerStage.Stars = newStar;
				playerStage.BestDistance = bestDistance;
			}

        //Unlock Next Stage
        if (sp.NextStageID >= 0)
        {//unlock next stage
            // playerStage is reused; on a miss GetPlayerStage leaves it pointing at the current
            // stage, which is why a new entry must always be assigned before going further.
            if (!GetPlayerStage(ref playerStage, sp.NextStageID))
            {//add new if not found
                // The entry after the last stage is created without the new marker, while any
                // other next stage is created flagged as new.
                if (sp.IsLastStage)
                    playerStage = new PlayerStage { StageID = sp.NextStageID, Stars = -1, BestDistance = 0, IsNew = false };
                else
                    playerStage = new PlayerStage { StageID = sp.NextStageID, Stars = -1, BestDistance = 0, IsNew = true };
                if (!AddPlayerStage(playerStage))
                    throw new System.InvalidOperationException("Already have a stage while trying to add new one");
            }

            // A clear with 0 stars creates the next entry but leaves it at -1. The first clear
            // with stars moves it to 0 and refreshes the menu badge. An entry already at 0 or more
            // is left alone.
            if (newStar > 0)
            {//unlock only if current one got more than 1 star
                if (playerStage.Stars < 0)
                {//check if it didn't already have stars from another progress
                    playerStage.Stars = 0;
                    if (sp.IsLastStage)
                        playerStage.IsNew = false;
                    else
                        playerStage.IsNew = true;
                    Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
                }
            }
        }
    }

    [ObsoleteAttribute("Doesn't use any more in 3.2.0")]
	public void SaveProgression(NewStageProperty sp, List<PatternProperty> patterns){
		List<byte> propList = new List<byte> ();
		for(int i = 0; i < patterns.Count; i++){
			for(int j = 0; j < patterns[i].coins.Count; j++){
				if(patterns[i].coins[j].outline){
					propList.Add ((byte)(patterns[i].coins[j].state ? 1 : 0));
				}
			}
		}

		PlayerStageProgress progress = null;
		if(!GetPlayerStageProgress(ref progress, sp.StageID)){
			progress = new PlayerStageProgress{StageID = sp.StageID, UDID = string.Empty, Property = null};
			if(!AddPlayerStageProgress(progress))
				throw new System.InvalidOperationException("Already have a stage progress while trying to add new one");
		}
		progress.UDID = sp.PatternUDID;
		progress.Property = propList.ToArray ();
	}

	/// <summary>
	/// Adds the plane without any duplicate check, unlike the other Add methods.
	/// </summary>
	public void AddPlayerPlane(PlayerPlane plane){
		player.playerData.PlaneList.Add (plane);
	}

	/// <summary>
	/// Each of these Add methods scans by id and returns false without changing anything if an
	/// entry with that id already exists, so the list keeps at most one entry per id.
	/// </summary>
	public bool AddPlayerStage(PlayerStage stage){
		for(int i = 0; i < player.playerData.StageList.Count; i++){
			if(player.playerData.StageList[i].StageID == stage.StageID){
				return false;
			}
		}
		player.playerData.StageList.Add (stage);
		return true;
	}

	public bool AddPlayerWorld(PlayerWorld world){
		for(int i = 0; i < player.playerData.WorldList.Count; i++){
			if(player.playerData.WorldList[i].WorldID == world.WorldID){
				return false;
			}
		}
		player.playerData.WorldList.Add (world);
		return true;
	}

	public bool AddPlayerAchievement(PlayerAchievement achievement){
		for(int i = 0; i < player.playerData.Achievements.Count; i++){
			if(player.playerData.Achievements[i].AchievementID == achievement.AchievementID){
				return false;
			}
		}
		player.playerData.Achievements.Add (achievement);
		return true;
	}

	public bool AddPlayerStatus(PlayerStatus status){
		for (int i = 0; i < player.playerData.Statuses.Count; i++) {
			if(player.playerData.Statuses[i].StatusID == status.StatusID)
				return false;
		}
		player.playerData.Statuses.Add (status);
		return true;
	}

	/// <summary>
	/// Works on the progress data rather than the main save record, but keeps the same
	/// one-entry-per-stage rule.
	/// </summary>
	public bool AddPlayerStageProgress(PlayerStageProgress progress){
		for(int i = 0; i < player.playerProgressData.StageData.Count; i++){
			if(player.playerProgressData.StageData[i].StageID == progress.StageID){
				return false;
			}
		}
		player.playerProgressData.StageData.Add (progress);
		return true;
	}

    /// <summary>
    /// Replaces the first mission with the same id and returns false, or appends the mission and
    /// returns true, so the result tells whether the mission was new.
    /// </summary>
    public bool SetPlayerMission(PlayerMission val)
    {
        for (int i = 0; i < player.playerData.Missions.Count; i++)
        {
            if (player.playerData.Missions[i].MissionID == val.MissionID)
            {
                player.playerData.Missions[i] = val;
                return false;
            }
        }
        player.playerData.Missions.Add(val);
        return true;
    }

	/// <summary>
	/// Each Get method returns the first entry whose id matches, through the ref argument. On a
	/// miss the argument is left untouched, which is why callers set it to null before calling.
	/// </summary>
	public bool GetPlayerPlane(ref PlayerPlane plane, int id){
		for (int i = 0; i < player.playerData.PlaneList.Count; i++) {
			if(player.playerData.PlaneList[i].PlaneID == id){
				plane = player.playerData.PlaneList [i];
				return true;
			}
		}
		return false;
	}

	public bool GetPlayerStage(ref PlayerStage stage, int id){
		for(int i = 0; i < player.playerData.StageList.Count; i++){
			if(player.playerData.StageList[i].StageID == id){
				stage = player.playerData.StageList[i];
				return true;
			}
		}
		return false;
	}

	public bool GetPlayerWorld(ref PlayerWorld world, int id){
		for(int i = 0; i < player.playerData.WorldList.Count; i++){
			if(player.playerData.WorldList[i].WorldID == id){
				world = player.playerData.WorldList[i];
				return true;
			}
		}
		return false;
	}

	public bool GetPlayerAchievement(ref PlayerAchievement achievement, string id){
		for (int i = 0; i < player.playerData.Achievements.Count; i++) {
			if(player.playerData.Achievements[i].AchievementID == id){
				achievement = player.playerData.Achievements[i];
				return true;
			}
		}
		return false;
	}

	public bool GetPlayerStatus(ref PlayerStatus status, string id)
    {//return the first one it found
		for (int i = 0; i < player.playerData.Statuses.Count; i++) {
			if(player.playerData.Statuses[i].StatusID == id){
				status = player.playerData.Statuses [i];
				return true;
			}
		}
		return false;
	}

    public bool GetPlayerMission(ref PlayerMission mission, string id)
    {//return the first one it found
        for (int i = 0; i < player.playerData.Missions.Count; i++)
        {
            if (player.playerData.Missions[i].MissionID == id)
            {
                mission = player.playerData.Missions[i];
                return true;
            }
        }
        return false;
    }

    public bool GetPlayerStageProgress(ref PlayerStageProgress progress, int id){
		for (int i = 0; i < player.playerProgressData.StageData.Count; i++) {
			if(player.playerProgressData.StageData[i].StageID == id){
				progress = player.playerProgressData.StageData[i];
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Stops after the first match, so any later entries with the same id stay in the list.
    /// </summary>
    public bool RemovePlayerMission(string id)
    {//only will remove the first one it found
        for(int i = 0; i < player.playerData.Missions.Count; i++)
        {
            if(player.playerData.Missions[i].MissionID == id)
            {
                player.playerData.Missions.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// These Find helpers return the first definition that matches the predicate, or null when none
    /// does, because List.Find returns the default for reference types.
    /// </summary>
    public NewPlaneProperty FindPlaneProperty(Predicate<NewPlaneProperty> predict)
    {
        return planeData.PlaneList.Find(predict);
    }

    public NewStageProperty FindStageProperty(Predicate<NewStageProperty> predict)
    {
        return stageData.StageList.Find(predict);
    }

    public NewWorldProperty FindWorldProperty(Predicate<NewWorldProperty> predict)
    {
        return worldData.WorldList.Find(predict);
    }

    public MissionProperty FindMissionProperty(Predicate<MissionProperty> predict)
    {
        return missionData.missionProperty.Find(predict);
    }

	/// <summary>
	/// Rebuilds the star total from the stage entries, counting only values from 1 to 3, so entries
	/// at -1 (locked) or 0 add nothing. Stages with 3, 2 and -1 stars give a total of 5.
	/// </summary>
	public void BatchTotalStars()
    {
        int totalStars = 0;

        for (int i = 0; i < player.playerData.StageList.Count; i++)
        {
            if (player.playerData.StageList[i].Stars > 0 && player.playerData.StageList[i].Stars <= 3)
                totalStars += player.playerData.StageList[i].Stars;
        }

        player.playerData.Stars = totalStars;
    }

    /// <summary>
    /// Adds a world entry for each world whose star requirement is met by the stored total and that
    /// the player does not own yet. With 45 stars, a world that needs 40 is added and one that
    /// needs 50 is not. The check reads the saved total, so it relies on that total being current.
    /// </summary>
    public void BatchWorldCleared()
    {
        worldData.WorldList.ForEach(f =>
        {
            if ((int)player.playerData.Stars >= f.StarsUnlocked && !player.playerData.WorldList.Exists(x => x.WorldID == f.WorldID))
            {
                PlayerWorld world = new PlayerWorld ();
                world.WorldID = f.WorldID;
                world.IsObtainWorldPlane = false;
                AddPlayerWorld (world);
            }
        });
    }

	/// <summary>
	/// Grants every non-event world that is not already owned, with no star check.
	/// </summary>
	public void BatchInAppPurchaseUnlockAllWorlds(){
		worldData.WorldList.ForEach(f =>
		{
			if(!f.IsEventWorld && !player.playerData.WorldList.Exists(x => x.WorldID == f.WorldID))
			{
				PlayerWorld world = new PlayerWorld ();
				world.WorldID = f.WorldID;
				world.IsObtainWorldPlane = false;
				AddPlayerWorld (world);	
			}	
		});
	}

	/// <summary>
	/// Grants every plane that is neither hidden nor already owned, flagged as new so that it shows
	/// up as unseen.
	/// </summary>
	public void BatchInAppPurchaseUnlockAllPlanes(){
		planeData.PlaneList.ForEach(f =>
			{
				if(!f.IsHidden && !player.playerData.PlaneList.Exists(x => x.PlaneID == f.PlaneID))
				{
					AddPlayerPlane (new PlayerPlane{PlaneID = f.PlaneID, IsNew = true});
				}	
			});
	}

	/// <summary>
	/// Sets the current stage to the survival stage of the player's first plane, found by matching
	/// GetFirstPlane against each owned plane's ID. It then makes sure the "FinishedTutorial" and
	/// "IsSetOnlineName" statuses exist, created as false when absent, and caches both values.
	/// </summary>
	public void SetDefaultData()
    {
		PlayerPlane firstPlane = player.playerData.PlaneList.Find(x => x.ID == player.playerData.GetFirstPlane());
		player.playerData.Stage = FindPlaneProperty(x => x.PlaneID == firstPlane.PlaneID).SurvivalStageID;
		

		PlayerStatus finishedTutorialStatus = null;
		if(!GetPlayerStatus(ref finishedTutorialStatus, "FinishedTutorial")){//create new false when not found any
			finishedTutorialStatus = new PlayerStatus{StatusID = "FinishedTutorial", Value = false};
			if(!AddPlayerStatus(finishedTutorialStatus))
				throw new System.InvalidOperationException("Already have a status while trying to add new one");
		}
		finishTutorial = (bool)finishedTutorialStatus.Value;


		PlayerStatus isSetOnlineNameStatus = null;
		if(!GetPlayerStatus(ref isSetOnlineNameStatus, "IsSetOnlineName")){//create new false when not found any
			isSetOnlineNameStatus = new PlayerStatus{StatusID = "IsSetOnlineName", Value = false};
			if(!AddPlayerStatus(isSetOnlineNameStatus))
				throw new System.InvalidOperationException("Already have a status while trying to add new one");
		}
		isSetOnlineName = (bool)isSetOnlineNameStatus.Value;
	}

	/// <summary>
	/// Picks a random survival stage that is not an event stage, drawing again whenever the pick
	/// equals the current stage, so the result always differs from the stage that was set before.
	/// </summary>
	public void SetRandomNewSurvivalStage(){
		List<NewStageProperty> stageList = stageData.StageList.FindAll (x => x.StageGameMode == GameMode.Survival && !x.IsEvent);
		int index, stageID;
		do{
			index = UnityEngine.Random.Range(0, stageList.Count);
			stageID = stageList[index].StageID;
		} while((int)player.playerData.Stage == stageID);
		player.playerData.Stage = stageID;
	}
	
	/// <summary>
	/// The getter reads only the cached field. The setter updates the cache and the saved status
	/// together, creating the status if it is missing.
	/// </summary>
	public bool FinishedTutorial{
		get{return finishTutorial;}
		set{
			finishTutorial = value;
			PlayerStatus finishedTutorialStatus = null;
			if(!GetPlayerStatus(ref finishedTutorialStatus, "FinishedTutorial")){//create new false when not found any
				finishedTutorialStatus = new PlayerStatus{StatusID = "FinishedTutorial", Value = false};
				if(!AddPlayerStatus(finishedTutorialStatus))
					throw new System.InvalidOperationException("Already have a status while trying to add new one");
			}
			finishedTutorialStatus.Value = value;
		}
	}
	
	//only if the name is not guest
	public bool IsSetOnlineName{
		// True only when the cached flag is set and the player's name is not the literal "Guest";
		// the setter stores the flag without regard to the name.
		get{return player.playerData.PlayerName != "Guest" && isSetOnlineName;}
		set{
			isSetOnlineName = value;
			PlayerStatus isSetOnlineStatus = null;
			if(!GetPlayerStatus(ref isSetOnlineStatus, "IsSetOnlineName")){//create new false when not found any
				isSetOnlineStatus = new PlayerStatus{StatusID = "IsSetOnlineName", Value = false};
				if(!AddPlayerStatus(isSetOnlineStatus))
					throw new System.InvalidOperationException("Already have a status while trying to add new one");
			}
			isSetOnlineStatus.Value = value;
		}
	}

	public void HandleNewTweaksAvailable(){
		Tweaks.UpdateTweaks ();
	}
#endregion

	#region IAP

	/// <summary>
	/// Asks the store for the player's purchases of these five product ids; the results arrive in
	/// QueryHandle.
	/// </summary>
	public void MonetizationQuery()
    {
		JalnovexAndroidIAP.Query (QueryHandle, new string[]{ "new25coins", "new100coins", "new400coins", "newremoveads", "newallplane" });
	}

	/// <summary>
	/// Restores purchases: a purchased remove-ads item sets the "RemoveAds" status, and a purchased
	/// all-planes item sets "AllPlanes" without granting the planes themselves. Coin packs are
	/// consumables and are skipped. A failed query only shows the failure popup.
	/// </summary>
	void QueryHandle(bool isSuccess, List<GooglePurchase> items){
		if(isSuccess){
			foreach(GooglePurchase item in items){
				if(item.productId == "newremoveads" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased){//remove_ads
					PlayerStatus removeAds = null;
					if(!GetPlayerStatus(ref removeAds, "RemoveAds")){//create new false when not found any
						removeAds = new PlayerStatus{StatusID = "RemoveAds", Value = false};
						if(!AddPlayerStatus(removeAds))
							throw new System.InvalidOperationException("Already have a status while trying to add new one");
					}
					removeAds.Value = true;
				} else if(item.productId == "newallplane" && item.purchaseState == GooglePurchase.GooglePurchaseState.Purchased){//all_plane
					PlayerStatus unlockAllPlane = null;
					if(!GetPlayerStatus(ref unlockAllPlane, "AllPlanes")){//create new false when not found any
						unlockAllPlane = new PlayerStatus{StatusID = "AllPlanes", Value = false};
						if(!AddPlayerStatus(unlockAllPlane))
							throw new System.InvalidOperationException("Already have a status while trying to add new one");
					}
					unlockAllPlane.Value = true;
				} else {//consumables //skip
				}
			}
			Singleton<GameControl>.Instance.PopupRestoreSuccessful ();
		} else {
			Singleton<GameControl>.Instance.PopupRestoreFailed();
		}
	}

	/// <summary>
	/// Consumable purchase path; the store result arrives in PurchaseAndConsumeHandle.
	/// </summary>
	public void MonetizationPurchaseAndConsume(string productID)
    {
		JalnovexAndroidIAP.PurchaseAndConsume(productID, PurchaseAndConsumeHandle);
	}

	/// <summary>
	/// Coin packs add 25, 100 or 400 coins and refresh the currency display. The two
	/// non-consumables set their status, and all-planes also unlocks every visible plane. After any
	/// successful result the data is saved locally and then online, and a failed purchase changes
	/// nothing.
	/// </summary>
	public void PurchaseAndConsumeHandle(bool isSuccess, GooglePurchase item)
    {
		if(isSuccess)
        {
			if(item.productId == "new25coins"){
				AddCoin (25);
				GameUI<GameUICurrency>.Instance.Refresh ();
				SoundManager.PlaySFX ("Accept");
			} else if(item.productId == "new100coins") {
				AddCoin (100);
				GameUI<GameUICurrency>.Instance.Refresh ();
				SoundManager.PlaySFX ("Accept");
			} else if(item.productId == "new400coins") {
				AddCoin (400);
				GameUI<GameUICurrency>.Instance.Refresh ();
				SoundManager.PlaySFX ("Accept");
			} else if(item.productId == "newremoveads") {
				PlayerStatus removeAds = null;
				if(!GetPlayerStatus(ref removeAds, "RemoveAds")){//create new false when not found any
					removeAds = new PlayerStatus{StatusID = "RemoveAds", Value = false};
					if(!AddPlayerStatus(removeAds))
						throw new System.InvalidOperationException("Already have a status while trying to add new one");
				}
				removeAds.Value = true;
				SoundManager.PlaySFX ("Accept");
			} else if(item.productId == "newallplane") {
				PlayerStatus unlockAllPlane = null;
				if(!GetPlayerStatus(ref unlockAllPlane, "AllPlanes")){//create new false when not found any
					unlockAllPlane = new PlayerStatus{StatusID = "AllPlanes", Value = false};
					if(!AddPlayerStatus(unlockAllPlane))
						throw new System.InvalidOperationException("Already have a status while trying to add new one");
				}
				unlockAllPlane.Value = true;
				BatchInAppPurchaseUnlockAllPlanes();
				SoundManager.PlaySFX ("Accept");
			}
			player.Save ();
			Singleton<GameData>.Instance.SaveToOnline ();
		}
	}

	/// <summary>
	/// Non-consumable purchase path; the store result arrives in PurchaseHandle.
	/// </summary>
	public void MonetizationPurchase(string productID)
    {
		JalnovexAndroidIAP.Purchase (productID, PurchaseHandle);
	}
	
	/// <summary>
	/// Handles only the remove-ads and all-planes products. A successful result with any other id
	/// still saves locally and online, while a failure does nothing.
	/// </summary>
	public void PurchaseHandle(bool isSuccess, GooglePurchase item)
    {
		if(isSuccess)
        {
			if(item.productId == "newremoveads")
            {//remove_ads
				PlayerStatus removeAds = null;
				if(!GetPlayerStatus(ref removeAds, "RemoveAds"))
                {//create new false when not found any
					removeAds = new PlayerStatus{StatusID = "RemoveAds", Value = false};
					if(!AddPlayerStatus(removeAds))
						throw new System.InvalidOperationException("Already have a status while trying to add new one");
				}
				removeAds.Value = true;
				SoundManager.PlaySFX ("Accept");
			} else if(item.productId == "newallplane"){//all_plane
				PlayerStatus unlockAllPlane = null;
				if(!GetPlayerStatus(ref unlockAllPlane, "AllPlanes")){//create new false when not found any
					unlockAllPlane = new PlayerStatus{StatusID = "AllPlanes", Value = false};
					if(!AddPlayerStatus(unlockAllPlane))
						throw new System.InvalidOperationException("Already have a status while trying to add new one");
				}
				unlockAllPlane.Value = true;
				BatchInAppPurchaseUnlockAllPlanes();
				SoundManager.PlaySFX ("Accept");
			}
			player.Save ();
			Singleton<GameData>.Instance.SaveToOnline ();
		}
	}

	#endregion
}
