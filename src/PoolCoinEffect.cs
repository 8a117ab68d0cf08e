/*
 * Hands out CoinEffect entries round robin. The index is advanced before use, so the first Emit
 * takes entry 1, e.g. 1, 2, 0, 1 with three entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolCoinEffect : MonoBehaviour {

	public List<CoinEffect> list;

	private int index;

	public void Emit(Vector3 position, int amount) {
		GetNext().Set(position, amount);
	}

	private CoinEffect GetNext() {
		index++;
		if (index >= list.Count) {
			index = 0;
		}
		return list[index];
	}
}
