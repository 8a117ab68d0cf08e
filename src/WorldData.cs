/*
 * World definitions stored as a ScriptableObject asset. Each world lists its stage IDs, unlock
 * star count, next world, a plane ID, and the pattern blocks for its hangar, finish, blank, next,
 * background and foreground pieces.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldData : ScriptableObject
{
    public List<NewWorldProperty> WorldList;
}

[System.Serializable]
public class NewWorldProperty
{
    public string WorldName;
    public string WorldNameKey;
    public int WorldID;
    public int StarsUnlocked;
    public int NextWorldIDUnlock;
    public int[] StageLevelID;
    public int WorldPlaneID;
    public bool IsNoNextWorld;
    public bool IsEventWorld;
    public bool IsHideFromSelection;
    public WorldAbility WorldAbility;

    public WorldElement WorldHangar;
    public WorldElement WorldFinish;
    public WorldElement WorldBlank;
    public WorldElement WorldNext;

    public List<WorldElement> WorldBackground;
    public List<WorldElement> WorldForeground;
}

[System.Serializable]
public class WorldElement
{
    public int PatternID;
    public PatternBlock Block;
}
