/*
 * Builds the scrolling level for each game mode by clearing three layer transforms and giving
 * three pattern spawners new lists of instantiated pattern blocks. Each Start method follows the
 * same order: destroy old children, clear and restart each spawner, then set it up with a new
 * list. Obstacle lists come from a Calculate method, which clones stage patterns and sums their
 * widths into PatternDistance, and then a SpawnListPatternBlock method, which places those
 * patterns between an opening and a closing world block. The obstacle list is kept in cachePattern
 * so GetCurrentPatternProperty can copy its properties later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TalteBex;

/// <summary>
/// Level Manager of 3.0.0, it spawn pattern in runtime.
/// </summary>
public class LevelManager : LuviBehavior
{
	/// <summary>
	/// Start replaces any value assigned here with the GameManager singleton; every SpawnList
	/// method reads worldProperty through this field.
	/// </summary>
	public GameManager gameManager;

	/// <summary>
	/// Parent transforms for spawned blocks; DestroyPattern empties all three before every rebuild.
	/// </summary>
	public Transform layerObstacle;
	public Transform layerBackground;
	public Transform layerForeground;

	public PatternSpawner spawnerObstacles;
	public PatternSpawner spawnerBackground;
	public PatternSpawner spawnerForeground;

	public PatternSpawnerLoop spawnerObstaclesLoop;
	public PatternSpawnerList spawnerObstaclesList;
	public PatternSpawnerRandom spawnerObstaclesRandom;

	/// <summary>
	/// Obstacle elements from the latest Start call, including the opening and closing blocks;
	/// GetCurrentPatternProperty needs one Start method to have run first, since this stays null
	/// until then.
	/// </summary>
	List<PatternElement> cachePattern;

	/// <summary>
	/// Summed width of the chosen stage patterns, written by the Calculate methods; the survival
	/// methods and the coin overload add 24 after summing, but the plain quest overload does not.
	/// </summary>
	public float PatternDistance
	{
		get;
		private set;
	}

	void Start()
	{
		gameManager = Singleton<GameManager>.Instance;
	}

	/// <summary>
	/// Obstacle layer gets only the hangar block, so there is no stage content; PatternDistance
	/// keeps whatever the last Calculate call set.
	/// </summary>
	public void StartBlank()
	{
		// Old blocks are removed before new ones are instantiated under the same layers; otherwise
		// both sets would stay as children.
		DestroyPattern ();

		// start obstacles spawn
		spawnerObstacles.Clear ();
		// Restarts with no position, unlike StartNextSurvival, which passes one to all three
		// spawners.
		spawnerObstacles.Restart ();
		cachePattern = SpawnListPatternBlockBlank();
		spawnerObstacles.Setup (cachePattern);

		// start background spawn
		spawnerBackground.Clear ();
		spawnerBackground.Restart ();
		spawnerBackground.Setup (SpawnListPatternBackgroundground ());

		// start foreground spawn
		spawnerForeground.Clear ();
		spawnerForeground.Restart ();
		spawnerForeground.Setup (SpawnListPatternForeground ());
	}
	
	/// <summary>
	/// Quest run: every stage pattern in list order, between the hangar and finish blocks.
	/// </summary>
	public void StartQuest(NewStageProperty stage)
	{
		DestroyPattern ();
		
		// start obstacles spawn
		spawnerObstacles.Clear();
		spawnerObstacles.Restart ();
		cachePattern = SpawnListPatternBlockQuest(CalculateQuestStage (stage));
		spawnerObstacles.Setup (cachePattern);

		// start background spawn
		spawnerBackground.Clear ();
		spawnerBackground.Restart ();
		spawnerBackground.Setup (SpawnListPatternBackgroundground ());

		// start foreground spawn
		spawnerForeground.Clear ();
		spawnerForeground.Restart ();
		spawnerForeground.Setup (SpawnListPatternForeground ());
	}

    [System.Obsolete("Doesn't use any more in 3.2.0")]
	public void StartQuest(NewStageProperty stage, byte[] coinData)
	{
		DestroyPattern ();

		// start obstacles spawn
		spawnerObstacles.Clear();
		spawnerObstacles.Restart ();
		cachePattern = SpawnListPatternBlockQuest(CalculateQuestStage (stage, coinData));
		spawnerObstacles.Setup (cachePattern);

		// start background spawn
		spawnerBackground.Clear ();
		spawnerBackground.Restart ();
		spawnerBackground.Setup (SpawnListPatternBackgroundground ());

		// start foreground spawn
		spawnerForeground.Clear ();
		spawnerForeground.Restart ();
		spawnerForeground.Setup (SpawnListPatternForeground ());
	}

	/// <summary>
	/// First survival segment: random non-special patterns until distance is covered, closed by the
	/// WorldNext block.
	/// </summary>
	public void StartSurvival(NewStageProperty stage, float distance)
	{
		DestroyPattern ();

		// start obstacles spawn
		spawnerObstacles.Clear ();
		spawnerObstacles.Restart ();
        cachePattern = SpawnListPatternBlockSurvivalStart(CalculateSurvivalEasyStage(stage, distance));
		spawnerObstacles.Setup (cachePattern);

		// start background spawn
		spawnerBackground.Clear ();
		spawnerBackground.Restart ();
		spawnerBackground.Setup (SpawnListPatternBackgroundground ());

		// start foreground spawn
		spawnerForeground.Clear ();
		spawnerForeground.Restart ();
		spawnerForeground.Setup (SpawnListPatternForeground ());
	}

	/// <summary>
	/// Follow-up survival segment; all three spawners restart at position, and the obstacle list
	/// opens with the blank block instead of the hangar.
	/// </summary>
	public void StartNextSurvival(NewStageProperty stage, float distance, float position)
	{
		DestroyPattern ();

		// start obstacles spawn
		spawnerObstacles.Clear ();
		spawnerObstacles.Restart (position);
		cachePattern = SpawnListPatternBlockSurvivalNext(CalculateSurvivalStage(stage, distance));
		spawnerObstacles.Setup (cachePattern);
		
		// start background spawn
		spawnerBackground.Clear ();
		spawnerBackground.Restart (position);
		spawnerBackground.Setup (SpawnListPatternBackgroundground ());
		
		// start foreground spawn
		spawnerForeground.Clear ();
		spawnerForeground.Restart (position);
		spawnerForeground.Setup (SpawnListPatternForeground ());
	}

	public List<NewStagePropertyPattern> CalculateQuestStage(NewStageProperty stageProperty)
	{
		// The returned list holds the Clone results, not the stage's own entries.
		List<NewStagePropertyPattern> result = stageProperty.PatternList.ConvertAll<NewStagePropertyPattern> (x => { return x.Clone(); });
		PatternDistance = 0f;
		// Example: block widths 30, 40 and 50 give PatternDistance 120, with nothing added on top.
		result.ForEach(x =>
		{
			PatternDistance += x.Block.width;
		});
		return result;
	}

    [System.Obsolete("Doesn't use any more in 3.2.0")]
	public List<NewStagePropertyPattern> CalculateQuestStage(NewStageProperty stageProperty, byte[] coins)
	{
		List<NewStagePropertyPattern> result = stageProperty.PatternList.ConvertAll<NewStagePropertyPattern> (x => { return x.Clone(); });
		PatternDistance = 0f;
		result.ForEach(x =>
		{
			PatternDistance += x.Block.width;
		});
		// Null or empty coin data leaves coin states untouched and also skips the 24 added at the
		// end.
		if (coins == null)
		{
			return result;
		}
		if (coins.Length == 0)
		{
			return result;
		}
		// Bytes are used in order across all patterns and their coins, and only outlined coins use
		// one; a byte of exactly 1 sets state true and any other value sets false. Example: bytes
		// {1,0} over three outlined coins give true, false, then an error log with the third coin
		// unchanged.
		Queue<byte> coinCacheQueue = new Queue<byte> (coins);
		result.ForEach (x =>
		{
			x.Property.coins.ForEach(y =>
            {
                if (y.outline)
                {
    				if (coinCacheQueue.Count > 0)
    				{
    					y.state = coinCacheQueue.Dequeue() == 1;
    				}
    				else
    				{
    					Debug.LogError("No Queue can be Dequeue while merging coin process.");
    				}
                }
			});
		});
		PatternDistance += 24f;
		return result;
	}

	public List<NewStagePropertyPattern> CalculateSurvivalEasyStage(NewStageProperty stageProperty, float distance)
	{
		// A rejected pick jumps to the while test with PatternDistance unchanged, so picking
		// repeats while the total is still short of distance. Example: distance 100 and picks of
		// width 40 and 70 give two patterns, a total of 110, then 134 after the 24 is added.
		List<NewStagePropertyPattern> result = new List<NewStagePropertyPattern>();
		PatternDistance = 0f;
		int lastPatternID = -1;
		int patternIndex;
		do
		{
			patternIndex = Random.Range(0, stageProperty.PatternList.Count); // special type is not included on start.
			// Rejecting the previous ID keeps the same pattern from appearing twice in a row;
			// special patterns are never used in this segment.
			if (stageProperty.PatternList[patternIndex].PatternID == lastPatternID || stageProperty.PatternList[patternIndex].Block.isSpecialPattern)
				continue;
			else
				lastPatternID = stageProperty.PatternList[patternIndex].PatternID;
			NewStagePropertyPattern pattern = stageProperty.PatternList[patternIndex].Clone();
			// Every clone gets all points off, all coins on without outline, and one randomly
			// chosen fuel on.
			pattern.Property.points.ForEach(x => { x.state = false; });
			pattern.Property.coins.ForEach(x => { x.state = true; x.outline = false; });
			// Needs at least one fuel entry in each pattern.
			pattern.Property.fuels[Random.Range(0, pattern.Property.fuels.Count)].state = true;
			PatternDistance += pattern.Block.width;
			result.Add(pattern);
		}
		while (PatternDistance < distance);
		PatternDistance += 24f;
		return result;
	}

	public List<NewStagePropertyPattern> CalculateSurvivalStage(NewStageProperty stageProperty, float distance)
	{
		// Example: distance 200 with normal widths of 40 places three normals (120), then a
		// special of width 60 (180), then a normal (220), and PatternDistance ends at 244.
		List<NewStagePropertyPattern> result = new List<NewStagePropertyPattern>();
		PatternDistance = 0f;
		int lastPatternID = -1;
		int patternIndex;

		int normalPatternsInRow = 0;
		do
		{
			patternIndex = Random.Range(0, stageProperty.PatternList.Count);
			// A continue here jumps to the while test without changing normalPatternsInRow.
			if (stageProperty.PatternList[patternIndex].PatternID == lastPatternID)
				continue;
			else
			{
				// While normalPatternsInRow is below 3 only normal patterns are accepted; once it
				// reaches 3 only a special one is. A list without special patterns therefore loops
				// forever once three normal ones are placed.
				if (normalPatternsInRow < 3)
				{
					if (stageProperty.PatternList[patternIndex].Block.isSpecialPattern)
						continue;
					else
						normalPatternsInRow ++;
				}
				else if (stageProperty.PatternList[patternIndex].Block.isSpecialPattern)
				{
					// Resetting to zero starts the next run of three normal patterns.
					normalPatternsInRow = 0;
				}
				else
					continue;
			}
			lastPatternID = stageProperty.PatternList[patternIndex].PatternID;
			NewStagePropertyPattern pattern = stageProperty.PatternList[patternIndex].Clone();
			pattern.Property.points.ForEach(x => { x.state = false; });
			pattern.Property.coins.ForEach(x => { x.state = true; x.outline = false; });
			pattern.Property.fuels[Random.Range(0, pattern.Property.fuels.Count)].state = true;
			PatternDistance += pattern.Block.width;
			result.Add(pattern);
		}
		while (PatternDistance < distance);

		PatternDistance += 24f;
		return result;
	}

	/// <summary>
	/// Copies the property of each cached element, including the empty properties of the opening
	/// and closing blocks.
	/// </summary>
	public List<PatternProperty> GetCurrentPatternProperty()
	{
		List<PatternProperty> result = new List<PatternProperty> ();
		cachePattern.ForEach(x => result.Add(x.property.Clone()));
		return result;
	}

	public List<PatternElement> SpawnListPatternBlockBlank()
	{
		return new List<PatternElement> ()
		{
			new PatternElement()
			{
				block = gameManager.worldProperty.WorldHangar.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
				property = new PatternProperty()
			},
		};
	}

	/// <summary>
	/// Result has list.Count + 2 elements: hangar, the stage patterns in order, then the finish
	/// block; each pattern's property is cloned again for the spawned element.
	/// </summary>
	public List<PatternElement> SpawnListPatternBlockQuest(List<NewStagePropertyPattern> list)
	{
		List<PatternElement> result = new List<PatternElement>();
		result.Add (new PatternElement()
	   	{
		   	block = gameManager.worldProperty.WorldHangar.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
		   	property = new PatternProperty()
		});
		for (int i = 0; i < list.Count; i++)
		{
			result.Add(new PatternElement
                   {
				   block = list[i].Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
				   property = list[i].Property.Clone()
			   });
		}
		result.Add (new PatternElement()
		    {
		    	block = gameManager.worldProperty.WorldFinish.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
		    	property = new PatternProperty()
		    });
		return result;
	}

	/// <summary>
	/// Same layout as the quest list, but it closes with WorldNext instead of the finish block.
	/// </summary>
	public List<PatternElement> SpawnListPatternBlockSurvivalStart(List<NewStagePropertyPattern> list)
	{
		List<PatternElement> result = new List<PatternElement>();
		result.Add (new PatternElement()
		    {
		    	block = gameManager.worldProperty.WorldHangar.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
		    	property = new PatternProperty()
		    });
		for (int i = 0; i < list.Count; i++)
		{
			result.Add(new PatternElement
			    {
					block = list[i].Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
				   	property = list[i].Property.Clone()
			   	});
		}
		result.Add (new PatternElement()
		    {
		    	block = gameManager.worldProperty.WorldNext.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
		    	property = new PatternProperty()
		    });
		return result;
	}

	/// <summary>
	/// Opens with WorldBlank instead of the hangar, for segments that follow an earlier one.
	/// </summary>
	public List<PatternElement> SpawnListPatternBlockSurvivalNext(List<NewStagePropertyPattern> list)
	{
		List<PatternElement> result = new List<PatternElement>();
		result.Add (new PatternElement()
		{
			block = gameManager.worldProperty.WorldBlank.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
			property = new PatternProperty()
		});
		for (int i = 0; i < list.Count; i++)
		{
			result.Add(new PatternElement
			    {
				block = list[i].Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
				property = list[i].Property.Clone()
			});
		}
		result.Add (new PatternElement()
		    {
		    	block = gameManager.worldProperty.WorldNext.Block.InstantiateAsChildLocal<PatternBlock>(layerObstacle),
		    	property = new PatternProperty()
		    });
		return result;
	}

	/// <summary>
	/// One element per world background entry, in order, under layerBackground; an empty world list
	/// gives an empty result.
	/// </summary>
	public List<PatternElement> SpawnListPatternBackgroundground()
	{
		List<PatternElement> result = new List<PatternElement> ();
		for (int i = 0; i < gameManager.worldProperty.WorldBackground.Count; i++)
		{
			result.Add (new PatternElement()
		   	{
			   	block = gameManager.worldProperty.WorldBackground[i].Block.InstantiateAsChildLocal<PatternBlock>(layerBackground),
			   	property = new PatternProperty()
			});
		}
		return result;
	}

	/// <summary>
	/// Same as the background list, but for foreground entries under layerForeground.
	/// </summary>
	public List<PatternElement> SpawnListPatternForeground()
	{
		List<PatternElement> result = new List<PatternElement>();
		for (int i = 0; i < gameManager.worldProperty.WorldForeground.Count; i++)
		{
			result.Add(new PatternElement
			   {
				   block = gameManager.worldProperty.WorldForeground[i].Block.InstantiateAsChildLocal<PatternBlock>(layerForeground),
				   property = new PatternProperty()
			   });
		}
		return result;
	}

	/// <summary>
	/// Every Start method calls this first, so each rebuild begins with empty layers.
	/// </summary>
	void DestroyPattern()
	{
		layerObstacle.DestroyChild ();
		layerBackground.DestroyChild ();
		layerForeground.DestroyChild ();
	}
}
