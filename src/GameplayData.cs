// Statistics of one run, and of the part of it flown in one world.
public class GameplayData
{
	public int distance;
	public int bestDistance;
	public int worldDistance;
	public int coinsCollected;
	public int pointCollected;
	public int crashCount;
	public float playtime;
}

public class GameplayWorldData
{
	public int worldID;
	public int distance;
	public int coins;
	public float playtime;
}
