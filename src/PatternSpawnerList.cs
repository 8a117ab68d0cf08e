/*
 * Spawns the given blocks once, in list order. Each frame, if the screen's right edge has passed
 * spawnLength, the next block is placed there and activated, and active blocks whose right edge
 * has left the screen are deactivated. Restart resets the index and disables Update until Setup
 * supplies a new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatternSpawnerList : PatternSpawner {

	private PatternBlock block;
	private int index;
	private float leftScreenDistance;
	private float rightScreenDistance;
	private int activeIndex;

	private List<PatternBlock> activeBlocks = new List<PatternBlock>();
	
	public override void Restart() {
		index = 0;
		enabled = false;
		base.Restart();
	}
	
	public override void Restart(float startLength) {
		index = 0;
		enabled = false;
		base.Restart(startLength);
	}
	
	public override void Setup(List<PatternElement> list) {
		base.Setup(list);
		enabled = true;
		activeBlocks.Clear();
	}
	
	public override void SetupPattern(List<PatternElement> list) {
		base.SetupPattern(list);
		patternElem = list;
	}
	
	public override void SetPatternPosition() {
		base.SetPatternPosition();
		// A local copy keeps spawnLength at the start, so Update places the first block there
		// again.
		float pos = spawnLength;
		patternElem.ForEach(x => {
			x.block.transform.localPosition = new Vector3(x.block.width / 2 + pos, transform.position.y, transform.position.z);
			pos += x.block.width;
		});
		// Only the first block stays visible; the rest appear as Update reaches them.
		for (int i = 1; i < patternElem.Count; i++) {
			patternElem[i].block.gameObject.SetActive(false);
		}
	}
	
	public override void SetPatternElement() {
		base.SetPatternElement();
		patternElem.ForEach(x => {
			x.SetupBlock();
		});
	}
	
	private void Update() {
		if (patternElem == null || patternElem.Count == 0) {
			enabled = false;
			return;
		}
		leftScreenDistance = parallax.parallaxDist - screenRange + GameManager.offsetx;
		rightScreenDistance = parallax.parallaxDist + screenRange + GameManager.offsetx;
		if (rightScreenDistance > spawnLength && NextBlock()) {
			// Example: width 32 and spawnLength -8.89 put the centre at 7.11 and move spawnLength
			// to 23.11.
			block.transform.localPosition = new Vector3(block.width / 2 + spawnLength, transform.position.y, transform.position.z);
			block.gameObject.SetActive(true);
			activeBlocks.Add(block);
			spawnLength += block.width;
		}
		for (activeIndex = 0; activeIndex < activeBlocks.Count; activeIndex++) {
			// Centre plus half width is the block's right edge.
			if (activeBlocks[activeIndex].transform.localPosition.x + activeBlocks[activeIndex].width / 2 < leftScreenDistance) {
				activeBlocks[activeIndex].gameObject.SetActive(false);
				activeBlocks.Remove(activeBlocks[activeIndex]);
			}
		}
	}
	
	private bool NextBlock() {
		// Returns false once every block has been used, so nothing more spawns.
		if (index >= patternElem.Count) {
			return false;
		}
		block = patternElem[index].block;
		index++;
		return true;
	}
}
