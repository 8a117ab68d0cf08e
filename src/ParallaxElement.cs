/*
 * Splits a scroll position by speed: the element is moved to pos * speed on x, and parallaxDist
 * keeps the remainder, pos * (1 - speed).
 */
using System;
using UnityEngine;

public class ParallaxElement : JalnovexBehavior {

	[Range(0.0f, 1.0f)]
	[SerializeField]
	private float speed;

	[HideInInspector]
	public float parallaxDist;
	[HideInInspector]
	public float parallaxPos;

	private Vector3 position;

	public void UpdatePosition(float pos) {
		// Example: pos 100 with speed 0.25 gives parallaxPos 25 and parallaxDist 75.
		parallaxDist = pos * InvertSpeed();
		parallaxPos = pos * speed;
		// With speed 0 the transform never moves and parallaxDist equals pos.
		if (speed > 0) {
			position = transform.position;
			position.x = parallaxPos;
			transform.position = position;
		}
	}

	public float InvertSpeed() {
		return 1.0f - speed;
	}
}
