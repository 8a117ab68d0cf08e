/*
 * Each player entry flips the active state of every target object, and ResetObstacle puts each
 * target back to its configured state.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Trigger")]
[RequireComponent(typeof(Collider2D))]
public class ObstacleTrigger : ObstacleAttribute {
	
	public ObstacleTriggerState[] targets;
	public string key;

	public override void ResetObstacle() {
		for (int i = 0; i < targets.Length; i++) {
			targets[i].obj.SetActive(targets[i].state);
		}
		base.ResetObstacle();
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.CompareTag("Player")) {
			for (int i = 0; i < targets.Length; i++) {
				// Flipping from the current state means a second pass undoes the first.
				targets[i].obj.SetActive(!targets[i].obj.activeSelf);
			}
		}
	}

}
