/*
 * Turns a server tweak table into encrypted numbers and later decodes those numbers into the
 * game's tuning values. EncryptHash and EncryptArrayList walk a nested Hashtable and ArrayList
 * tree and replace each number with the long from ObscuredDouble.GetEncrypted. UpdateTweaks reads
 * named sections of Shared.Tweaks.Instance.tweaks. Each Set helper loads a stored long back into
 * an ObscuredDouble with SetEncrypted, casts it to double and narrows it into a DataList field.
 * The readers only work on a table that has already been through EncryptHash, because they unbox
 * every value as long.
 */
using UnityEngine;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public enum AchievementDisplayFormat
{
	Normal,
	TimeSpan,
}

public static class Tweaks
{
	public delegate void NewTweaksAvailableCallback();
	/// <summary>
	/// Raised only through FireTweaksEvent. UpdateTweaks does not raise it, so applying tweaks and
	/// notifying listeners are separate calls.
	/// </summary>
	public static event NewTweaksAvailableCallback OnNewTweaksAvailable;

	private static ObscuredDouble planeMaxSpeed;
	private static ObscuredDouble lowerTweakLimit;
	private static ObscuredDouble upperTweakLimit;
	private static ObscuredDouble secondsTweaksPerPlane;

	/// <summary>
	/// Converts every non-string leaf of the table to its encrypted long, in place. Nested
	/// Hashtables are walked recursively and stay the same objects, while nested ArrayLists are
	/// swapped for the new list that EncryptArrayList returns.
	/// </summary>
	public static void EncryptHash(Hashtable table) 
	{
		// Any exception ends the walk silently. Null values are kept as they are. Entries
		// converted before an exception stay encrypted and the rest stay raw.
		try {
			// The keys are copied first because the loop removes and re-adds entries, which would
			// break an enumerator over table.Keys.
			var keys = new System.Collections.ArrayList(table.Keys);
			for (int i = 0; i < keys.Count; i++) 
			{
				if (table[keys[i]] == null)
					continue;
				if (table[keys[i]].GetType() == typeof(Hashtable)) 
				{
			
					EncryptHash((Hashtable)table[keys[i]]);
				} 
				else if (table[keys[i]].GetType() == typeof(ArrayList)) 
				{
					
					table[keys[i]] = EncryptArrayList((ArrayList)table[keys[i]]);
				}
				else if (table[keys[i]].GetType() != typeof(string)) 
				{
					// Any non-string value, such as an int 5 or a double 2.5, becomes an
					// ObscuredDouble and is stored back as the boxed long from GetEncrypted.
					// Strings keep their text.
					ObscuredDouble val = Convert.ToDouble(table[keys[i]]);
					table.Remove(keys[i]);
					table.Add(keys[i],val.GetEncrypted());
					val.SetEncrypted((long)table[keys[i]]);
			
			
				}
			}
		} catch (Exception e) {
						 
				}
	

	}
	
	public static ArrayList EncryptArrayList(ArrayList list)
	{
		var result = new ArrayList();
		foreach(var element in list)
		{
			if (element == null || element.GetType() == typeof(string))
			{
				result.Add(element);
			}
			else if (element.GetType() == typeof(Hashtable)) 
			{
				// The Hashtable is encrypted in place, so the result holds the same object.
				EncryptHash((Hashtable)element);
				result.Add(element);
			}
			else if (element.GetType() == typeof(ArrayList)) 
			{
				result.Add(EncryptArrayList((ArrayList)element));
			}
			else
			{
				ObscuredDouble val = Convert.ToDouble (element);
				result.Add(val.GetEncrypted ());
			}
		}
		return result;
	}

	public static void FireTweaksEvent()
	{
		if (OnNewTweaksAvailable != null)
		{
			OnNewTweaksAvailable();
		}
	}

	/// <summary>
	/// Applies each section in a fixed order. A section whose table is missing or of another type
	/// is skipped, because the as casts yield null. Currency start amounts are not part of this
	/// pass.
	/// </summary>
	public static void UpdateTweaks() 
	{


		ObscuredDouble convertd=0;

		// The plane and achievement lists go to GameData undecoded.
		System.Collections.IList planeData = Shared.Tweaks.Instance.tweaks ["plane_data"] as System.Collections.IList;
		System.Collections.IList achievementData = Shared.Tweaks.Instance.tweaks ["achievenemt_data"] as System.Collections.IList;
		Hashtable behaviourData = Shared.Tweaks.Instance.tweaks ["flight_behaviour"] as Hashtable;

		if (planeData != null)
			Singleton<GameData>.Instance.SetPlaneData(planeData);
		if (achievementData != null)
			Singleton<GameData>.Instance.SetAchievementsData(achievementData);

		SetInGameCosts();

		if (behaviourData != null) 
		{
			// This decoding pattern is used throughout: load the stored long with SetEncrypted,
			// read the plain double through the explicit cast, then narrow it. The (long) unbox
			// needs exactly a boxed long, so a raw int or double left in the table throws
			// InvalidCastException. The plane_max_speed key feeds DataList.ForceDash.
			convertd.SetEncrypted((long)behaviourData["plane_max_speed"]);
			DataList.ForceDash = (float)(double)convertd;
			convertd.SetEncrypted((long)behaviourData["plane_speed"]);
			DataList.PlaneSpeed = (float)(double)convertd;
		}

		SetPixelPowerMapping ();
		SetInGameTimers();
		SetExperienceFormulaParameters();
		SetScoreCalculationParameters();
		SetInGameDistances();
	}

	private static void SetInGameCosts() 
	{
		// Once ingame_items_costs exists, the resurection_costs list and every named key must be
		// present. A missing list throws at .Count and a missing key fails the unbox.
		Hashtable ingameCosts = Shared.Tweaks.Instance.tweaks ["ingame_items_costs"] as Hashtable;

		if (ingameCosts == null)
			return;

		ObscuredDouble convertd=0;
		System.Collections.IList resurrectionCosts = ingameCosts["resurection_costs"] as System.Collections.IList;
		// The array length follows the server list, and an empty list gives an empty array.
		DataList.ResurrectionCost = new int[resurrectionCosts.Count];
		for(int i = 0 ; i < resurrectionCosts.Count ; i++)
		{
			try {
				convertd.SetEncrypted((long)resurrectionCosts[i]);
				// The int cast truncates toward zero, so a decoded 149.7 becomes 149 and -2.5
				// becomes -2.
				DataList.ResurrectionCost[i] = (int)(double)convertd; 
			} catch (ArgumentOutOfRangeException e) {
				break;
			}
		}

		convertd.SetEncrypted((long)ingameCosts["video_ads_coin_amount"]);
		DataList.VideoAdsCoinAmount = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["gift_prize_1"]);
		DataList.GiftPrize1 = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["gift_prize_2"]);
		DataList.GiftPrize2 = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["gift_prize_3"]);
		DataList.GiftPrize3 = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["first_session_gift_prize"]);
		DataList.FirstSessionGiftPrize = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["plane_sell_prize"]);
		DataList.PlaneSellPrice = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["gachapon_standart_prize"]);
		DataList.GachaponStandardPrice = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["gachapon_premium_prize"]);
		DataList.GachaponPremiumPrice = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["flying_coin_value"]);
		DataList.FlyingCoinValue = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["tournament_reward_1st"]);
		DataList.TournamentReward1stPlace = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["tournament_reward_2nd"]);
		DataList.TournamentReward2ndPlace = (int)(double)convertd; 

		convertd.SetEncrypted((long)ingameCosts["tournament_reward_3rd"]);
		DataList.TournamentReward3rdPlace = (int)(double)convertd; 
	}

	/// <summary>
	/// Four float factors. Narrowing from double to float keeps only about seven significant
	/// digits.
	/// </summary>
	private static void SetPixelPowerMapping() 
	{
		ObscuredDouble convertd=0;
		Hashtable ppMapping = Shared.Tweaks.Instance.tweaks ["pixel_power_mapping"] as Hashtable;

		if (ppMapping == null)
			return;

		convertd.SetEncrypted((long)ppMapping["base_pixel_power"]);
		DataList.BasePixelPower = (float)(double)convertd;
		convertd.SetEncrypted((long)ppMapping["base_pixel_power_per_rank"]);
		DataList.BasePixelPowerPerRank = (float)(double)convertd;
		convertd.SetEncrypted((long)ppMapping["pixel_power_per_level"]);
		DataList.PixelPowerPerLevel = (float)(double)convertd;
		convertd.SetEncrypted((long)ppMapping["pixel_power_per_level_rank_multiplier"]);
		DataList.PixelPowerPerLevelRankMultiplier = (float)(double)convertd;
	}

	/// <summary>
	/// Follows the same list-then-scalars pattern as SetInGameCosts, and the length of
	/// free_gift_timers sets the length of GiftTimers.
	/// </summary>
	private static void SetInGameTimers() 
	{
		ObscuredDouble convertd=0;
		Hashtable ingameTimers = Shared.Tweaks.Instance.tweaks ["ingame_timers"] as Hashtable;

		if (ingameTimers == null)
			return;
		
		System.Collections.IList giftTimers = ingameTimers["free_gift_timers"] as System.Collections.IList;

		DataList.GiftTimers = new int[giftTimers.Count];
		for(int i = 0 ; i < giftTimers.Count ; i++)
		{
			try {
				convertd.SetEncrypted((long)giftTimers[i]);
				DataList.GiftTimers[i] = (int)(double)convertd; 
			} catch (ArgumentOutOfRangeException e) {
				break;
			}
		}

		convertd.SetEncrypted((long)ingameTimers ["revive_timer"]);
		DataList.ReviveTimer = (float)(double)convertd;
		Debug.Log(DataList.ReviveTimer);
		convertd.SetEncrypted((long)ingameTimers ["freeGem_timer"]);
		DataList.FreeGemTime =(int)(double)convertd ;
	}

	/// <summary>
	/// Sets both float and int fields. InitialLevelExp, LevelSteps and LevelCapMultiplier are
	/// truncated, so a decoded 9.99 for level_steps gives 9.
	/// </summary>
	private static void SetExperienceFormulaParameters() 
	{
		ObscuredDouble convertd=0;
		Hashtable expFormula = Shared.Tweaks.Instance.tweaks ["experience_formula_parameters"] as Hashtable;

		if (expFormula == null)
			return;
		
		convertd.SetEncrypted((long)expFormula["low_end_multiplier"]);
		DataList.LowEndMultiplier = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["high_end_coefficient"]);
		DataList.HighEndCoefficient = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["average_gameplay_session_length"]);
		DataList.AverageGameplaySessionLength = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["interval_multiplier"]);
		DataList.IntervalMultiplier = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["distance_per_minute_cap"]);
		DataList.DistancePerMinuteCap = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["initial_level_experience"]);
		DataList.InitialLevelExp = (int)(double)convertd;

		convertd.SetEncrypted((long)expFormula["scale_factor"]);
		DataList.ScaleFactor = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["level_steps"]);
		DataList.LevelSteps = (int)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["level_cap_multiplier"]);
		DataList.LevelCapMultiplier = (int)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["coin_coefficient"]);
		DataList.CoinCoefficient = (float)(double)convertd; 

		convertd.SetEncrypted((long)expFormula["coin_exponent"]);
		// The coin_exponent key fills LevelUpCostPowerMultiplier.
		DataList.LevelUpCostPowerMultiplier = (float)(double)convertd; 
	}

	/// <summary>
	/// The score_per_ values keep their fractions as floats, while every _multiplier value is
	/// truncated to int.
	/// </summary>
	private static void SetScoreCalculationParameters() 
	{
		ObscuredDouble convertd=0;
		Hashtable scoreParams = Shared.Tweaks.Instance.tweaks ["score_parameters"] as Hashtable;

		if (scoreParams == null)
			return;

		convertd.SetEncrypted((long)scoreParams["score_per_coin"]);
		DataList.ScorePerCoin = (float)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["score_per_unit"]);
		DataList.ScorePerUnit = (float)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["score_per_portal"]);
		DataList.ScorePerPortal = (float)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["score_per_fuel_tank"]);
		DataList.ScorePerFuelTank = (float)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["score_per_coin_multiplier"]);
		DataList.ScorePerCoinMultiplier = (int)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["coin_doubler_chance_multiplier"]);
		DataList.CoinDoublerChanceMultiplier = (int)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["score_per_distance_multiplier"]);
		DataList.ScorePerDistanceMultiplier = (int)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["flying_coin_chance_multiplier"]);
		DataList.FlyingCoinChanceMultiplier = (int)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["fuel_efficiency_multiplier"]);
		DataList.FuelEfficiencyMultiplier = (int)(double)convertd; 

		convertd.SetEncrypted((long)scoreParams["fuel_per_tank_multiplier"]);
		DataList.FuelPerTankMultiplier = (int)(double)convertd; 
	}

	/// <summary>
	/// Public and not called by UpdateTweaks, so start currency is read only when a caller invokes
	/// this directly.
	/// </summary>
	public static void SetCurrencyStartAmount() 
	{
		ObscuredDouble convertd=0;
		Hashtable currencyStart = Shared.Tweaks.Instance.tweaks ["currency_start_amount"] as Hashtable;

		if (currencyStart == null)
			return;
		
		convertd.SetEncrypted((long)currencyStart["gems_start_amount"]);
		DataList.startGems = (int)(double)convertd; 

		convertd.SetEncrypted((long)currencyStart["coins_start_amount"]);
		DataList.startCoins = (int)(double)convertd; 
	}

	private static void SetInGameDistances()
	{
		ObscuredDouble convertd = 0;
		Hashtable distances = Shared.Tweaks.Instance.tweaks["game_distances"] as Hashtable;
		if (distances == null)
		{
			return;
		}

		convertd.SetEncrypted((long)distances["portal_jump_distance"]);
		DataList.WorldJumpDistance = (float)(double)convertd;

		convertd.SetEncrypted((long)distances["segments_distance"]);
		DataList.WorldChangeDistance = (float)(double)convertd;
	}
}
