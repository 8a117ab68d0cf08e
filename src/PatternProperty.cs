// Per-pattern states of coins, points and fuels, and the pairing of a spawned block with them.
using System;
using System.Collections.Generic;

[Serializable]
public class PatternProperty
{
	public List<PatternPropertyCoin> coins = new List<PatternPropertyCoin>();
	public List<PatternPropertyPoint> points = new List<PatternPropertyPoint>();
	public List<PatternPropertyFuel> fuels = new List<PatternPropertyFuel>();

	public PatternProperty Clone()
	{
		return new PatternProperty
		{
			coins = coins.ConvertAll(x => new PatternPropertyCoin { state = x.state, outline = x.outline }),
			points = points.ConvertAll(x => new PatternPropertyPoint { state = x.state }),
			fuels = fuels.ConvertAll(x => new PatternPropertyFuel { state = x.state })
		};
	}
}

[Serializable]
public class PatternPropertyCoin
{
	public bool state;
	public bool outline;
}

[Serializable]
public class PatternPropertyPoint
{
	public bool state;
}

[Serializable]
public class PatternPropertyFuel
{
	public bool state;
}

public class PatternElement
{
	public PatternBlock block;
	public PatternProperty property;

	/// <summary>
	/// Hands each coin, point and fuel of the block its state, in list order; an item the property
	/// has no entry for gets a new one that starts off.
	/// </summary>
	public void SetupBlock()
	{
		for (int i = 0; i < block.coins.Count; i++)
		{
			if (i >= property.coins.Count) property.coins.Add(new PatternPropertyCoin());
			block.coins[i].Set(property.coins[i]);
		}
		for (int i = 0; i < block.points.Count; i++)
		{
			if (i >= property.points.Count) property.points.Add(new PatternPropertyPoint());
			block.points[i].Set(property.points[i]);
		}
		for (int i = 0; i < block.fuels.Count; i++)
		{
			if (i >= property.fuels.Count) property.fuels.Add(new PatternPropertyFuel());
			block.fuels[i].Set(property.fuels[i]);
		}
		block.obstacles.ForEach(o => { if (o != null) o.ResetObstacle(); });
	}
}
