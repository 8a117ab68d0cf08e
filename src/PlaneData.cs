// The plane table (an inspector-filled asset of GameData), its rows and their attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaneData : ScriptableObject
{
	public List<NewPlaneProperty> PlaneList;

	/// <summary>
	/// Makes every row usable before the first lookup: a missing attribute list reads as empty.
	/// </summary>
	public void Initialize()
	{
		if (PlaneList == null)
			PlaneList = new List<NewPlaneProperty>();
		PlaneList.ForEach(x => { if (x.Attributes == null) x.Attributes = new PlaneAttribute[0]; });
	}
}

[Serializable]
public class NewPlaneProperty
{
	public int PlaneID;
	public string PlaneName;
	public string PlaneNameKey;
	public int PlaneWeight;
	public int MaxStars;
	public bool IsHidden;
	public int SurvivalStageID;
	public PlaneAttribute[] Attributes;
	public UnityToolbag.SpriteFrameAnimation[] skinAnimations;
	public PlaneParticle smokeParticle;
	public PlaneParticle explosionParticle;
	public bool isEngineSoundLoop;
	public AudioClip engineSound;
	public AudioClip explodeSound;
}

[Serializable]
public class PlaneAttribute
{
	public PlaneAttributeType attribute;
	public bool IsUnlocked;
	public int Stage;
}

public static class PlaneAttributeTypeExtensions
{
	/// <summary>
	/// The localization key that names the attribute.
	/// </summary>
	public static string ToFriendlyString(this PlaneAttributeType type)
	{
		switch (type)
		{
			case PlaneAttributeType.FuelEfficiency: return "PLANE_ATTRIBUTE_FUELEFFICIENCY";
			case PlaneAttributeType.FuelPerTank: return "PLANE_ATTRIBUTE_FUELPERTANK";
			case PlaneAttributeType.FlyingCoinChance: return "PLANE_ATTRIBUTE_FLYINGCOINCHANCE";
			case PlaneAttributeType.CoinDoublerChance: return "PLANE_ATTRIBUTE_COINDOUBLERCHANCE";
			case PlaneAttributeType.ScorePerCoin: return "PLANE_ATTRIBUTE_SCOREPERCOIN";
			default: return "PLANE_ATTRIBUTE_SCOREPERDISTANCE";
		}
	}
}
