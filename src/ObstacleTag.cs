/*
 * On the player's first entry since the last reset, writes a value under key into the
 * GameManager's player tags. The value either replaces the stored one or is added to it. String
 * settings win over int settings when both flags are set.
 */
using UnityEngine;

[AddComponentMenu("Retro Wings/Special Obstacles/Tag")]
[RequireComponent(typeof(Collider2D))]
public class ObstacleTag : ObstacleAttribute {

	public string key;
	public bool isIncreasement;
	public bool isStringValue;
	public string stringValue;
	public bool isIntValue;
	public int intValue;

	private bool isTagActivated;

	private GameManager gameManager;

	public override void ResetObstacle() {
		isTagActivated = false;
		base.ResetObstacle();
	}

	void OnTriggerEnter2D(Collider2D collider) {
		// isTagActivated limits the write to once per reset, however many times the player passes
		// through.
		if (collider.CompareTag("Player") && !isTagActivated) {
			isTagActivated = true;
			gameManager = Singleton<GameManager>.Instance;
			if (isStringValue) {
				if (isIncreasement) {
					gameManager.SetPlayerTag(key, (string)gameManager.GetPlayerTag(key, string.Empty) + stringValue);
				} else {
					gameManager.SetPlayerTag(key, stringValue);
				}
			} else if (isIntValue) {
				if (isIncreasement) {
					// Example: a stored 3 with intValue 2 and isIncreasement set stores 5.
					gameManager.SetPlayerTag(key, (int)gameManager.GetPlayerTag(key, 0) + intValue);
				} else {
					gameManager.SetPlayerTag(key, intValue);
				}
			}
		}
	}

}
