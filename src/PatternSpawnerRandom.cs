/*
 * Reuses blocks in random order. Setup parks every block just left of the screen, and each time
 * the screen's right edge passes spawnLength, one block is chosen and moved to the end of the row.
 * NextBlock prefers blocks wholly off the left edge, then blocks well past the right edge, and
 * only then any block, logging which case was taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatternSpawnerRandom : PatternSpawner {

	private PatternBlock block;
	private float rightScreenDistance;
	private float leftScreenDistance;

	public override void Restart() {
		enabled = false;
		base.Restart();
	}
	
	public override void Restart(float startLength) {
		enabled = false;
		base.Restart (startLength);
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
		leftScreenDistance = parallax.parallaxDist - screenRange + GameManager.offsetx;
		// Each block's right edge is set on the left screen edge, keeping the block's own y and z.
		patternElem.ForEach(x => { x.block.transform.localPosition = new Vector3(leftScreenDistance - x.block.width / 2, x.block.transform.localPosition.y, x.block.transform.localPosition.z); });
	}
	
	public override void SetPatternElement() {
		base.SetPatternElement();
		patternElem.ForEach(x => { x.SetupBlock(); } );
	}

	private void Update() {
		if (patternElem == null || patternElem.Count == 0) {
			enabled = false;
			return;
		}
		rightScreenDistance = parallax.parallaxDist + screenRange + GameManager.offsetx;
		if (rightScreenDistance > spawnLength) {
			NextBlock();
			// Unlike SetPatternPosition, this uses the spawner's y and z.
			block.transform.localPosition = new Vector3(block.width / 2 + spawnLength, transform.position.y, transform.position.z);
			spawnLength += block.width;
		}
	}
	
	private void NextBlock() {
		leftScreenDistance = parallax.parallaxDist - screenRange + GameManager.offsetx;
		// A centre at or left of leftScreenDistance minus half the width means the block's right
		// edge is off screen.
		List<PatternElement> tempList = patternElem.FindAll(x => x.block.transform.localPosition.x <= leftScreenDistance - x.block.width / 2);
		if (tempList.Count > 0) {
			Debug.Log("Get From Left");
			block = TalteBex.JalnovexTools.RandomObject(tempList).block;
			return;
		}
		// Here the centre must lie a full block width past the right edge.
		tempList = patternElem.FindAll(x => x.block.transform.localPosition.x > rightScreenDistance + x.block.width);
		if (tempList.Count > 0) {
			Debug.Log("Get From Right");
			block = TalteBex.JalnovexTools.RandomObject(tempList).block;
			return;
		}
		Debug.Log("Get Random");
		// This fallback may pick a block that is still on screen and move it.
		block = TalteBex.JalnovexTools.RandomObject(patternElem).block;
	}
}
