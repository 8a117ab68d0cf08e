/*
 * One scenery layer of the old level model: the blocks LevelData queues for it, the pools it draws
 * from and parks in, and whether it runs endless. LevelData fills it; only LevelData uses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneryLayer : MonoBehaviour
{
	public bool isInfinite;
	public int maxBlockCount;
	public GameObject inactiveBlocks;
	public List<SceneryBlock> activePool = new List<SceneryBlock>();
	public List<SceneryBlock> inactivePool = new List<SceneryBlock>();
	public Queue<SceneryBlock> queue = new Queue<SceneryBlock>();
}
