/*
 * Builds a stage's scenery for stageLayer from three difficulty pools of blocks. SetupNormal rolls
 * a finite random queue of blocks up to a distance and marks item points, while SetupEndless hands
 * every block over as an infinite pool. Both rely on Reset, which parks all blocks under rootPool.
 * Start deactivates rootPool, so parked blocks stay hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelData : MonoBehaviour {
	public SceneryLayer stageLayer;
	public SceneryLayer finishLayer;
	public LevelManager level;
	public Transform rootPool;
	
	public WorldAbility worldAbility;
	public int blockLeft;
	public int itemLeft;
	
	public SceneryBlock[] levelEasy;
	public SceneryBlock[] levelNormal;
	public SceneryBlock[] levelHard;
	
	private float totaldist;
	private int totalblock;
	private string namecache;
	private	float random;
	private int randomElem;
	private int spawnPointCount;

	void Start () {
		rootPool.gameObject.SetActive(false);
	}
	
	public void SetupNormal(float distance, float easyChance, float normalChance, float hardChance, int maxPoint)
	{
		stageLayer.isInfinite = false;
		finishLayer.gameObject.SetActive(true);

		stageLayer.activePool = new List<SceneryBlock>();
		stageLayer.inactivePool = new List<SceneryBlock>();
		stageLayer.queue = new Queue<SceneryBlock>();
		
		List<SceneryBlock> usingObject = new List<SceneryBlock>();

		// Rebuilds the whole queue until it uses more distinct blocks than maxPoint. For example,
		// maxPoint 3 needs 4 distinct blocks, or the attempt is thrown away and rolled again.
		while(usingObject.Count <= maxPoint){
			Reset();
			totaldist = 0;
			totalblock = 0;
			namecache = string.Empty;
			stageLayer.activePool.Clear();
			stageLayer.inactivePool.Clear();
			stageLayer.queue.Clear();
			usingObject.Clear();
			while(totaldist < distance){
				// The draw picks a band. With chances 0.5, 0.3 and 0.2, a draw of 0.65 falls in
				// (0.5, 0.8] and takes a normal block. A draw of exactly 0, or one above the
				// summed chances, adds nothing and is redrawn.
				random = Random.Range(0.0f, 1.0f);
				
				// version easy
				if(random > 0.0f && random <= easyChance){
					randomElem = Random.Range(0, levelEasy.Length);
					// A block never directly follows one with the same name, but it can recur
					// later in the queue, which is why usingObject keeps one entry per block.
					if( namecache == levelEasy[randomElem].name)
						continue;
		
					namecache = levelEasy[randomElem].name;
					totaldist += levelEasy[randomElem].width;
					totalblock += 1;
					stageLayer.queue.Enqueue(levelEasy[randomElem]);
					if(!usingObject.Contains(levelEasy[randomElem])){
						usingObject.Add(levelEasy[randomElem]);
					}
				}
				// version normal
				else if(random > easyChance && random <= (easyChance + normalChance)){
					randomElem = Random.Range(0, levelNormal.Length);
					if( namecache == levelNormal[randomElem].name)
						continue;
					namecache = levelNormal[randomElem].name;
					totaldist += levelNormal[randomElem].width;
					totalblock += 1;
					stageLayer.queue.Enqueue(levelNormal[randomElem]);
					if(!usingObject.Contains(levelNormal[randomElem])){
						usingObject.Add(levelNormal[randomElem]);
					}
				}
				// version hard
				else if(random > (easyChance + normalChance) && random <= (easyChance + normalChance + hardChance)){
					randomElem = Random.Range(0, levelHard.Length);
					if( namecache == levelHard[randomElem].name)
						continue;
					namecache = levelHard[randomElem].name;
					totaldist += levelHard[randomElem].width;
					totalblock += 1;
					stageLayer.queue.Enqueue(levelHard[randomElem]);
					if(!usingObject.Contains(levelHard[randomElem])){
						usingObject.Add(levelHard[randomElem]);
					}
				}
			}
		}
		
		// Only distinct blocks enter the inactive pool, while maxBlockCount and blockLeft count
		// queue entries with repeats included.
		foreach(SceneryBlock block in usingObject){
			block.transform.parent = stageLayer.inactiveBlocks.transform;
			stageLayer.inactivePool.Add(block);
		}
		
		stageLayer.maxBlockCount = totalblock;
		blockLeft = totalblock;
		itemLeft = maxPoint;
		
		spawnPointCount = 0;
		// Random pooled blocks, repeats allowed, are tried until PossibleRandomPoint has returned
		// true maxPoint times.
		while(spawnPointCount < maxPoint){
			randomElem = Random.Range(0, stageLayer.inactivePool.Count);
			if(stageLayer.inactivePool[randomElem].PossibleRandomPoint()){
				spawnPointCount += 1;
			}
		}
	}
	
	/// <summary>
	/// Leaves the queue empty and zeroes both counters.
	/// </summary>
	public void SetupEndless()
	{
		stageLayer.isInfinite = true;
		finishLayer.gameObject.SetActive(false);
		
		stageLayer.activePool = new List<SceneryBlock>();
		stageLayer.inactivePool = new List<SceneryBlock>();
		stageLayer.queue = new Queue<SceneryBlock>();
		
		Reset();

		foreach (SceneryBlock block in levelEasy){
			block.transform.parent = stageLayer.inactiveBlocks.transform;
			stageLayer.inactivePool.Add(block);
		}
		
		foreach (SceneryBlock block in levelNormal){
			block.transform.parent = stageLayer.inactiveBlocks.transform;
			stageLayer.inactivePool.Add(block);
		}
		
		foreach (SceneryBlock block in levelHard){
			block.transform.parent = stageLayer.inactiveBlocks.transform;
			stageLayer.inactivePool.Add(block);
		}

		blockLeft = 0;
		itemLeft = 0;
	}

	/// <summary>
	/// Called before every build so blocks from an earlier one return to rootPool with
	/// ResetAllPoint applied.
	/// </summary>
	public void Reset()
	{
		foreach (SceneryBlock block in levelEasy){
			block.ResetAllPoint();
			block.transform.parent = rootPool;
		}
		
		foreach (SceneryBlock block in levelNormal){
			block.ResetAllPoint();
			block.transform.parent = rootPool;
		}
		
		foreach (SceneryBlock block in levelHard){
			block.ResetAllPoint();
			block.transform.parent = rootPool;
		}
	}
}
