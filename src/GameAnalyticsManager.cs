/*
 * Turns game and interface events into named analytics events. Each public method builds a new
 * string-to-string dictionary, usually starting with the DeviceID value, and passes it with an
 * upper-case event name to JalnovexFlurryAnalytics.SubmitData. Booleans become "on"/"off" or
 * "yes"/"no", numbers become text through ToString, and the two death events group distance into
 * buckets through the private BracketDistance helper. Apart from the Instance set in Awake,
 * nothing is kept between calls, so once the instance exists the event methods can be called in
 * any order and each call sends exactly one event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton component with no fields of its own; every event method works only from its arguments
/// and DeviceID.
/// </summary>
public class GameAnalyticsManager : Singleton<GameAnalyticsManager> {
	/// <summary>
	/// Parameterless and empty; the only setup this class does is in Awake.
	/// </summary>
	public GameAnalyticsManager() {}

	#region base method

	/// <summary>
	/// Stores this object as the shared Singleton&lt;GameAnalyticsManager&gt;.Instance. Callers
	/// that reach the manager through Instance depend on this assignment having run first.
	/// </summary>
	void Awake()
	{
		Singleton<GameAnalyticsManager>.Instance = this;
	}

	/// <summary>
	/// Static, so it can be read without an instance. The getter reads Unity's
	/// SystemInfo.deviceUniqueIdentifier on every access, and nothing is cached here. Most events
	/// carry this value under the "device_id" key.
	/// </summary>
	public static string DeviceID {
		get {
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	#endregion



	/// <summary>
	/// Sends one flag for each notification badge on the home screen, each as "on" or "off". For
	/// example, (true, false, true) gives plane_selection_notification "on",
	/// mode_toggle_notification "off" and achievements_notification "on".
	/// </summary>
	public void HomeDisplay(bool planeNotification, bool modeNotification, bool achievementNotification)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane_selection_notification", planeNotification ? "on" : "off"},
			{"mode_toggle_notification", modeNotification ? "on" : "off"},
			{"achievements_notification", achievementNotification ? "on" : "off"},
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_DISPLAY", dict);
	}

	/// <summary>
	/// plane must not be null, because reading PlaneNameKey on null throws before anything is
	/// submitted. The "plane" value is the plane's name key, not its numeric ID.
	/// </summary>
	public void HomeTapPlaySurvival(NewPlaneProperty plane)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_PLAY_SURVIVAL", dict);
	}

	/// <summary>
	/// Only ModeSelection.Quest is reported as "quest". Every other mode value, including any added
	/// later, is reported as "survival".
	/// </summary>
	public void HomeTapModeToggle(bool hasNotification, GameControl.ModeSelection mode)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"has_notifications", hasNotification ? "yes" : "no"},
			{"switch_to", mode == GameControl.ModeSelection.Quest ? "quest" : "survival"}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_MODE_TOGGLE", dict);
	}

	/// <summary>
	/// has_notifications is "yes" or "no" depending on whether a badge was showing when the button
	/// was tapped.
	/// </summary>
	public void HomeTapAchievement(bool hasNotification)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"has_notifications", hasNotification ? "yes" : "no"}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_ACHIEVEMENTS", dict);
	}

	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void HomeTapSettings()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_SETTINGS", dict);
	}

	/// <summary>
	/// Same yes/no mapping for has_notifications as HomeTapAchievement, under a different event
	/// name.
	/// </summary>
	public void HomeTapPlaneSelection(bool hasNotification)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"has_notifications", hasNotification ? "yes" : "no"}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_PLANE_SELECTION", dict);
	}

	/// <summary>
	/// plane, world and stage must all be non-null, because their properties are read while the
	/// dictionary is built. World and stage names are sent as they are, and stars_at_start is the
	/// star count turned into decimal text.
	/// </summary>
	public void MapTapPlayLevel(NewPlaneProperty plane, NewWorldProperty world, NewStageProperty stage, int currentStarAmount)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey},
			{"world", world.WorldName},
			{"level", stage.StageName},
			{"stars_at_start", currentStarAmount.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("MAP_TAP_PLAY_LEVEL", dict);
	}

	/// <summary>
	/// Records that the language option was tapped. SettingsTriggerSwitchLanguage records the
	/// language that was actually chosen.
	/// </summary>
	public void SettingsTapSwitchLanguage()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_SWITCH_LANGUAGE", dict);
	}

	/// <summary>
	/// new_language carries the text that lang's ToString returns.
	/// </summary>
	public void SettingsTriggerSwitchLanguage(LanguageCode lang)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"new_language", lang.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TRIGGER_SWITCH_LANGUAGE", dict);
	}

	/// <summary>
	/// switch_to gives the state the sound is being switched to: "on" when isEnable is true,
	/// otherwise "off".
	/// </summary>
	public void SettingsTapToggleSound(bool isEnable)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"switch_to", isEnable ? "on" : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_TOGGLE_SOUND", dict);
	}

	/// <summary>
	/// Same on/off mapping as the sound toggle, under its own event name.
	/// </summary>
	public void SettingsTapToggleEveryplay(bool isEnable)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"switch_to", isEnable ? "on" : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_TOGGLE_EVERYPLAY", dict);
	}

	/// <summary>
	/// Same on/off mapping, for the notification setting.
	/// </summary>
	public void SettingsTapToggleNotification(bool isEnable)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"switch_to", isEnable ? "on" : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_TOGGLE_NOTIFICATION", dict);
	}

	public void SettingsTapFacebook()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_FACEBOOK", dict);
	}

	/// <summary>
	/// Carries only the device id, like the other settings taps.
	/// </summary>
	public void SettingsTapRestorePurchase(){
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_RESTORE_PURCHASE", dict);
	}

	public void SettingsTapMusic()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_MUSIC", dict);
	}

	/// <summary>
	/// switch_to is chosen in this order: when isTurnOn is false it is "off" whatever the other
	/// arguments are. Otherwise it is "random" when isRandom is true, and only then the track id.
	/// For example, (true, false, 4) gives "4", and (false, true, 4) gives "off".
	/// </summary>
	public void SettingsTriggerSwitchMusic(bool isTurnOn, bool isRandom, int id)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>()
		{
			{"device_id", DeviceID},
			{"switch_to", isTurnOn ? (isRandom ? "random" : id.ToString()) : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TRIGGER_SWITCH_MUSIC", dict);
	}

	public void SettingsTapMusicSelectionClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_MUSIC_SELECTION_CLOSE", dict);
	}

	public void SettingsTapClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_CLOSE", dict);
	}

	public void AchievementTapClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("ACHIEVEMENTS_TAP_CLOSE", dict);
	}

	/// <summary>
	/// The achievement description is sent as free text under "description", and the reward goes as
	/// decimal text under "coins".
	/// </summary>
	public void AchievementTapClaim(string achievementDescription, int coins)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"description", achievementDescription},
			{"coins", coins.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("ACHIEVEMENTS_TAP_CLAIM", dict);
	}

	/// <summary>
	/// Uses PlaneNameKey for "plane", the same as the home and map events.
	/// </summary>
	public void PlaneSelectionTapSelectPlane(NewPlaneProperty plane)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey}
		};
		JalnovexFlurryAnalytics.SubmitData("PLANE_SELECTION_TAP_SELECT_PLANE", dict);
	}

	/// <summary>
	/// The method name leaves out "Tap", but the event sent is PLANE_SELECTION_TAP_CLOSE.
	/// </summary>
	public void PlaneSelectionClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("PLANE_SELECTION_TAP_CLOSE", dict);
	}

	/// <summary>
	/// plane must not be null, because its name key is read while the dictionary is built.
	/// </summary>
	public void MapTapReceiveFreePlane(NewPlaneProperty plane)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey}
		};
		JalnovexFlurryAnalytics.SubmitData("MAP_TAP_RECEIVE_FREE_PLANE", dict);
	}

	public void GameplayTapPause()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("GAMEPLAY_TAP_PAUSE", dict);
	}

	/// <summary>
	/// achievementID is sent unchanged under "achievement".
	/// </summary>
	public void GameplayTriggerAchievementUnlock(string achievementID)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"achievement", achievementID}
		};
		JalnovexFlurryAnalytics.SubmitData("GAMEPLAY_TRIGGER_ACHIEVEMENT_UNLOCKED", dict);
	}

	/// <summary>
	/// Sends a survival-mode death with the plane, the world, the bucketed distance, the coins
	/// collected and a single cause. pattern_x and pattern_y come from the float's ToString, so the
	/// decimal separator follows the current culture.
	/// </summary>
	public void GameplayTriggerSurvivalDeath(NewPlaneProperty plane, NewWorldProperty world, GameplayData gameplayData, string pattern, bool isOutOfScreen, bool isLag, bool isOutOfFuel, float pattern_x, float pattern_y)
	{
		// cause_of_death is chosen by priority. Out of fuel comes first. Next, when the plane left
		// the screen, pattern_y above 0 gives "fly_out_top", and 0 or below gives
		// "fly_out_bottom". Then lag. Only when none of these holds is the pattern string itself
		// sent. For example, isOutOfFuel false, isOutOfScreen true and pattern_y -3.5 give
		// "fly_out_bottom", even when isLag is true.
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey},
			{"world", world.WorldName},
			{"distance", BracketDistance(gameplayData.distance)},
			{"coins_collected", gameplayData.coinsCollected.ToString()},
			{"cause_of_death", isOutOfFuel ? "out_of_fuel" : (isOutOfScreen ? (pattern_y > 0 ? "fly_out_top" : "fly_out_bottom") : (isLag ? "lag" : pattern))},
			{"pattern_x", pattern_x.ToString()},
			{"pattern_y", pattern_y.ToString()},
		};
		JalnovexFlurryAnalytics.SubmitData("GAMEPLAY_TRIGGER_SURVIVAL_DEATH", dict);
	}

	/// <summary>
	/// Level-mode version of the death event. It builds the same fields and the same cause_of_death
	/// rule as GameplayTriggerSurvivalDeath, and adds items_collected from
	/// gameplayData.pointCollected and distance_to_goal from distanceToGo.
	/// </summary>
	public void GameplayTriggerLevelDeath(NewPlaneProperty plane, NewWorldProperty world, GameplayData gameplayData, string pattern, bool isOutOfScreen, bool isLag, bool isOutOfFuel, float pattern_x, float pattern_y, int distanceToGo)
	{
		// Distance is bucketed through BracketDistance, while distance_to_goal is sent as the raw
		// integer, so the two values are not on the same scale.
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey},
			{"world", world.WorldName},
			{"distance", BracketDistance(gameplayData.distance)},
			{"coins_collected", gameplayData.coinsCollected.ToString()},
			{"cause_of_death", isOutOfFuel ? "out_of_fuel" : (isOutOfScreen ? (pattern_y > 0 ? "fly_out_top" : "fly_out_bottom") : (isLag ? "lag" : pattern))},
			{"pattern_x", pattern_x.ToString()},
			{"pattern_y", pattern_y.ToString()},
			{"items_collected", gameplayData.pointCollected.ToString()},
			{"distance_to_goal", distanceToGo.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("GAMEPLAY_TRIGGER_LEVEL_DEATH", dict);
	}

	/// <summary>
	/// switch_to is "on" when recording is being turned on, otherwise "off".
	/// </summary>
	public void GameplayTapRecordVideo(bool isRecord)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"switch_to", isRecord ? "on" : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("GAMEPLAY_TAP_RECORD_VIDEO", dict);
	}

	/// <summary>
	/// The pause-screen taps that follow carry only the device id, and each sends its own event
	/// name.
	/// </summary>
	public void PauseScreenTapResume()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TAP_RESUME", dict);
	}

	public void PauseScreenTapRestart()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TAP_RESTART", dict);
	}

	public void PauseScreenTapHome()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TAP_HOME", dict);
	}

	public void PauseScreenTapMusic()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TAP_MUSIC", dict);
	}

	public void PauseScreenTapMusicSelectionClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TAP_MUSIC_SELECTION_CLOSE", dict);
	}

	/// <summary>
	/// Uses the same off/random/id rule as SettingsTriggerSwitchMusic but reports it under the
	/// pause-screen event name, so the two screens can be told apart.
	/// </summary>
	public void PauseScreenTriggerSwitchMusic(bool isTurnOn, bool isRandom, int id)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>()
		{
			{"device_id", DeviceID},
			{"switch_to", isTurnOn ? (isRandom ? "random" : id.ToString()) : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TRIGGER_SWITCH_MUSIC", dict);
	}

	/// <summary>
	/// Same on/off mapping as SettingsTapToggleSound, under the pause-screen event name.
	/// </summary>
	public void PauseScreenTriggerSwitchSound(bool isEnable)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"switch_to", isEnable ? "on" : "off"}
		};
		JalnovexFlurryAnalytics.SubmitData("PAUSE_SCREEN_TRIGGER_SWITCH_SOUND", dict);
	}

	/// <summary>
	/// Sends the result-screen state as text fields. A negative star value turns stars into "off",
	/// so -1 gives "off" and 3 gives "3". new_record and has_ad become "yes" or "no".
	/// </summary>
	public void ResultScreenDisplay(int totalCoin, int secondToGift, int coinToPlane, bool isNewRecord, int star, bool hasAd)
	{
		// time_to_gift and coins_to_plane are sent exactly as passed, with no rounding or
		// bucketing.
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"total_coins", totalCoin.ToString()},
			{"time_to_gift", secondToGift.ToString()},
			{"coins_to_plane", coinToPlane.ToString()},
			{"new_record", isNewRecord ? "yes" : "no"},
			{"stars", star < 0 ? "off" : star.ToString()},
			{"has_ad", hasAd ? "yes" : "no"}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_DISPLAY", dict);
	}

	public void ResultScreenTapHome()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_HOME", dict);
	}

	public void ResultScreenTapRestart()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_RESTART", dict);
	}

	public void ResultScreenTapCoins()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_COINS", dict);
	}

	public void ResultScreenTapPlane()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_PLANE", dict);
	}

	/// <summary>
	/// The amount of coins granted is sent as decimal text under "coins".
	/// </summary>
	public void ResultScreenTriggerReceiveCoin(int amount)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"coins", amount.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_RECEIVE_COINS", dict);
	}

	/// <summary>
	/// Reports the plane granted on the result screen by its name key.
	/// </summary>
	public void ResultScreenTriggerReceivePlane(NewPlaneProperty plane)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneNameKey}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_RECEIVE_PLANE", dict);
	}

	/// <summary>
	/// Records the tap on the ad button. The completed and aborted events below report how the ad
	/// ended.
	/// </summary>
	public void ResultScreenTapAds()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_ADS", dict);
	}

	public void ResultScreenTriggerAdWatchCompleted()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_AD_WATCH_COMPLETED", dict);
	}

	public void ResultScreenTriggerAdWatchAborted()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_AD_WATCH_ABORTED", dict);
	}

	/// <summary>
	/// Records the share tap. ResultScreenTriggerShareSuccess and ResultScreenTriggerShareFailure
	/// report the outcome as separate events.
	/// </summary>
	public void ResultScreenTapShare()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_SHARE", dict);
	}

	public void ResultScreenTriggerShareSuccess()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_SHARE_SUCCESS", dict);
	}

	public void ResultScreenTriggerShareFailure()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_SHARE_FAILURE", dict);
	}

	public void ResultScreenTapWatchReplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_WATCH_REPLAY", dict);
	}

	/// <summary>
	/// type is sent unchanged under "type_of_hack". No check or mapping is done here.
	/// </summary>
	public void GeneralTriggerHackAttemptDetected(string type)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"type_of_hack", type}
		};
		JalnovexFlurryAnalytics.SubmitData("GENERAL_TRIGGER_HACK_ATTEMPT_DETECTED", dict);
	}

	/// <summary>
	/// The Obsolete attribute makes every caller get a compiler warning. The body is empty, so a
	/// call sends no event. GeneralFirstSession submits GENERAL_TRIGGER_FIRST_SESSION.
	/// </summary>
	[Obsolete("This track event is out of date.")]
	public void GeneralTriggerFirstSession()
	{
	}

	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void GeneralTriggerGameStartAfterNotification()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("GENERAL_TRIGGER_GAME_START_AFTER_NOTIFICATION", dict);
	}

	/// <summary>
	/// The group argument is sent as is under "test_group". The next four Leanplum methods have the
	/// same shape and differ only in the event name.
	/// </summary>
	public void LeanplumGroupGachaponCost(string group)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"test_group", group}
		};
		JalnovexFlurryAnalytics.SubmitData("LEANPLUM_GROUP_GACHAPON_COST", dict);
	}

	public void LeanplumGroupGiftCoinValue(string group)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"test_group", group}
		};
		JalnovexFlurryAnalytics.SubmitData("LEANPLUM_GROUP_GIFT_COIN_VALUE", dict);
	}

	public void LeanplumGroupVideoAdsCoinValue(string group)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"test_group", group}
		};
		JalnovexFlurryAnalytics.SubmitData("LEANPLUM_GROUP_VIDEO_ADS_COIN_VALUE", dict);
	}

	public void LeanplumGroupTutorialState(string group)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"test_group", group}
		};
		JalnovexFlurryAnalytics.SubmitData("LEANPLUM_GROUP_TUTORIAL_STATE", dict);
	}

	/// <summary>
	/// The event name ends in DEFAULT_MODE, without the "_STATE" that appears in the method name.
	/// </summary>
	public void LeanplumGroupDefaultModeState(string group)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"test_group", group}
		};
		JalnovexFlurryAnalytics.SubmitData("LEANPLUM_GROUP_DEFAULT_MODE", dict);
	}

	/// <summary>
	/// The method name and the event name differ: this sends LEADERBOARD_TAP_INVITE_FRIENDS.
	/// </summary>
	public void FacebookInviteFriends()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TAP_INVITE_FRIENDS", dict);
	}

	/// <summary>
	/// Submits an empty dictionary, so this event carries no parameters, not even device_id.
	/// </summary>
	public void AboutScreenTapClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("ABOUT_SCREEN_TAP_CLOSE", dict);
	}

	/// <summary>
	/// Also submits an empty dictionary.
	/// </summary>
	public void AboutScreenTapEula()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("ABOUT_SCREEN_TAP_EULA", dict);
	}

	/// <summary>
	/// Sends GENERAL_TRIGGER_FIRST_SESSION with the device id. Nothing in this class checks whether
	/// a session really is the first one.
	/// </summary>
	public void GeneralFirstSession()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("GENERAL_TRIGGER_FIRST_SESSION", dict);
	}

	public void HomeTapLeaderboard()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_LEADERBOARD", dict);
	}

	/// <summary>
	/// The leaderboard close, connect, nickname and Facebook result events below send empty
	/// dictionaries. The friends, tournament and display events carry device_id.
	/// </summary>
	public void LeaderboardTapClose()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TAP_CLOSE", dict);
	}

	public void LeaderboardTapConnectFacebook()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TAP_CONNECT_FACEBOOK", dict);
	}

	/// <summary>
	/// The event name ends in FRIENDS_TAB, which the method name leaves out.
	/// </summary>
	public void LeaderboardTapFriends()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TAP_FRIENDS_TAB", dict);
	}

	public void LeaderboardTapSubmitNickname()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TAP_SUBMIT_NICKNAME", dict);
	}

	public void LeaderboardTapTournament()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TAP_TOURNAMENT_TAB", dict);
	}

	public void LeaderboardTriggerDisplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TRIGGER_DISPLAY", dict);
	}

	/// <summary>
	/// Empty dictionary, as with the other leaderboard result events.
	/// </summary>
	public void LeaderboardTriggerFacebookError()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TRIGGER_FACEBOOK_ERROR", dict);
	}

	public void LeaderboardTriggerFacebookSuccess()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TRIGGER_FACEBOOK_SUCCESS", dict);
	}

	public void LeaderboardTriggerNicknameError()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TRIGGER_NICKNAME_ERROR", dict);
	}

	public void LeaderboardTriggerNicknameSuccess()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
		};
		JalnovexFlurryAnalytics.SubmitData("LEADERBOARD_TRIGGER_NICKNAME_SUCCESS", dict);
	}

	/// <summary>
	/// The "Result" methods send event names that begin with RESULT_SCREEN_.
	/// </summary>
	public void ResultTapAchievements()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_ACHIEVEMENTS", dict);
	}

	public void ResultTapLeaderboard()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_LEADERBOARD", dict);
	}

	/// <summary>
	/// types maps Easy to "1day" and Hard to "3days". Any other MissionDifficulty value is sent as
	/// the literal "unknow".
	/// </summary>
	public void ResultTapMissionSelect(string missionID, MissionDifficulty types)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"mission", missionID},
			{"types", types == MissionDifficulty.Easy ? "1day" : (types == MissionDifficulty.Hard ? "3days" : "unknow")}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TAP_MISSION_SELECT", dict);
	}

	public void ResultTriggerLeaderboard()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_LEADERBOARD", dict);
	}

	/// <summary>
	/// Carries only the device id. Unlike the progress and success events, no mission id is sent.
	/// </summary>
	public void ResultTriggerMissionFail()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_MISSION_FAIL", dict);
	}

	/// <summary>
	/// Uses the same types mapping as ResultTapMissionSelect. count is a float sent through
	/// ToString, so 2.5 is written with the current culture's decimal separator.
	/// </summary>
	public void ResultTriggerMissionProgress(string missionID, MissionDifficulty types, float count)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"mission", missionID},
			{"types", types == MissionDifficulty.Easy ? "1day" : (types == MissionDifficulty.Hard ? "3days" : "unknow")},
			{"count", count.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_MISSION_PROGRESS", dict);
	}

	/// <summary>
	/// Same mission and types fields as ResultTapMissionSelect, under the success event name.
	/// </summary>
	public void ResultTriggerMissionSuccess(string missionID, MissionDifficulty types)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"mission", missionID},
			{"types", types == MissionDifficulty.Easy ? "1day" : (types == MissionDifficulty.Hard ? "3days" : "unknow")}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_MISSION_SUCCESS", dict);
	}

	public void SettingsTapAbout()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SETTINGS_TAP_ABOUT", dict);
	}

	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void GarnoviaLogoDisplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("GARNOVIA_LOGO_DISPLAY", dict);
	}

	public void LoadingScreenDisplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LOADING_SCREEN_DISPLAY", dict);
	}

	/// <summary>
	/// loading_time is rounded to a whole number with Mathf.RoundToInt before sending. For example,
	/// 3.7 gives "4", and a value that ends in .5, such as 2.5, goes to the even integer, giving
	/// "2".
	/// </summary>
	public void LoadingScreenLoaded(float loadingTime)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"loading_time", Mathf.RoundToInt(loadingTime).ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("LOADING_SCREEN_LOADED", dict);
	}

	public void LoadingScreenNoInternetPopupDisplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LOADING_SCREEN_NO_INTERNET_POPUP_DISPLAY", dict);
	}

	public void LoadingScreenNoInternetPopupTapRetry()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LOADING_SCREEN_NO_INTERNET_POPUP_TAP_RETRY", dict);
	}

	public void LoadingScreenNoInternetPopupTapOffline()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("LOADING_SCREEN_NO_INTERNET_POPUP_TAP_PLAY_OFFLINE", dict);
	}

	public void HowToPlayDisplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("HOW_TO_PLAY_DISPLAY", dict);
	}

	/// <summary>
	/// jumpToWorld must not be null. Both distances are sent as integers, and fuel_refill uses the
	/// float's ToString, so its decimal separator follows the current culture.
	/// </summary>
	public void TriggerPortalJump(NewWorldProperty jumpToWorld, int currentDistance, int jumpToDistance, float fuelRefill)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"jump_to_world", jumpToWorld.WorldName},
			{"current_distance", currentDistance.ToString()},
			{"jump_to_distance", jumpToDistance.ToString()},
			{"fuel_refill", fuelRefill.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_PORTAL_JUMP", dict);
	}

	/// <summary>
	/// ressurect_cost arrives as a string and is sent under that key.
	/// </summary>
	public void TapRessurect(string ressurectCost)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"ressurect_cost", ressurectCost.ToString()},
		};
		JalnovexFlurryAnalytics.SubmitData("TAP_RESSURECT", dict);
	}

	/// <summary>
	/// hc_needed and sc_needed are sent exactly as passed. This method and ShopDisplay build the
	/// same fields and differ only in the event name.
	/// </summary>
	public void HomeTapShop(int hcNeeded, int scNeeded)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"hc_needed", hcNeeded.ToString()},
			{"sc_needed", scNeeded.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_SHOP", dict);
	}

	public void ShopDisplay(int hcNeeded, int scNeeded)
	{
		Dictionary<string,string> dict = new Dictionary<string,string>(){
			{"device_id", DeviceID},
			{"hc_needed", hcNeeded.ToString()},
			{"sc_needed", scNeeded.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("SHOP_DISPLAY", dict);
	}

	/// <summary>
	/// itemId is sent unchanged. TriggerdItemReceived sends the same key under the received event.
	/// </summary>
	public void TapBuyItem(string itemId)
	{
		Dictionary<string,string> dict =new Dictionary<string,string>(){
			{"device_id", DeviceID},
			{"item_id", itemId}
		};
		JalnovexFlurryAnalytics.SubmitData("TAP_BUY_ITEM", dict);
	}

	public void TriggerdItemReceived(string itemId)
	{
		Dictionary<string,string> dict =new Dictionary<string,string>(){
			{"device_id", DeviceID},
			{"item_id", itemId}
			
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_ITEM_RECEIVED", dict);
	}

	/// <summary>
	/// place is the leaderboard position as decimal text.
	/// </summary>
	public void TriggerdLeaderboardWin(int place)
	{
		Dictionary<string,string> dict =new Dictionary<string,string>(){
			{"device_id", DeviceID},
			{"place", place.ToString()}
			
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_LEADERBOARD_WIN", dict);
	}

	/// <summary>
	/// This overload shares the RESULT_SCREEN_DISPLAY event name with the six-argument version but
	/// sends only device_id. Both feed the same event, one with the result fields and one without.
	/// </summary>
	public void ResultScreenDisplay()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_DISPLAY", dict);
	}

	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void InventoryTapPlane()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("INVENTORY_TAP_PLANE", dict);
	}

	public void InventorySellPlane()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("INVENTORY_SELL_PLANE", dict);
	}

	/// <summary>
	/// Sends the target plane's ID and the XP gained, then one numbered key for each sacrificed
	/// plane. planesList must not be null, and neither may any element, because the loop reads
	/// PlaneElement from each one.
	/// </summary>
	public void LevelUpScreenTapLevelUp(PlayerPlane targetPlane, int xpGained, List<PlaneLevelSacrificeElement> planesList)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"target_plane", targetPlane.PlaneID.ToString()},
			{"xp_gained", xpGained.ToString()}
		};
		// Slots whose PlaneElement is null are skipped, but the key number still comes from the
		// list position. Gaps can therefore appear: for [A, empty, B] the keys are source_plane_1
		// and source_plane_3. Each position gives a different number, so Add never meets a
		// duplicate key.
		for (int i = 0; i < planesList.Count; ++i)
			if (planesList[i].PlaneElement != null)
				dict.Add("source_plane_" + (i+1), planesList[i].PlaneElement.PlaneID.ToString());
		
		JalnovexFlurryAnalytics.SubmitData("LEVEL_UP_SCREEN_TAP_LEVEL_UP", dict);
	}

	/// <summary>
	/// This overload and the parameterless TriggerPlaneLevelUp below both send
	/// TRIGGER_PLANE_LEVEL_UP. This one adds the plane ID, the star level and the new level.
	/// </summary>
	public void TriggerPlaneLevelUp(PlayerPlane plane, int starLevel, int newLevel)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>
		{
			{"device_id", DeviceID},
			{"plane", plane.PlaneID.ToString()},
			{"star_level", starLevel.ToString()},
			{"new_level", newLevel.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_PLANE_LEVEL_UP", dict);
	}

	/// <summary>
	/// Unlike the home and map events, "plane" here is the numeric PlaneID as text, not the name
	/// key.
	/// </summary>
	public void InventoryTapLevelUp(NewPlaneProperty plane)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneID.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("INVENTORY_TAP_LEVEL_UP", dict);
	}

	public void InventoryTapRankUp()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("INVENTORY_TAP_RANK_UP", dict);
	}

	/// <summary>
	/// Sends the plane's ID and the star level it reaches.
	/// </summary>
	public void RankUpScreenTapRankUp(PlayerPlane plane, int newStarLevel)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane", plane.PlaneID.ToString()},
			{"new_star_level", newStarLevel.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("RANK_UP_SCREEN_TAP_RANK_UP", dict);
	}

	/// <summary>
	/// The dictionary sends plane_received and level. The starLevel argument does not go into the
	/// dictionary.
	/// </summary>
	public void InventoryTapGachapon1(NewPlaneProperty planeReceived, int starLevel, int level)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane_received", planeReceived.PlaneID.ToString()},
			{"level", level.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("INVENTORY_TAP_GACHAPON_1", dict);
	}

	/// <summary>
	/// Same fields as InventoryTapGachapon1, under the _2 event name.
	/// </summary>
	public void InventoryTapGachapon2(NewPlaneProperty planeReceived, int starLevel, int level)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane_received", planeReceived.PlaneID.ToString()},
			{"level", level.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("INVENTORY_TAP_GACHAPON_2", dict);
	}

	public void HomeTapInventory()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("HOME_TAP_INVENTORY", dict);
	}

	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void TriggerSaveFileFound()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_SAVE_FILE_FOUND", dict);
	}



	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void TriggerPlaneEarnXp()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_PLANE_EARN_XP", dict);
	}

	/// <summary>
	/// Shares TRIGGER_PLANE_LEVEL_UP with the three-argument overload, but carries only the device
	/// id.
	/// </summary>
	public void TriggerPlaneLevelUp()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_PLANE_LEVEL_UP", dict);
	}

	/// <summary>
	/// Carries only the device id.
	/// </summary>
	public void ShopTapDailyBonus()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID}
		};
		JalnovexFlurryAnalytics.SubmitData("SHOP_TAP_DAILY_BONUS", dict);
	}

	/// <summary>
	/// The method name reads "Mlane", but the event sent is
	/// RESULT_SCREEN_TRIGGER_PLANE_MAX_LEVEL_REACHED. The plane goes under "plane_id", not "plane".
	/// </summary>
	public void ResultScreenTriggerMlaneMaxLevelReached(PlayerPlane plane, int starLevel, int level)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>() {
			{"device_id", DeviceID},
			{"plane_id", plane.PlaneID.ToString()},
			{"star_level", starLevel.ToString()},
			{"level", level.ToString()}
		};
		JalnovexFlurryAnalytics.SubmitData("RESULT_SCREEN_TRIGGER_PLANE_MAX_LEVEL_REACHED", dict);
	}

	/// <summary>
	/// Both values arrive as strings. coming_from_screen is sent unchanged, and coins_needed keeps
	/// its text.
	/// </summary>
	public void TriggerNoCoinsPopupDisplay(string coming_from_screen, string coins_needed )
	{
		Dictionary<string,string> dict =new Dictionary<string,string>(){
			{"device_id", DeviceID},
			{"coming_from_screen", coming_from_screen},
			{"coins_needed", coins_needed.ToString()}
			
		};
		JalnovexFlurryAnalytics.SubmitData("TRIGGER_NO_COINS_POPUP_DISPLAY", dict);
	}

	#region internal method


	/// <summary>
	/// Turns a raw distance into a range label so the death events report buckets instead of exact
	/// values. The labels go 0-9, 10-19, 20-49 and 50-99, then one label for each hundred from
	/// 100-199 up to 2900-2999, and finally 3000+. Every integer falls into exactly one label.
	/// </summary>
	private string BracketDistance(int dist)
	{
		// Negative input is reported as "0". This label differs from the "0-9" label that 0 itself
		// gets.
		if (dist < 0)
			return "0";
		if (dist >= 0 && dist < 10)
			return "0-9";
		if (dist >= 10 && dist < 20)
			return "10-19";
		if (dist >= 20 && dist < 50)
			return "20-49";
		if (dist >= 50 && dist < 100)
			return "50-99";
		// Between 100 and 2999 the loop moves a 100-wide window [i, j) up from [100, 200) until it
		// contains dist. Because dist is below 3000 here, it stops within 29 steps.
		if (dist >= 100 && dist < 3000)
		{
			int i = 100;
			int j = 200;
			// The loop continues while dist lies outside [i, j). For dist 250, the first window
			// [100, 200) does not hold it, the window moves to [200, 300), and the loop ends.
			while (dist < i || dist >= j)
			{
				i = j;
				j += 100;
			}
			// The upper bound is written as j - 1, so 250 gives "200-299" and 2999 gives
			// "2900-2999".
			return i + "-" + (j - 1);
		}
		// Reached only for 3000 and above, because every smaller value returned earlier.
		return "3000+";
	}
	#endregion

}
