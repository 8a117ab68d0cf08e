/*
 * Bursts a set of coins: Emit picks one shared start point and sends each CoinSprite to its own
 * random point with its own flight time.
 */
using UnityEngine;

public class CoinParticle : MonoBehaviour
{
	public CoinSprite[] coins;
	private Vector3 startPos;
	public float min = 1f;
	public float max = 2f;
	public float coinSpreadRatio = 240f;
	public float coinBeginRatio = 120f;
	
	public void Emit()
	{
		startPos = Random.insideUnitCircle * coinBeginRatio;
		SoundManager.PlaySFX("Firework");
		for (int i = 0; i < coins.Length; i++)
		{
			coins[i].Initialze(startPos, Random.insideUnitCircle * coinSpreadRatio, Random.Range(min, max));
		}
	}
	
}
