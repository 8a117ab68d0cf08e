/*
 * Marks a distance on the track. A positive pos moves the line to world x = pos and shows the
 * localized best-distance text with pos as its argument; zero or less hides it.
 */
using UnityEngine;

public class PositionLine : JalnovexBehavior {

	private const string LOCALIZE_BESTDIST = "INGAME_BESTDISTANCE";

	[SerializeField]
	private LocalizationNode LCK_BestPosition;

	public void Show(int pos) {
		if (pos <= 0) {
			gameObject.SetActive(false);
		} else {
			gameObject.SetActive(true);
			transform.position = new Vector3(pos, 0, 0);
			LCK_BestPosition.Set(LOCALIZE_BESTDIST, new string[] { pos.ToString() });
		}
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
