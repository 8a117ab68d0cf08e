/*
 * Base for spawners that lay PatternBlocks along x. Start caches half the screen width in world
 * units, and Restart sets spawnLength to the screen's left edge. Setup runs three virtual steps in
 * a fixed order that subclasses fill in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatternSpawner : JalnovexBehavior {

	public ParallaxElement parallax;

	protected GameManager gameManager;
	protected float spawnLength;
	protected float screenRange;
	protected List<PatternElement> patternElem = new List<PatternElement>();

	private void Start() {
		Initialize();
	}
	
	private void Initialize() {
		// orthographicSize is half the view height, so this gives half the view width; e.g. size 5
		// at 1920x1080 gives about 8.89.
		screenRange = (Camera.main.orthographicSize / Screen.height) * Screen.width;
		gameManager = Singleton<GameManager>.Instance;
	}
	
	public virtual void Restart() {
		// Recomputed on each restart so a screen size change since Start is picked up.
		screenRange = (Camera.main.orthographicSize / Screen.height) * Screen.width;
		spawnLength = -screenRange + GameManager.offsetx;
	}
	
	public virtual void Restart(float startLength) {
		screenRange = (Camera.main.orthographicSize / Screen.height) * Screen.width;
		// The start length is scaled by the parallax layer's remaining share; e.g. 100 with speed
		// 0.25 begins at 75 - screenRange + offsetx.
		spawnLength = (startLength * parallax.InvertSpeed()) - screenRange + GameManager.offsetx;
	}
	
	public virtual void Setup(List<PatternElement> list) {
		SetupPattern(list);
		SetPatternPosition();
		SetPatternElement();
	}
	
	public virtual void SetupPattern(List<PatternElement> list) {

	}
	
	public virtual void SetPatternPosition() {

	}
	
	public virtual void SetPatternElement() {

	}
	
	public virtual void Clear() {
		for (int i = 0; i < patternElem.Count; i++) {
			UnityEngine.Object.Destroy(patternElem[i].block.gameObject);
		}
		// Setting the list to null makes the subclasses' Update disable itself.
		patternElem = null;
	}
}
