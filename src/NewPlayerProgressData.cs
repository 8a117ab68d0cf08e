/*
 * Defines the serializable records that make up saved player progress: planes, stages, worlds,
 * achievements, statuses, missions and per-stage coin data. PlayerPlane holds most of the logic.
 * Its derived stats are computed on every read from Level, Rank and PlaneID, together with
 * DataList constants and the plane definitions in GameData. AddEXP moves a plane through its
 * levels. The other records mainly hold values, with helpers to copy missions, parse mission
 * timestamps and pack coin states into bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds per-stage progress entries. The list starts empty, never null.
/// </summary>
public class NewPlayerProgressData
{  
    public List<PlayerStageProgress> StageData;

    public NewPlayerProgressData()
    {
        StageData = new List<PlayerStageProgress>();
    } 
}

[System.Serializable]
public class PlayerPlane
{
    public string ID;
    public int PlaneID;
    public bool IsNew;
    public int Level;
    public int Rank;
    public double XP;
    public int FlightXP;
    public int Experience;
	
	/// <summary>
	/// One generator is shared by all planes and used only by GenerateId.
	/// </summary>
	static System.Random rng = new System.Random();

    public double PixelPower
    {
        get
        {
            return CalculatePixelPower();
        }
    }

    public int ExperienceForLevel
    {
        get
        {
            return CalculateExperienceForLevel(Level);
        }
    }

    public int LevelCap
    {
        get
        {
            return CalculateLevelCap();
        }
    }

    public int TotalExperienceCollected
    {
        get
        {
            return CalculateTotalExperience();
        }

    }

    public PlaneAttribute[] Attributes
    {
        get
        {
            return GetAttributes();
        }
    }

    public int MaxRank
    {
        get
        {
            return GetMaxRank();
        }
    }

    public string Rarity
    {
        get
        {
            return GetRarity();
        }
    }

    public PlayerPlane()
    {
        ID = GenerateId();
        PlaneID = 0;
        IsNew = false;
        Level = 1;
        Rank = 1;
        Experience = 0;
        FlightXP = 0;
    }

    /// <summary>
    /// The ID is copied rather than regenerated, so the copy refers to the same owned plane.
    /// </summary>
    public PlayerPlane(PlayerPlane plane)
    {
        ID = plane.ID;
        PlaneID = plane.PlaneID;
        IsNew = plane.IsNew;
        Level = plane.Level;
        Rank = plane.Rank;
        Experience = plane.Experience;
        FlightXP = plane.FlightXP;
    }

    /// <summary>
    /// Overflow carries into the next level recursively. Example: with Experience 80,
    /// ExperienceForLevel 100 and exp 50, the total of 130 reaches 100. Level then rises,
    /// Experience resets to 0, and the remaining 30 is added against the new level's requirement.
    /// Once Level equals LevelCap the call returns and any remaining experience is dropped. With
    /// isFake the level still changes but no analytics events fire.
    /// </summary>
    public void AddEXP(int exp, bool isFake = false)
    {
        if (Level == LevelCap)
            return;

        if (Experience + exp < ExperienceForLevel)
            Experience += exp;
        else
        {
            int exceededEXP = (Experience + exp) - ExperienceForLevel;

            Level++;
            Experience = 0;
            if (!isFake)
            {
                Singleton<GameAnalyticsManager>.Instance.TriggerPlaneLevelUp(this, MaxRank, Level);

                Singleton<GameAnalyticsManager>.Instance.TriggerPlaneLevelUp();
            }
            AddEXP(exceededEXP, isFake);
        }
    }

    public float CalculateAttributeChance(PlaneAttributeType att, bool isForDisplay = false)
    {
        // Find returns null for a type this plane lacks, and the result then stays 0.
        PlaneAttribute planeAttribute = Attributes.ToList().Find(x => x.attribute == att);
        float result = 0;
        if (planeAttribute != null)
        {
            // The attribute counts if it is unlocked, if the plane is above rank 1, or if the
            // value is only for display.
            if (planeAttribute.IsUnlocked || Rank > 1 || isForDisplay)
            {
                float multi = 0;
                switch (planeAttribute.attribute)
                {
                    case PlaneAttributeType.FuelEfficiency:

                        multi = DataList.FuelEfficiencyMultiplier;
                        break;

                    case PlaneAttributeType.FuelPerTank:
                        multi = DataList.FuelPerTankMultiplier;
                        break;

                    case PlaneAttributeType.FlyingCoinChance:
                        multi = DataList.FlyingCoinChanceMultiplier;
                        break;

                    case PlaneAttributeType.CoinDoublerChance:
                        multi = DataList.CoinDoublerChanceMultiplier;
                        break;

                    case PlaneAttributeType.ScorePerCoin:
                        multi = DataList.ScorePerCoinMultiplier;
                        break;

                    case PlaneAttributeType.ScorePerDistance:
                        multi = DataList.ScorePerDistanceMultiplier;
                        break;
                }

                // Each stage triples the value: stage 1 gives the multiplier itself and stage 3
                // gives 9 times it. A type not handled by the switch leaves multi at 0.
                result = multi * Mathf.Pow(3, planeAttribute.Stage - 1);
            }
        }

        return result;
    }

    private int CalculateExperienceForLevel(int level)
    {
        // The requirement is multiplied by ScaleFactor once per LevelSteps levels. Level 1 has
        // exponent 0 and so needs InitialLevelExp, rounded.
        return Mathf.RoundToInt(DataList.InitialLevelExp * Mathf.Pow(DataList.ScaleFactor, (float)(level - 1) / (float)DataList.LevelSteps));
    }


    private int CalculateLevelCap()
    {
        // The cap doubles per rank: rank 1 gives LevelCapMultiplier and rank 3 gives 4 times it.
        return Mathf.RoundToInt(Mathf.Pow(2, Rank - 1)) * DataList.LevelCapMultiplier;
    }

    private double CalculatePixelPower()
    {
        // Both the base and the per-level gain use MaxRank from the plane definition, not the
        // current Rank.
        return (DataList.BasePixelPower + (DataList.BasePixelPowerPerRank * MaxRank)) + Level * (DataList.PixelPowerPerLevel + DataList.PixelPowerPerLevelRankMultiplier * MaxRank);
    }

    //Calculate Total Plane Experience
    private int CalculateTotalExperience()
    {
        int expForPreviousLevels = 0;
        // For Level 3 this sums the requirements of levels 1 and 2, then adds the experience held
        // in level 3.
        for (int i = 1; i < Level; i++)
        {
            expForPreviousLevels += CalculateExperienceForLevel(i);
        }

        return expForPreviousLevels + Experience;
    }

    private PlaneAttribute[] GetAttributes()
    {
        // A PlaneID missing from the plane list makes Find return null, and this access throws.
        return Singleton<GameData>.Instance.planeData.PlaneList.Find(x => x.PlaneID == PlaneID).Attributes;
    }

    private int GetMaxRank()
    {
        return Singleton<GameData>.Instance.planeData.PlaneList.Find(x => x.PlaneID == PlaneID).MaxStars;
    }

    private string GetRarity()
    {
        // Any MaxRank other than 2 or 3, including 1, yields "EPIC".
        if (MaxRank == 2)
            return "COMMON";
        else if (MaxRank == 3)
            return "RARE";
        else
            return "EPIC";
    }

    public static string GenerateId()
    {
        // The ID is timestamp text followed by a random number from 1 to 9998. Its digit count
        // varies, so IDs differ in length.
        return TimeStamp.Now.ToString() + rng.Next(1, 9999);
    }
}

[System.Serializable]
public class PlayerStage
{
	public int StageID;
	public int Stars;
	public int BestDistance;
	public int BestScore;
	public bool IsNew;

    public PlayerStage()
    {
        StageID = 0;
        Stars = 0;
        BestDistance = 0;
        BestScore = 0;
		IsNew = false;
    }

    public PlayerStage(int id, int stars)
    {
        StageID = id;
        Stars = stars;
        BestDistance = 0;
        BestScore = 0;
		IsNew = false;
    }

    /// <summary>
    /// BestDistance is not assigned here and keeps its default 0.
    /// </summary>
    public PlayerStage(int id, int stars, int score)
    {
        StageID = id;
        Stars = stars;
        BestScore = score;
		IsNew = false;
    }
	
	public PlayerStage(int id, int stars, bool newstage)
	{
		StageID = id;
		Stars = stars;
		BestDistance = 0;
		IsNew = newstage;
	}
	
	
	public PlayerStage(int id, int stars, int score, bool newstage)
    {
        StageID = id;
        Stars = stars;
        BestScore = score;
		IsNew = newstage;
    }
}

[System.Serializable]
public class PlayerWorld
{

    public int WorldID;
    public bool IsObtainWorldPlane;

    public PlayerWorld()
    {
        WorldID = 0;
        IsObtainWorldPlane = false;
    }

    public PlayerWorld(int id, bool isObtainPlane = false)
    {
        WorldID = id;
        IsObtainWorldPlane = isObtainPlane;
    }
}

[System.Serializable]
public class PlayerAchievement
{
    public string AchievementID;
    public bool IsAchieved;
    public bool IsClaimed;

    public PlayerAchievement()
    {
        AchievementID = null;
        IsAchieved = false;
        IsClaimed = false;
    }

    public PlayerAchievement(string id, bool achieved, bool claimed = false)
    {
        AchievementID = id;
        IsAchieved = achieved;
        IsClaimed = claimed;
    }
}

[System.Serializable]
public class PlayerStatus
{
    public string StatusID;
    /// <summary>
    /// Held as object, so callers that cast with (int) need a boxed int stored here.
    /// </summary>
    public object Value;

    public PlayerStatus()
    {
        StatusID = null;
        Value = null;
    }

    public PlayerStatus(string id, object val)
    {
        StatusID = id;
        Value = val;
    }
}

[System.Serializable]
public class PlayerMission
{
    public string MissionID;
	public string TimeUpTimeStamp;
	public List<object> Values;
	public bool IsSuccess;
	public bool IsClaimed;
	
	

    public PlayerMission()
    {
        MissionID = null;
		TimeUpTimeStamp = null;
		Values = null;
        IsSuccess = false;
		IsClaimed = false;
    }

    /// <summary>
    /// Values goes into a new list, so adding or removing values on the copy leaves the source list
    /// alone. The value objects themselves are shared.
    /// </summary>
    public PlayerMission(PlayerMission clone)
    {
        MissionID = clone.MissionID;
		TimeUpTimeStamp = clone.TimeUpTimeStamp;
		Values = new List<object>(clone.Values);
		IsSuccess = clone.IsSuccess;
		IsClaimed = clone.IsClaimed;
    }
	
	public PlayerMission(string id, long time, List<object> vals)
	{
		this.MissionID = id;
		// The time is stored as decimal text and read back by GetTimeStamp.
		this.TimeUpTimeStamp = time.ToString();
		this.Values = new List<object>(vals);
		this.IsSuccess = false;
		this.IsClaimed = false;
	}
	
	public PlayerMission(string id, long time, List<object> vals, bool done, bool claimed)
    {
        this.MissionID = id;
        this.TimeUpTimeStamp = time.ToString();
        this.Values = new List<object>(vals);
        this.IsSuccess = done;
		this.IsClaimed = claimed;
    }
	
	public long GetTimeStamp()
	{
		// Null or empty text gives 0. Any other text must parse as a 64-bit integer, or Convert
		// throws.
		return string.IsNullOrEmpty(TimeUpTimeStamp) ? 0 : System.Convert.ToInt64( TimeUpTimeStamp );
	}
}

[System.Serializable]
public class PlayerStageProgress
{
	public int StageID;
	public string UDID;
	public byte[] Property;

    public PlayerStageProgress()
    {
        StageID = 0;
        UDID = null;
		Property = null;
    }
	
	public PlayerStageProgress(int id, string udid ,byte[] property)
	{
		StageID = id;
		UDID = udid;
		Property = property;
	}
	
	/// <summary>
	/// Packs the state of each outlined coin into one byte, pattern by pattern in list order: 1
	/// when set, 0 when clear. Coins without an outline are skipped. For example, coins (outlined,
	/// set), (not outlined), (outlined, clear) give [1, 0].
	/// </summary>
	public static byte[] ToArrayByte(List<PatternProperty> list)
	{
		List<byte> bytes = new List<byte>();
		list.ForEach(x => x.coins.ForEach(y => 
		{
			if(y.outline) bytes.Add(y.state ? (byte) 1 : (byte) 0);
		}));
		
		return bytes.ToArray();
	}
}
