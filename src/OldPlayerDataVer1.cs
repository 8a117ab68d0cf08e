/*
 * Holds the first legacy save layout, where worlds are stored by name, and converts it to
 * UnobscuredPlayerData. Conversion maps known world names to ids and renames recognised stat keys.
 * It then rebuilds achievements and the medal total from those stats, since nothing is carried
 * over from the old Achievement dictionary. The copy constructor duplicates every collection, so a
 * copy can change without touching its source.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class OldPlayerDataVer1
{
	public int PlaneID;
	public string WorldName;
	public int Coins;
	public int Stars;
	public List<int> PlaneList;
	public List<string> WorldList;
	public Dictionary<string, int> Status;
	public Dictionary<string, bool> Achievement;
	public int lastLoginTimestamp;

	/// <summary>
	/// A fresh save owns plane 0 and the Pyramids world, which is also the selected world.
	/// </summary>
	public OldPlayerDataVer1()
	{
		PlaneID = 0;
		WorldName = "Pyramids";
		Coins = 0;
		Stars = 0;
		PlaneList = new List<int>();
		PlaneList.Add(0);
		WorldList = new List<string>();
		WorldList.Add("Pyramids");
		Status = new Dictionary<string, int>();
		Achievement = new Dictionary<string, bool>();
		lastLoginTimestamp = 0;
	}

	public OldPlayerDataVer1(OldPlayerDataVer1 data)
	{
		PlaneID = data.PlaneID;
		WorldName = data.WorldName;
		Coins = data.Coins;
		Stars = data.Stars;
		PlaneList = new List<int>(data.PlaneList);
		WorldList = new List<string>(data.WorldList);
		Status = new Dictionary<string, int>(data.Status);
		Achievement = new Dictionary<string, bool>(data.Achievement);
		lastLoginTimestamp = data.lastLoginTimestamp;
	}

	/// <summary>
	/// Plane, world and stage reset to 0, 0 and 1, and Stars to 0. The old Stars value is not
	/// carried over, while coins and owned planes are copied.
	/// </summary>
	public UnobscuredPlayerData ToUnobscuredPlayerData()
	{
		int medal = 0;
		UnobscuredPlayerData data = new UnobscuredPlayerData();
		data.PlaneID = 0;
		data.WorldID = 0;
		data.StageID = 1;
		data.Stars = 0;
		data.Coins = Coins;
		data.PlaneList = new List<int>(PlaneList);
		data.WorldList = new List<int>();
		// Only four names map to ids: Pyramids 0, Mountains 2, Metropolis 4 and DeepForest 6.
		// Other names are dropped, and a list holding none of them converts to an empty WorldList.
		if(WorldList.Contains ("Pyramids")){
			data.WorldList.Add (0);
		}
		if(WorldList.Contains ("Mountains")){
			data.WorldList.Add (2);
		}
		if(WorldList.Contains ("Metropolis")){
			data.WorldList.Add (4);
		}
		if(WorldList.Contains ("DeepForest")){
			data.WorldList.Add (6);
		}
		data.StageList = new Dictionary<string, int>();
		data.StageList.Add ("1", 0);
		// Only the fourteen listed keys survive, several under new names, such as TotalFly
		// becoming TotalFlown. Each maps to a distinct new key, so Add never meets a duplicate.
		data.Status = new Dictionary<string, int>();

		foreach (KeyValuePair<string, int> entry in Status) {
			if (entry.Key == "TotalFly"){
				data.Status.Add ("TotalFlown", entry.Value);
			}
			if (entry.Key == "Crashed"){
				data.Status.Add ("Crashed", entry.Value);
			}
			if (entry.Key == "BestFly"){
				data.Status.Add ("BestFlown", entry.Value);
			}
			if (entry.Key == "BestLong"){
				data.Status.Add ("LongestFlown", entry.Value);
			}
			if (entry.Key == "TotalCoins"){
				data.Status.Add ("CoinsCollected", entry.Value);
			}
			if (entry.Key == "TotalContinue"){
				data.Status.Add ("ContinueUsed", entry.Value);
			}
			if (entry.Key == "PlayTime"){
				data.Status.Add ("TimePlayed", entry.Value);
			}
			if (entry.Key == "CoinsUse"){
				data.Status.Add ("CoinsUsed", entry.Value);
			}
			if (entry.Key == "TakeOff"){
				data.Status.Add ("TakeOffs", entry.Value);
			}
			if (entry.Key == "DailyLogin"){
				data.Status.Add ("DailyLogin", entry.Value);
			}
			// The four per-world best distances keep their names unchanged.
			if (entry.Key == "BestDistancePyramids"){
				data.Status.Add ("BestDistancePyramids", entry.Value);
			}
			if (entry.Key == "BestDistanceMountains"){
				data.Status.Add ("BestDistanceMountains", entry.Value);
			}
			if (entry.Key == "BestDistanceMetropolis"){
				data.Status.Add ("BestDistanceMetropolis", entry.Value);
			}
			if (entry.Key == "BestDistanceDeepForest"){
				data.Status.Add ("BestDistanceDeepForest", entry.Value);
			}
		}
		// Each stat has three tiers tested with strict greater-than, and the tiers stack. Tier n
		// adds n medals, so one stat gives at most 6 and all nine give 54. For example, TotalFlown
		// 3000 passes 1000 and 2500, granting TotalFlown1 and TotalFlown2 for 3 medals.
		data.Achievement = new Dictionary<string, bool>();
		if (data.Status.ContainsKey("TotalFlown")){
			if (data.Status ["TotalFlown"] > 1000) {
				data.Achievement.Add ("TotalFlown1", true);
				medal += 1;
			}
			if (data.Status ["TotalFlown"] > 2500) {
				data.Achievement.Add ("TotalFlown2", true);
				medal += 2;
			}
			if (data.Status ["TotalFlown"] > 10000) {
				data.Achievement.Add ("TotalFlown3", true);
				medal += 3;
			}
		}
		
		// A stat that is absent is skipped entirely. A value equal to a threshold earns only the
		// lower tier; for example, TakeOffs 25 gives only TakeOffs1 for 1 medal.
		if (data.Status.ContainsKey("TakeOffs")){
			if (data.Status ["TakeOffs"] > 5) {
				data.Achievement.Add ("TakeOffs1", true);
				medal += 1;
			}
			if (data.Status ["TakeOffs"] > 25) {
				data.Achievement.Add ("TakeOffs2", true);
				medal += 2;
			}
			if (data.Status ["TakeOffs"] > 125) {
				data.Achievement.Add ("TakeOffs3", true);
				medal += 3;
			}
		}
		
		if (data.Status.ContainsKey("Crashed")){
			if (data.Status ["Crashed"] > 10) {
				data.Achievement.Add ("Crashed1", true);
				medal += 1;
			}
			if (data.Status ["Crashed"] > 50) {
				data.Achievement.Add ("Crashed2", true);
				medal += 2;
			}
			if (data.Status ["Crashed"] > 250) {
				data.Achievement.Add ("Crashed3", true);
				medal += 3;
			}
		}
		
		if (data.Status.ContainsKey("BestFlown")){
			if (data.Status ["BestFlown"] > 300) {
				data.Achievement.Add ("BestFlown1", true);
				medal += 1;
			}
			if (data.Status ["BestFlown"] > 600) {
				data.Achievement.Add ("BestFlown2", true);
				medal += 2;
			}
			if (data.Status ["BestFlown"] > 1000) {
				data.Achievement.Add ("BestFlown3", true);
				medal += 3;
			}
		}
		
		if (data.Status.ContainsKey("LongestFlown")){
			if (data.Status ["LongestFlown"] > 500) {
				data.Achievement.Add ("LongestFlown1", true);
				medal += 1;
			}
			if (data.Status ["LongestFlown"] > 1000) {
				data.Achievement.Add ("LongestFlown2", true);
				medal += 2;
			}
			if (data.Status ["LongestFlown"] > 2000) {
				data.Achievement.Add ("LongestFlown3", true);
				medal += 3;
			}
		}
		
		if (data.Status.ContainsKey("CoinsCollected")){
			if (data.Status ["CoinsCollected"] > 10) {
				data.Achievement.Add ("CoinsCollected1", true);
				medal += 1;
			}
			if (data.Status ["CoinsCollected"] > 50) {
				data.Achievement.Add ("CoinsCollected2", true);
				medal += 2;
			}
			if (data.Status ["CoinsCollected"] > 200) {
				data.Achievement.Add ("CoinsCollected3", true);
				medal += 3;
			}
		}
		
		if (data.Status.ContainsKey("CoinsUsed")){
			if (data.Status ["CoinsUsed"] > 5) {
				data.Achievement.Add ("CoinsUsed1", true);
				medal += 1;
			}
			if (data.Status ["CoinsUsed"] > 25) {
				data.Achievement.Add ("CoinsUsed2", true);
				medal += 2;
			}
			if (data.Status ["CoinsUsed"] > 100) {
				data.Achievement.Add ("CoinsUsed3", true);
				medal += 3;
			}
		}

		if (data.Status.ContainsKey("ContinueUsed")){
			if (data.Status ["ContinueUsed"] > 5) {
				data.Achievement.Add ("ContinueUsed1", true);
				medal += 1;
			}
			if (data.Status ["ContinueUsed"] > 25) {
				data.Achievement.Add ("ContinueUsed2", true);
				medal += 2;
			}
			if (data.Status ["ContinueUsed"] > 100) {
				data.Achievement.Add ("ContinueUsed3", true);
				medal += 3;
			}
		}

		// These thresholds sit close together. DailyLogin 4 passes 2 and 3 for DailyLogin1 and
		// DailyLogin2, worth 3 medals, and 6 or more earns all three.
		if (data.Status.ContainsKey("DailyLogin")){
			if (data.Status ["DailyLogin"] > 2) {
				data.Achievement.Add ("DailyLogin1", true);
				medal += 1;
			}
			if (data.Status ["DailyLogin"] > 3) {
				data.Achievement.Add ("DailyLogin2", true);
				medal += 2;
			}
			if (data.Status ["DailyLogin"] > 5) {
				data.Achievement.Add ("DailyLogin3", true);
				medal += 3;
			}
		}

		// The thresholds 180, 1800 and 18000 are compared with the stored integer as it is. For
		// example, 2000 earns tiers 1 and 2.
		if (data.Status.ContainsKey("TimePlayed")){
			if (data.Status ["TimePlayed"] > 180) {
				data.Achievement.Add ("TimePlayed1", true);
				medal += 1;
			}
			if (data.Status ["TimePlayed"] > 1800) {
				data.Achievement.Add ("TimePlayed2", true);
				medal += 2;
			}
			if (data.Status ["TimePlayed"] > 18000) {
				data.Achievement.Add ("TimePlayed3", true);
				medal += 3;
			}
		}
		data.LastLoginTimestamp = lastLoginTimestamp;
		// Medals come solely from the achievements rebuilt above.
		data.Medals = medal;
		return data;
	}
}
