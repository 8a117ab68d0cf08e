/*
 * Stage definitions stored as a ScriptableObject asset, each with its ID, next stage, world, game
 * mode, points and ordered patterns. A pattern's PatternBlock is loaded from Resources by path on
 * first read and then cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData : ScriptableObject
{
    public List<NewStageProperty> StageList;
}

[System.Serializable]
public class NewStageProperty
{
    public string StageName;
    public int StageID;
    public string StageItemKey;
    public int UsingWorldID;
    public int[] StagePoints;
    public int NextStageID;
    public GameMode StageGameMode;
    public bool IsEvent;
    public bool IsLastStage;
    public string PatternUDID;
    public List<NewStagePropertyPattern> PatternList;
}

[System.Serializable]
public class NewStagePropertyPattern
{
    public int PatternID;
    public PatternProperty Property;
    public string resourceBlockPath;    
    private PatternBlock block;
           

    public PatternBlock Block
    {
        get
        {
            // A failed load leaves the cache null, so the next read tries again.
            if (block == null)
                block = UnityEngine.Resources.Load<PatternBlock>(resourceBlockPath);

            return block;
        }
        set
        {
            block = value;
        }
    }

    /// <summary>
    /// Reading Block here loads the block if needed. The clone shares that PatternBlock but gets
    /// its own copy of Property.
    /// </summary>
    public NewStagePropertyPattern Clone()
    {
        return new NewStagePropertyPattern
        {
            PatternID = PatternID,
            Block = Block,
            Property = Property.Clone(),
            resourceBlockPath = resourceBlockPath
        };
    }
}
