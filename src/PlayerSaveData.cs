/*
 * Holds the whole player save in two shapes. PlayerSaveData keeps numbers and strings in CodeStage
 * ObscuredTypes, while UnobscuredPlayerSaveData mirrors it with plain fields. Obscured and
 * Unobscured convert one into the other field by field. Both constructors build the same
 * new-player state. PlayerSaveData adds timestamp parsing and helpers for the four-slot flight
 * team.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System;

/// <summary>
/// The conversion methods assign each field by name, so these fields have to stay in step with
/// PlayerSaveData.
/// </summary>
public class UnobscuredPlayerSaveData
{
	public int Stage;
	public int 	Coins;
	public int 	Gems;
	public int 	Stars;
	public List<PlayerPlane> PlaneList;
	public List<string> PlaneTeam;
	public List<PlayerStage> StageList;
	public List<PlayerWorld> WorldList;
	public List<PlayerAchievement> Achievements;
	public List<PlayerStatus> Statuses;
	public List<PlayerMission> Missions;
	public string PlayerName;
	public string LoginTimeStamp;
	public string GiftTimeStamp;
	public string FreeGemTimeStamp;
	public int GiftBoxesCollected;
	public int GiftBoxesCount;
	public string GiftOnfflineTimer;
	
	
	public UnobscuredPlayerSaveData()
	{
		Stage = 1;
		Coins = DataList.startCoins;
		Gems = DataList.startGems;
		Stars = 0;
		PlayerName = "Guest";
		PlaneList = new List<PlayerPlane>();
		// A new player owns one default plane, which also fills the first team slot.
		PlaneList.Add(new PlayerPlane());
		
		PlaneTeam = new List<string>();
		PlaneTeam.Add(PlaneList[0].ID);
		
		StageList = new List<PlayerStage>();
		StageList.Add(new PlayerStage(1, 0, true));
		
		WorldList = new List<PlayerWorld>();
		WorldList.Add(new PlayerWorld(0, false));
		
		Achievements = new List<PlayerAchievement>();
		Statuses = new List<PlayerStatus>();
		Missions = new List<PlayerMission>();
		
		// Every new save starts with this mission. Its expiry is TimeStamp.Now plus 86400, stored
		// as text, and its single value is a boxed 0.
		Missions.Add(new PlayerMission()
		{
			MissionID = "TotalFly1",
			TimeUpTimeStamp = (TimeStamp.Now + 86400).ToString(),
			Values = new List<object>() {0},
			IsSuccess = false,
			IsClaimed = false,
		});
				
		LoginTimeStamp = "0";
		GiftTimeStamp = "0";
		GiftBoxesCollected = 0;
		GiftBoxesCount = 0;
		FreeGemTimeStamp = "0";
		GiftOnfflineTimer = "0";
	}
	
	/// <summary>
	/// The lists are new, so adding or removing entries in one save leaves the other alone. The
	/// plane, stage and other element objects are shared between both saves. Appending string.Empty
	/// turns a null string into an empty one.
	/// </summary>
	public PlayerSaveData Obscured()
	{
		return new PlayerSaveData()
		{
			Stage = Stage,
			Coins = Coins,
			Gems = Gems,
			Stars = Stars,
			PlaneList = new List<PlayerPlane>(PlaneList),
			PlaneTeam = new List<string>(PlaneTeam),
			StageList = new List<PlayerStage>(StageList),
			WorldList = new List<PlayerWorld>(WorldList),
			Achievements = new List<PlayerAchievement>(Achievements),
			Statuses = new List<PlayerStatus>(Statuses),
			Missions = new List<PlayerMission>(Missions),
			PlayerName = PlayerName+string.Empty,
			LoginTimeStamp = LoginTimeStamp+string.Empty,
			GiftTimeStamp = GiftTimeStamp+string.Empty,
			GiftBoxesCollected = GiftBoxesCollected,
			GiftBoxesCount = GiftBoxesCount,
			FreeGemTimeStamp = FreeGemTimeStamp+string.Empty,
			GiftOnfflineTimer = GiftOnfflineTimer+string.Empty
		};
	}
}

public class PlayerSaveData 
{
    public ObscuredInt Stage;
    public ObscuredInt Coins;
    public ObscuredInt Gems;
    public ObscuredInt Stars;
    public List<PlayerPlane> PlaneList;
    public List<string> PlaneTeam;
    public List<PlayerStage> StageList;
    public List<PlayerWorld> WorldList;
    public List<PlayerAchievement> Achievements;
	public List<PlayerStatus> Statuses;
	public List<PlayerMission> Missions;
	public ObscuredString PlayerName;
	public ObscuredString LoginTimeStamp;
	public ObscuredString GiftTimeStamp;
	public ObscuredInt GiftBoxesCollected;
	public ObscuredInt GiftBoxesCount;
	public ObscuredString FreeGemTimeStamp;
	public ObscuredString GiftOnfflineTimer;	

    public PlayerSaveData()
    {
        // Runs before DataList.startCoins and startGems are read below.
        Tweaks.SetCurrencyStartAmount();
		
        Stage = 1;
        Coins = DataList.startCoins;
        Gems = DataList.startGems;
        Stars = 0;

        PlaneList = new List<PlayerPlane>();
        PlaneList.Add(new PlayerPlane());
		
        PlaneTeam = new List<string>();
        PlaneTeam.Add(PlaneList[0].ID);

        StageList = new List<PlayerStage>();
        StageList.Add(new PlayerStage(1, 0, true));

        WorldList = new List<PlayerWorld>();
        WorldList.Add(new PlayerWorld(0, false));
		
		Achievements = new List<PlayerAchievement>();
		Statuses = new List<PlayerStatus>();
		Missions = new List<PlayerMission>();
		
		Missions.Add(new PlayerMission()
		{
			MissionID = "TotalFly1",
			TimeUpTimeStamp = (TimeStamp.Now + 86400).ToString(),
			Values = new List<object>() {0},
			IsSuccess = false,
			IsClaimed = false,
		});
		
		PlayerName = "Guest";
		LoginTimeStamp = "0";
		GiftTimeStamp = "0";
		GiftBoxesCollected = 0;
		GiftBoxesCount = 0;
		GiftOnfflineTimer = "0";
    }
	
	
	public long GetLoginTimestamp()
	{
		// The concatenation turns the obscured string into plain text and null into empty. Empty
		// yields 0; other text must be a valid 64-bit integer, or Convert throws.
		return string.IsNullOrEmpty(LoginTimeStamp + string.Empty) ? 0 : System.Convert.ToInt64( LoginTimeStamp + string.Empty );
	}
	
	public long GetGiftTimestamp()
	{
		return string.IsNullOrEmpty(GiftTimeStamp + string.Empty) ? 0 : System.Convert.ToInt64( GiftTimeStamp + string.Empty );
	}
	
	public long GetOfflineGiftTimestamp()
	{
		return string.IsNullOrEmpty(GiftOnfflineTimer + string.Empty) ? 0 : System.Convert.ToInt64( GiftOnfflineTimer + string.Empty );
	}
	
	public long GetFreeGemTimestamp()
	{
		return string.IsNullOrEmpty(FreeGemTimeStamp + string.Empty) ? 0 : System.Convert.ToInt64( FreeGemTimeStamp + string.Empty );	
	}
	
    /// <summary>
    /// Pads the team to four slots, then returns the first non-null ID, so [null, "A", null, null]
    /// returns "A". If every slot is null, the first owned plane goes into slot 0 and is returned.
    /// This needs PlaneList to hold at least one plane.
    /// </summary>
    public string GetFirstPlane()
    {
        this.CreateEmptyFlightTeam();

        string id = null;
        foreach (string item in PlaneTeam)
        {
            if (item != null)
            {
                id = item;
                break;
            }
        }

        // No plane equppied, apply default
        if (id == null)
        {
            this.PlaneTeam[0] = this.PlaneList[0].ID;
            id = this.PlaneTeam[0];
        }

        return id;
    }
	
    public void CreateEmptyFlightTeam()
    {
        // This only grows the list; a team longer than four is left as is.
        while (PlaneTeam.Count < 4)
        {
            PlaneTeam.Add(null);
        }
    }
	
	
	/// <summary>
	/// Makes the same list copies and string conversion as Obscured, in the other direction.
	/// Obscured values turn into plain ints and strings on assignment.
	/// </summary>
	public UnobscuredPlayerSaveData Unobscured()
    {
        return new UnobscuredPlayerSaveData()
        {
            Stage = Stage,
            Coins = Coins,
            Gems = Gems,
            Stars = Stars,
            PlaneList = new List<PlayerPlane>(PlaneList),
            PlaneTeam = new List<string>(PlaneTeam),
            StageList = new List<PlayerStage>(StageList),
            WorldList = new List<PlayerWorld>(WorldList),
			Achievements = new List<PlayerAchievement>(Achievements),
			Statuses = new List<PlayerStatus>(Statuses),
			Missions = new List<PlayerMission>(Missions),
			PlayerName = PlayerName+string.Empty,
			LoginTimeStamp = LoginTimeStamp+string.Empty,
			GiftTimeStamp = GiftTimeStamp+string.Empty,
			GiftBoxesCollected = GiftBoxesCollected,
			GiftBoxesCount = GiftBoxesCount,
			FreeGemTimeStamp = FreeGemTimeStamp+string.Empty,
			GiftOnfflineTimer = GiftOnfflineTimer+string.Empty
        };
    }
}
