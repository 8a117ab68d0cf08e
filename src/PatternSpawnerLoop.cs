/*
 * Lays the whole list end to end at setup, then recycles blocks in order. Whenever the screen's
 * right edge passes spawnLength, the next block, wrapping back to the first, is moved to the end
 * of the row. Blocks are never deactivated here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatternSpawnerLoop : PatternSpawner {

	private PatternBlock block;
	private int index;
	private float rightScreenDistance;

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
	}
	
	public override void SetupPattern(List<PatternElement> list) {
		base.SetupPattern(list);
		patternElem = list;
	}
	
	public override void SetPatternPosition() {
		base.SetPatternPosition();
		patternElem.ForEach(x => {
			// Unlike the list spawner, spawnLength itself advances here and ends at the row's
			// right end.
			x.block.transform.localPosition = new Vector3(x.block.width / 2 + spawnLength, transform.position.y, transform.position.z);
			spawnLength += x.block.width;
		});
	}

	public override void SetPatternElement() {
		base.SetPatternElement();
		patternElem.ForEach(x => { x.SetupBlock(); });
	}
	
	private void Update() {
		if (patternElem == null || patternElem.Count == 0) {
			enabled = false;
			return;
		}
		rightScreenDistance = parallax.parallaxDist + screenRange + GameManager.offsetx;
		if (rightScreenDistance > spawnLength) {
			NextBlock();
			// Example: three 32-wide blocks starting at 0 end at 96. Once the right edge passes
			// 96, block 0 moves to centre 112 and spawnLength becomes 128.
			block.transform.localPosition = new Vector3(block.width / 2 + spawnLength, transform.position.y, transform.position.z);
			spawnLength += block.width;
		}
	}
	
	private void NextBlock() {
		if (index >= patternElem.Count) {
			// Wrapping the index makes the sequence repeat without end.
			index = 0;
		}
		block = patternElem[index].block;
		index++;
	}
}
