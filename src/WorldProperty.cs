/*
 * Serializable world record edited in the inspector, linking a world id and name key to its
 * LevelData, selector prefab, unlock amounts, stage id array and display flags.
 */
using UnityEngine;

[System.Serializable]
public class WorldProperty
{
	public int worldID;
	public string worldName;
	public string worldNameKey;
	public LevelData levelData;
	public WorldSelectorElement prefabUI;
	public int unlockCoins;
	public int unlockStars;
	public int unlockNextWorldID;
	public int[] resurrectRate;
	public int[] stageLevelID;
	public bool isNoNextWorld;
	public bool isComingSoon;
	public bool isEventWorld;
	public bool isHideFromSelection;
}
