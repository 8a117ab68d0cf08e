/*
 * Holds one pattern segment's width and the lists of its obstacles, coins, points and fuels. Its
 * helpers reset every obstacle and choose which coins show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PatternBlock : JalnovexBehavior {

	public bool isSpecialPattern;
	public float width = 32;
	public List<ObstacleAttribute> obstacles = new List<ObstacleAttribute>();
	public List<PatternCoin> coins = new List<PatternCoin>();
	public List<PatternPoint> points = new List<PatternPoint>();
	public List<PatternFuel> fuels = new List<PatternFuel>();

	[Range(0.0f, 1.0f)]
	[Obsolete("Doesn't use any more in 3.2.0")]
	public float coinsRandomChance;

	[Obsolete("Doesn't use because of it's still reset when pattern spawn")]
	public void ResetObstacles() {
		// Null entries in the obstacle list are skipped.
		obstacles.ForEach(o => { if (o != null) { o.ResetObstacle(); } });
	}

	[Obsolete("Doesn't use because of LevelManager is control procedure already.")]
	public void RandomCoins() {
		// Special patterns show every coin. Otherwise each coin is shown when a random draw in [0,
		// 1] falls below coinsRandomChance, e.g. about 30% of coins at 0.3. All outlines are
		// turned off.
		coins.ForEach(x => { if (isSpecialPattern) { x.SetState(true); } else { x.SetState(UnityEngine.Random.Range(0.0f, 1.0f) < coinsRandomChance); } x.SetOutline(false); });
	}

}
