/// <summary>
/// Shared game enums for plane attributes, distance markers, game modes, device lock levels,
/// mission type, mode and difficulty, and obstacle directions. Members are numbered from zero in
/// declared order, so reordering them changes their integer values.
/// </summary>
public enum PlaneAttributeType
{
	FuelEfficiency,
	FuelPerTank,
	FlyingCoinChance,
	CoinDoublerChance,
	ScorePerCoin,
	ScorePerDistance,
}

public enum DistancePositionType
{
	FinishLine,
	BestDistance,
	FriendDistance,
}

public enum GameMode
{
	Survival,
	Quest,
}

public enum DeviceLockLevel
{
	None,
	Soft,
	Strict,
}

public enum MissionType
{
	CompleteDifferentQuestLevels,
	FlyTotalDistance,
	CollectQuestItems,
	CollectCoins,
	FlyWithoutCrash,
	FlyCrashDistance
}

public enum MissionMode
{
	Quest,
	Survival,
	Both
}

public enum MissionDifficulty
{
	Easy,
	Hard
}

public enum ObstacleDirection
{
	Top,
	Bottom,
	Left,
	Right,
}
