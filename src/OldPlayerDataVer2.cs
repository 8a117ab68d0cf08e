/*
 * Holds the second legacy save layout and converts it to UnobscuredPlayerData. The default
 * constructor describes a fresh save that owns plane 0 and world 0. The copy constructor
 * duplicates every list and dictionary, so a copy shares no collections with its source.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class OldPlayerDataVer2
{
	public int PlaneID;
	public int WorldID;
	public int Coins;
	public int Stars;
	public List<int> PlaneList;
	public List<int> WorldList;
	public Dictionary<string, int> Status;
	public Dictionary<string, bool> Achievement;
	public int LastLoginTimestamp;

	public OldPlayerDataVer2()
	{
		PlaneID = 0;
		WorldID = 0;
		Coins = 0;
		Stars = 0;
		PlaneList = new List<int>();
		PlaneList.Add(0);
		WorldList = new List<int>();
		WorldList.Add(0);
		Status = new Dictionary<string, int>();
		Achievement = new Dictionary<string, bool>();
		LastLoginTimestamp = 0;
	}

	public OldPlayerDataVer2(OldPlayerDataVer2 data)
	{
		PlaneID = data.PlaneID;
		WorldID = data.WorldID;
		Coins = data.Coins;
		Stars = data.Stars;
		PlaneList = new List<int>(data.PlaneList);
		WorldList = new List<int>(data.WorldList);
		Status = new Dictionary<string, int>(data.Status);
		Achievement = new Dictionary<string, bool>(data.Achievement);
		LastLoginTimestamp = data.LastLoginTimestamp;
	}

	/// <summary>
	/// Selections reset to plane 0, world 0 and stage 1. The old Stars value carries over as
	/// Medals, while the new Stars count starts at 0.
	/// </summary>
	public UnobscuredPlayerData ToUnobscuredPlayerData()
	{
		UnobscuredPlayerData data = new UnobscuredPlayerData();
		data.PlaneID = 0;
		data.WorldID = 0;
		data.StageID = 1;
		data.Coins = Coins;
		data.Medals = Stars;
		data.Stars = 0;
		data.PlaneList = new List<int>(PlaneList);
		data.WorldList = new List<int>(WorldList);
		// Each check sees worlds added by the checks before it, so any world in the chain 7, 11,
		// 6, 5, 10, 4, 3, 9, 2, 1, 8, 0 also unlocks every world after it. For example, {0, 3}
		// becomes {0, 3, 9, 2, 1, 8}.
		if (data.WorldList.Contains (7) && !data.WorldList.Contains (11)) {
			data.WorldList.Add (11);
		}
		if (data.WorldList.Contains (11) && !data.WorldList.Contains (6)) {
			data.WorldList.Add (6);
		}
		if (data.WorldList.Contains (6) && !data.WorldList.Contains (5)) {
			data.WorldList.Add (5);
		}
		if (data.WorldList.Contains (5) && !data.WorldList.Contains (10)) {
			data.WorldList.Add (10);
		}
		if (data.WorldList.Contains (10) && !data.WorldList.Contains (4)) {
			data.WorldList.Add (4);
		}
		if (data.WorldList.Contains (4) && !data.WorldList.Contains (3)) {
			data.WorldList.Add (3);
		}
		if (data.WorldList.Contains (3) && !data.WorldList.Contains (9)) {
			data.WorldList.Add (9);
		}
		if (data.WorldList.Contains (9) && !data.WorldList.Contains (2)) {
			data.WorldList.Add (2);
		}
		if (data.WorldList.Contains (2) && !data.WorldList.Contains (1)) {
			data.WorldList.Add (1);
		}
		if (data.WorldList.Contains (1) && !data.WorldList.Contains (8)) {
			data.WorldList.Add (8);
		} 
		if (data.WorldList.Contains (8) && !data.WorldList.Contains (0)) {
			data.WorldList.Add (0);
		} 
		// World 0 is always present, even when the chain added nothing.
		if (!data.WorldList.Contains (0)) {
			data.WorldList.Add (0);
		}

		// Stage progress restarts with only stage "1" at 0. Status and Achievement are copied as
		// they are.
		data.StageList = new Dictionary<string, int>();
		data.StageList.Add ("1", 0);
		data.Status = new Dictionary<string, int>(Status);
		data.Achievement = new Dictionary<string, bool>(Achievement);
		data.LastLoginTimestamp = LastLoginTimestamp;
		return data;
	}
}
