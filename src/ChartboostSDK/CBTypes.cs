/*
 * Chartboost option enums. CBLevelType numbers its members explicitly from 1, so none of them is
 * 0.
 */
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal,
	}

	public enum CBLevelType
	{
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5,
	}

	public enum CBStatusBarBehavior
	{
		Ignore,
		RespectButtons,
		Respect,
	}
}
