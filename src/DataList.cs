/*
 * Holds the game's fixed identifiers and tuning numbers in one static class. It has string keys
 * for audio clips, saved options, achievements, status flags and session data, plus values for
 * gameplay, scoring, leveling, rewards and the store. Members marked const are copied into each
 * caller when compiled, while the static fields can be reassigned while the game runs. Several
 * static fields are computed from fields declared earlier when the class is first initialized, so
 * their declaration order matters.
 */
using UnityEngine;

public static class DataList
{
	/// <summary>
	/// Both labels carry a single {0} placeholder for string.Format; adding a {1} would make a call
	/// with one argument throw a FormatException.
	/// </summary>
	public const string VersionLabel = "Retro Wings Ver. {0}";
	public const string VersionControl = "Game Version Number {0}";
	public const string EULA_URL = "https://docs.example/retrowings/eula";
	
	// Audio ID
	public const string BGMGameplay = "Gameplay";
	
	/// <summary>
	/// SFXButton and SFXCancel hold the same string, so a lookup by either ID resolves to the same
	/// entry.
	/// </summary>
	public const string SFXButton = "Accept";
	public const string SFXCancel = "Accept";
	public const string SFXBuzzer = "Buzzer";
	public const string SFXCoin = "Coin";
	public const string SFXFanfare = "FanFare";
	public const string SFXFirework = "Firework";
	public const string SFXAchievementGet = "Achievement";
	public const string SFXUnlockWorld = "UnlockWorld";
	public const string SFXUnlockPlane = "UnlockPlane";
	public const string SFXResultStarStomp = "StarStomp";
	public const string SFXWindZone = "WindZone";
	public const string SFXFreeze = "Freeze";
	
	public const string SFXOpenBox1 = "BoxOpen1";
	public const string SFXOpenBox2 = "BoxOpen2";
	public const string SFXOpenGachapon = "RWOpen";
	public const string SFXGachaponNewPlane = "GachaponNewPlane";
	public const string SFXGachaponOldPlane = "GachaponOldPlane";
	
	public const string SFXPortal = "Portal";
	public const string SFXPortalFuelRefill = "PortalFuelRefill";
	
	public const string SFXStageChangeBegin = "StageChange1";
	public const string SFXStageChangeEnd = "StageChange2";
	public const string SFXAlarmSlow = "AlarmSlow";
	
	// Game Option
	public const string Option_BGMID = "GameOptionBGMID";
	public const string Option_BGM = "GameOptionBGM";
	public const string Option_SFX = "GameOptionSFX";
	public const string Option_Notification = "GameOptionNotification";
	public const string Option_EnableRandomBGM = "GameOptionEnableRandomBGM";
	public const string Option_Everyplay = "GameOptionEveryplay";
	public const string Option_EveryplayEnabled = "GameOptionEveryplayEnabled";
	
	// Achievements ID
	public const string Achievement_TotalFlown = "TotalFlown";
	public const string Achievement_Crashed = "Crashed";
	public const string Achievement_LongestFlown = "LongestFlown";
	public const string Achievement_CoinsCollected = "CoinsCollected";
	public const string Achievement_TimePlayed = "TimePlayed";
	public const string Achievement_TakeOffs = "TakeOffs";
	/// <summary>
	/// Achievement_DailyLogin and Status_DailyLogin hold the same string, so anything keyed by
	/// these strings treats them as one key.
	/// </summary>
	public const string Achievement_DailyLogin = "DailyLogin";
	public const string Achievement_Pyramids = "StagePyramids";
	public const string Achievement_GreenForest = "StageGreenForest";
	public const string Achievement_Underworld = "StageUnderworld";
	public const string Achievement_Mountains = "StageMountains";
	public const string Achievement_PyramidsNight = "StagePyramidsNight";
	public const string Achievement_Cave = "StageCave";
	public const string Achievement_Metropolis = "StageMetropolis";
	public const string Achievement_MetropolisNight = "StageMetropolisNight";
	public const string Achievement_PolarIce = "StagePolarIce";
	public const string Achievement_DeepForest = "StageDeepForest";
	public const string Achievement_MountainsNight = "StageMountainsNight";
	public const string Achievement_Space = "StageSpace";
	
	// Other Data (status)
	public const string Status_Cheater = "Cheater";
	public const string Status_FinishedTutorial = "FinishedTutorial";
	public const string Status_IsSetOnlineName = "IsSetOnlineName";
	public const string Status_IAP_RemoveAds = "RemoveAds";
	public const string Status_IAP_AllPlanes = "AllPlanes";
	public const string Status_IAP_AllWorld = "AllWorld";
	public const string Status_FacebookPageLike = "FacebookPageLike";
	public const string Status_GameReviewStore = "GameReviewStore";
	public const string Status_FeedbackUs = "FeedBackUs";
	public const string Status_GiftCount = "GiftCount";
	public const string Status_PlaneCount = "PlaneCount";
	public const string Status_MissionAcceptCount = "MissionAcceptCount";
	public const string Status_DailyLogin = "DailyLogin";
	public const string Status_MissionEasy = "PendingMissionIDEasy";
	public const string Status_MissionHard = "PendingMissionIDHard";
	
	// Game Session Data
	public const string Session_TutorialRestart = "TutorialRestart";
	public const string Session_EventWorld = "EventWorld";
	public const string Session_FirstPlaneObtained = "FirstPlaneObtained";
	
	// Gameplay Parameters
	public const float Gameplay_Fuel = 50f;
	public const float Gameplay_FuelTankAmount = 20f;
	public const float Gameplay_FuelConsumeRate = 5f;
	/// <summary>
	/// The two Percent values are fractions between 0 and 1 (0.2 and 0.33), not whole percentages.
	/// </summary>
	public const float Gameplay_FuelPercentRefillThroughPortal = 0.2f;
	public const float Gameplay_FuelAlarmSoundAtPercent = 0.33f;
	public const float Gameplay_FlyingCoinSpawn = 8f;
	public const float Gameplay_FlyingCoinSpeed = 3.75f;
	public const float Gameplay_FlyingCoinSwing = 1.5f;
	public const float Gameplay_FlyingCoinHeightOfSwing = 2.5f;
	public const int FlatExperiencePerSacrifice = 500;
	
	// Level Formula Parameters
	public static float ScorePerCoin = 100.5f;
	public static float ScorePerUnit = 1.34f;
	public static float ScorePerPortal = 6700f;
	public static float ScorePerFuelTank = 1005f;
	
	public static int InitialLevelExp = 1000;
	public static float ScaleFactor = 1.1f;
	public static int LevelSteps = 10;
	
	public static float HighEndCoefficient = 60f;
	/// <summary>
	/// Static initializers run in textual order, so InitialLevelExp and HighEndCoefficient must
	/// stay above this line or HighEnd would read 0. The int is promoted to float: 1000 / 60 =
	/// 16.67, and LowEnd then becomes 16.67 * 0.5 = 8.33. Both are computed once, so later changes
	/// to the fields they come from do not update them.
	/// </summary>
	public static float HighEnd = InitialLevelExp / HighEndCoefficient;
	public static float LowEndMultiplier = 0.5f;
	public static float LowEnd = HighEnd * LowEndMultiplier;
	
	public static float AverageGameplaySessionLength = 3f;
	public static float IntervalMultiplier = 60f;
	/// <summary>
	/// Computed once at class initialization: Interval is 3 * 60 = 180 and DistancePerSecondCap is
	/// 300 / 60 = 5. Like HighEnd, these values depend on the fields declared above them and do not
	/// follow later changes to those fields.
	/// </summary>
	public static float Interval = AverageGameplaySessionLength * IntervalMultiplier;
	public static float DistancePerMinuteCap = 300f;
	public static float DistancePerSecondCap = DistancePerMinuteCap / 60f;
	
	public static int LevelCapMultiplier = 10;
	
	public static float BasePixelPower = 0.9f;
	public static float BasePixelPowerPerRank = 0.1f;
	
	public static float PixelPowerPerLevel = 0.2f;
	public static float PixelPowerPerLevelRankMultiplier = 0.1f;
	
	public static float CoinCoefficient = 0.1f;
	public static float LevelUpCostPowerMultiplier = 0.6f;
	public static int ScorePerCoinMultiplier = 20;
	public static int CoinDoublerChanceMultiplier = 5;
	
	public static int ScorePerDistanceMultiplier = 5;
	
	public static int FlyingCoinChanceMultiplier = 10;
	
	public static int FuelEfficiencyMultiplier = 10;
	public static int FuelPerTankMultiplier = 5;
	
	public static float ForceDash = 128f;
	
	public static float PlaneSpeed = 4f;
	
	public static int startGems = 8;
	public static int startCoins = 0;
	/// <summary>
	/// readonly fixes only the array reference, so the five product ID strings can still be
	/// overwritten element by element.
	/// </summary>
	public static readonly string[] IAP_IDs = {"gems_8", "gems_25","gems_60","gems_150","gems_400"};
	
	// Bonus game
	public static int TournamentReward1stPlace = 500;
	public static int TournamentReward2ndPlace = 300;
	public static int TournamentReward3rdPlace = 100;
	
	public static int FlyingCoinValue = 50;
	
	public static int GachaponStandardPrice = 500;
	public static int GachaponPremiumPrice = 10;
	public static int PlaneSellPrice = 500;
	
	public static int FirstSessionGiftPrize = 500;
	public static int GiftPrize1 = 200;
	public static int GiftPrize2 = 300;
	public static int GiftPrize3 = 400;
	/// <summary>
	/// GiftTimers has three entries, the same count as GiftPrize1 to GiftPrize3 and GiftChance1 to
	/// GiftChance3.
	/// </summary>
	public static int[] GiftTimers = { 180, 480, 7200 };
	
	public static int VideoAdsCoinAmount = 100;
	
	public static int FreeGemTime = 86400;
	
	/// <summary>
	/// WorldChangeDistance and WorldJumpDistance are separate fields that both hold 150, so either
	/// can be tuned without touching the other.
	/// </summary>
	public static float WorldChangeDistance = 150f;
	public static float WorldJumpDistance = 150f;
	
	// Others
	public const string MAINTENANCE_GLOBAL_CHECK_URL = "https://cdn.example/studio-global/maintenance.txt";
	
	public const string MAINTENANCE_CHECK_URL = "https://cdn.example/rwings/maintenance.txt";
	public const string VERSION_CHECK_URL = "http://cdn.example/rwings/version_android.txt";
	public const string APP_NAME = "Retro Wings";
	public const string APP_PIC = "http://cdn.example/rwings/share_picture.png";
	public const string FacebookPage_URL = "http://www.facebook.com/YOUR_PAGE_NAME";
	public const string FacebookDeepLink = "https://fb.me/YOUR_APP_LINK_ID";
	public const string APP_URL = "http://play.google.com/store/apps/details?id=com.example.retrowingsgame";
	public const string APP_MARKET = "market://details?id=com.example.retrowingsgame";
	public const string SUPPORT_EMAIL = "support@retrowings.example";
	public const string SUPPORT_EMAIL_SUBJECT = "Retro Wings Feedback";
	public const string SUPPORT_EMAIL_MESSAGE = "<Describe your feedback here>";
	
	// IAP ids
	public const string IAP25Coins = "new25coins";
	public const string IAP100Coins = "new100coins";
	public const string IAP400Coins = "new400coins";
	public const string IAPAllPlanes = "newallplane";
	public const string IAPRemoveAds = "newremoveads";
	
	public const int GameVersionNumber = 34;
	public const int PlayerDataVersion = 6;
	public const int AdsPerSession = 5;
	/// <summary>
	/// The three gift chances sum to 0.3 + 0.4 + 0.3 = 1.0, and their count matches the three
	/// GiftPrize values.
	/// </summary>
	public const float GiftChance1 = 0.3f;
	public const float GiftChance2 = 0.4f;
	public const float GiftChance3 = 0.3f;
	public const int FreeGemAmount = 1;
	/// <summary>
	/// TutorialEnabled and TutorialMode are separate const flags with opposite values; because they
	/// are const, branches on them are decided at compile time.
	/// </summary>
	public const bool TutorialEnabled = true;
	public const int TutorialDistance = 20;
	public const bool TutorialMode = false;
	
	public const int ResurrectionMaxTimes = 3;
	
	/// <summary>
	/// All five test group names hold the same value.
	/// </summary>
	public const string TestGroupGachapon = "Default";
	public const string TestGroupGift = "Default";
	public const string TestGroupVideoAds = "Default";
	public const string TestGroupTutorial = "Default";
	public const string TestGroupDefaultMode = "Default";
	
	/// <summary>
	/// ResurrectionCost has three entries, matching ResurrectionMaxTimes = 3, and each cost triples
	/// the one before it (1, 3, 9). An index of 3 or more would throw IndexOutOfRangeException.
	/// </summary>
	public static int[] ResurrectionCost = { 1, 3, 9 };
	public static float ReviveTimer = 3f;
	
	// Language
	public const string LANGUAGE_TH = "TH";
	public const string LANGUAGE_EN = "EN";
	public const string LANGUAGE_DE = "DE";
	public const string LANGUAGE_PT = "PT";
	public const string LANGUAGE_FR = "FR";
	public const string LANGUAGE_ES = "ES";
	public const string LANGUAGE_RU = "RU";
}
