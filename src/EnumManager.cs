// Older names of the mission enums, kept for the callers that still use them.
public static class EnumManager
{
	public static class MissionDifficulty
	{
		public const global::MissionDifficulty Easy = global::MissionDifficulty.Easy;
	}

	public static class MissionMode
	{
		// Normal is the older name of the quest mode (as in NewGameManager.GameMode Normal/Endless).
		public const global::MissionMode Normal = global::MissionMode.Quest;
	}
}
