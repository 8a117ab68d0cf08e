/*
 * Toggles the optional pickups on a scenery block. RandomCoins rolls each coin on its own, and the
 * spawn-point methods activate points one at a time or clear them all.
 */
using UnityEngine;

public class SceneryBlock : MonoBehaviour
{
	public GameObject[] spawnCoins;
	public GameObject[] spawnPoint;
	public float width = 16f;

	[Range(0f, 1f)]
	public float spawnRate = 1f;

	public void RandomCoins(){
		if(spawnCoins.Length > 0){
			foreach(GameObject c in spawnCoins){
				var r = Random.Range(0f,1f);
				// With spawnRate 0.25, about a quarter of the coins are shown, and 0 hides every
				// coin.
				if(this.spawnRate > r){
					c.SetActive(true);
				}
				else{
					c.SetActive(false);
				}
			}
		}
	}
	
	public bool PossibleRandomPoint ()
	{
		if (this.spawnPoint.Length == 0) {
			return false ;
		}
		
		// Activates the first inactive point in array order; false means every point is already
		// active.
		foreach (GameObject c in this.spawnPoint) {
			if(!c.activeSelf){
				c.SetActive(true);
				return true;
			}
		}
		
		return false;
	}
	
	public void ResetAllPoint(){
		if (this.spawnPoint.Length == 0) {
			return;
		}
		
		foreach (GameObject c in this.spawnPoint) {
			c.SetActive(false);
		}
	}
}
