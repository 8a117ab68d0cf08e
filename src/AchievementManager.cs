/*
 * Tracks lifetime and per-stage player statistics and unlocks three-tier achievements when a
 * statistic reaches each tier's threshold. Start loads the thresholds from game data into the
 * per-track arrays. UpdateResult, UpdatePlay and UpdateLogin each add to a named PlayerStatus
 * counter, creating it at zero if it is missing. Each then runs every tier through
 * CheckAchievement or CheckAchievementMinute, which create the matching PlayerAchievement record
 * if needed and flag it, show a popup and report analytics the first time the threshold is met.
 * Every update ends by saving the player, and it refreshes the badge and achievements UI only if
 * some tier was newly unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers itself as the shared instance in Awake, so other code can reach it through
/// Singleton&lt;AchievementManager&gt;.Instance.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// Filled in Start and fetched again at the top of each Update method, so those methods do not
    /// depend on Start having run.
    /// </summary>
    private GameData gameData;
    private PlayerDataManager player;

    /// <summary>
    /// Thresholds for tiers 1 to 3, indexed 0 to 2. LoadRequirements overwrites the elements in
    /// place with values from game data, so these initial numbers remain only where loading does
    /// not reach them.
    /// </summary>
    private int[] totalFlyReq = new int[] { 1000, 2500, 10000 };
    /// <summary>
    /// Localization key passed to GarnoviaLocalization.Get together with the threshold, which fills
    /// the popup text.
    /// </summary>
    private const string TOTALFLYNAME = "ACHIEVEMENT_FLYMETERS";

    private int[] takeOffReq = new int[] { 5, 25, 125 };
    private const string TAKEOFFNAME = "X_TAKEOFFS";

    private int[] crashedReq = new int[] { 10, 50, 250 };
    private const string CRASHEDNAME = "ACHIEVEMENT_CRASHED";

    private int[] bestLongReq = new int[] { 500, 1000, 2000 };
    /// <summary>
    /// Shares its localization key with TOTALFLYNAME, so the longest-flight popups use the same
    /// text pattern with their own threshold.
    /// </summary>
    private const string BESTLONGNAME = "ACHIEVEMENT_FLYMETERS";

    private int[] totalCoinsReq = new int[] { 10, 50, 200 };
    private const string TOTALCOINSNAME = "ACHIEVEMENT_COINSCOLLECTED";

    /// <summary>
    /// Compared against the stored DailyLogin value, which UpdateLogin reads but never changes.
    /// </summary>
    private int[] dailyLoginReq = new int[] { 2, 3, 5 };
    private const string DAILYLOGINNAME = "ACHIEVEMENT_DAILYLOGIN";

    /// <summary>
    /// These seconds are compared directly with accumulated play time. The popup shows them in
    /// minutes, so 180 appears as 3.
    /// </summary>
    private int[] timePlayReq = new int[] { 180, 1800, 18000 };//Second
    private const string TIMEPLAYNAME = "ACHIEVEMENT_PLAYTIME";

    private int[] stagePyramidsReq = new int[] { 40, 60, 80 };
    /// <summary>
    /// The Pyramids, GreenForest and Underworld coin tracks share this key and count coins
    /// collected in that stage only.
    /// </summary>
    private const string STAGEPYRAMIDNAME = "ACHIEVEMENT_COLLECTCOINSOVERALL";

    private int[] stageGreenForestReq = new int[] { 50, 70, 90 };
    private const string STAGEGREENFORESTNAME = "ACHIEVEMENT_COLLECTCOINSOVERALL";

    private int[] stageUnderworldReq = new int[] { 60, 90, 120 };
    private const string STAGEUNDERWORLDNAME = "ACHIEVEMENT_COLLECTCOINSOVERALL";

    /// <summary>
    /// The three survive tracks, for Mountains, PyramidsNight and Cave, accumulate per-stage play
    /// time in seconds. They are checked through CheckAchievementMinute.
    /// </summary>
    private int[] stageMountainsReq = new int[] { 120, 240, 360 };//Second
    private const string STAGEMOUNTAINSNAME = "ACHIEVEMENT_SURVIVEOVERALL";

    private int[] stagePyramidsNightReq = new int[] { 240, 360, 480 };//Second
    private const string STAGEPYRAMIDSNIGHTNAME = "ACHIEVEMENT_SURVIVEOVERALL";

    private int[] stageCaveReq = new int[] { 360, 480, 600 };//Second
    private const string STAGECAVENAME = "ACHIEVEMENT_SURVIVEOVERALL";

    /// <summary>
    /// The three per-stage distance tracks, for Metropolis, MetropolisNight and PolarIce,
    /// accumulate the run distance for that stage only.
    /// </summary>
    private int[] stageMetropolisReq = new int[] { 250, 500, 1000 };
    private const string STAGEMETROPOLISNAME = "ACHIEVEMENT_FLYOVERALLMETERS";

    private int[] stageMetropolisNightReq = new int[] { 250, 500, 1000 };
    private const string STAGEMETROPOLISNIGHTNAME = "ACHIEVEMENT_FLYOVERALLMETERS";

    private int[] stagePolarIceReq = new int[] { 250, 500, 1000 };
    private const string STAGEPOLARICENAME = "ACHIEVEMENT_FLYOVERALLMETERS";

    /// <summary>
    /// Counts come from the "EscapeSawblade" tag entry, not from gameplay data, so runs without
    /// that tag leave this track unchanged.
    /// </summary>
    private int[] stageDeepForestReq = new int[] { 20, 40, 60 };
    private const string STAGEDEEPFORESTNAME = "ACHIEVEMENT_ESCAPESAWBLADE";

    /// <summary>
    /// Counts come from the "EscapeWindZone" tag entry passed to UpdateResult.
    /// </summary>
    private int[] stageMountainsNightReq = new int[] { 40, 60, 80 };
    private const string STAGEMOUNTAINSNIGHTNAME = "ACHIEVEMENT_ESCAPEWINDFANS";

    /// <summary>
    /// Counts come from the "EscapeLasers" tag entry passed to UpdateResult.
    /// </summary>
    private int[] stageSpaceReq = new int[] { 30, 60, 90 };
    private const string STAGESPACENAME = "ACHIEVEMENT_ESCAPELASERS";

    private void Awake()
    {
        Singleton<AchievementManager>.Instance = this;
    }

    private void Start()
    {
        gameData = Singleton<GameData>.Instance;
        player = Singleton<PlayerDataManager>.Instance;
        // Runs in Start rather than Awake so that gameData is already assigned when the thresholds
        // are read.
        SetAchievementsValues();
    }

    private void SetAchievementsValues()
    {
        // The second argument is the header index in the achievement data, which fixes the order:
        // index 0 feeds totalFlyReq, index 18 feeds stageSpaceReq, and so on. Changing the data
        // layout means changing these indices.
        try
        {
            LoadRequirements(totalFlyReq, 0);
            LoadRequirements(takeOffReq, 1);
            LoadRequirements(crashedReq, 2);
            LoadRequirements(bestLongReq, 3);
            LoadRequirements(totalCoinsReq, 4);
            LoadRequirements(dailyLoginReq, 5);
            LoadRequirements(timePlayReq, 6);
            LoadRequirements(stagePyramidsReq, 7);
            LoadRequirements(stageGreenForestReq, 8);
            LoadRequirements(stageUnderworldReq, 9);
            LoadRequirements(stageMountainsReq, 10);
            LoadRequirements(stagePyramidsNightReq, 11);
            LoadRequirements(stageCaveReq, 12);
            LoadRequirements(stageMetropolisReq, 13);
            LoadRequirements(stageMetropolisNightReq, 14);
            LoadRequirements(stagePolarIceReq, 15);
            LoadRequirements(stageDeepForestReq, 16);
            LoadRequirements(stageMountainsNightReq, 17);
            LoadRequirements(stageSpaceReq, 18);
        }
        catch (IndexOutOfRangeException e)
        {
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// Copies one value per tier: element i takes achievementParam of tier i under the given
    /// header. The array's own length decides how many tiers are read, so a header with fewer tiers
    /// throws IndexOutOfRangeException.
    /// </summary>
    private void LoadRequirements(int[] requirements, int header)
    {
        for (int i = 0; i < requirements.Length; i++)
        {
            requirements[i] = gameData.achievementData.headerProperty[header].achievementProperty[i].achievementParam;
        }
    }

    /// <summary>
    /// Check even if there is no Status.
    /// </summary>
    private bool CheckAchievement(string achievementID, int level, string namekey, int progress, int achieve)
    {
        // Records are keyed by the track ID followed by the level number, for example "TotalFlown"
        // and level 2 give "TotalFlown2". If the record is missing, a not-achieved, unclaimed one
        // is created and added before the check. A failed add throws. The method returns true only
        // when this call newly unlocks the tier; a tier already achieved returns false even if
        // progress is higher.
        PlayerAchievement achievement = null;


        if (!gameData.GetPlayerAchievement(ref achievement, achievementID + level))
        {
            achievement = new PlayerAchievement
            {
                AchievementID = achievementID + level,
                IsAchieved = false,
                IsClaimed = false
            };

            if (!gameData.AddPlayerAchievement(achievement))
            {
                throw new InvalidOperationException("Already have an achievement while trying to add new one");
            }
        }

        // Example: a stored total of 1100 against the thresholds 1000 and 2500 unlocks level 1 on
        // its first check only. Level 2 stays locked.
        if (progress >= achieve && !achievement.IsAchieved)
        {
            achievement.IsAchieved = true;
            // The popup text is the localization key formatted with the raw threshold value.
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get(namekey, achieve.ToString()),level);
            Singleton<GameAnalyticsManager>.Instance.GameplayTriggerAchievementUnlock(achievementID + level);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Check even if there is no Status.
    /// </summary>
    private bool CheckAchievementMinute(string achievementID, int level, string namekey, int progress, int achieve)
    {
        // Same record lookup, creation and unlock rule as CheckAchievement. The difference is that
        // the popup shows the threshold converted from seconds to minutes.
        PlayerAchievement achievement = null;


        if (!gameData.GetPlayerAchievement(ref achievement, achievementID + level))
        {
            achievement = new PlayerAchievement
            {
                AchievementID = achievementID + level,
                IsAchieved = false,
                IsClaimed = false
            };

            if (!gameData.AddPlayerAchievement(achievement))
            {
                throw new InvalidOperationException("Already have an achievement while trying to add new one");
            }
        }

        if (progress >= achieve && !achievement.IsAchieved)
        {
            achievement.IsAchieved = true;
            // Integer division truncates: a 1800-second threshold shows 30, and a 90-second
            // threshold would show 1.
            GameUI<GameUIAchievementPopup>.Instance.SetAchievement(GarnoviaLocalization.Get(namekey, (achieve / 60).ToString()), level);
            Singleton<GameAnalyticsManager>.Instance.GameplayTriggerAchievementUnlock(achievementID + level);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called with one run's results. It updates the lifetime totals for distance, crashes, longest
    /// flight, coins and play time, then the single stage track chosen by worldID. For a world with
    /// no case, only the lifetime totals change. The optional tag carries the stage-specific escape
    /// counts.
    /// </summary>
    public void UpdateResult(GameplayData gameplayData, GameplayWorldData gameplayWorldData,Dictionary<string,object> tag=null)
    {
        // Combined with |= below rather than ||, so every tier is still checked after one unlocks.
        // Several tiers can therefore unlock, each with its own popup, in a single call.
        bool isAchieved = false;
        gameData = Singleton<GameData>.Instance; player = Singleton<PlayerDataManager>.Instance;

        // This one variable is reused for each statistic in turn. Every block must either fetch
        // the status or create it before touching Value.
        PlayerStatus status = null;
        if (!gameData.GetPlayerStatus(ref status, "TotalFlown"))
        {

            status = new PlayerStatus
            {
                StatusID = "TotalFlown",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        // Example: a stored 900 plus a run distance of 200 gives 1100, which is then checked
        // against every tier.
        status.Value = (int)status.Value + gameplayWorldData.distance;

        for (int i = 0; i < totalFlyReq.Length; i++)
        {
            isAchieved |= CheckAchievement("TotalFlown", i + 1, TOTALFLYNAME, (int)status.Value, totalFlyReq[i]);
        }

        if (!gameData.GetPlayerStatus(ref status, "Crashed"))
        {

            status = new PlayerStatus
            {
                StatusID = "Crashed",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        status.Value = (int)status.Value + gameplayData.crashCount;

        for(int i = 0;i < crashedReq.Length; i++)
        {
            isAchieved |= CheckAchievement("Crashed", i + 1, CRASHEDNAME, (int)status.Value, crashedReq[i]);
        }

        if (!gameData.GetPlayerStatus(ref status, "LongestFlown"))
        {

            status = new PlayerStatus
            {
                StatusID = "LongestFlown",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        // Keeps the maximum rather than a sum: a stored 800 and a bestDistance of 600 leave 800.
        status.Value = gameplayData.bestDistance > (int)status.Value ? gameplayData.bestDistance : (int)status.Value;

        for (int i = 0; i < bestLongReq.Length; i++)
        {
            isAchieved |= CheckAchievement("LongestFlown", i + 1, BESTLONGNAME, (int)status.Value, bestLongReq[i]);
        }

        if (!gameData.GetPlayerStatus(ref status, "CoinsCollected"))
        {

            status = new PlayerStatus
            {
                StatusID = "CoinsCollected",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        status.Value = (int)status.Value + gameplayWorldData.coins;

        for (int i = 0; i < totalCoinsReq.Length; i++)
        {
            isAchieved |= CheckAchievement("CoinsCollected", i + 1, TOTALCOINSNAME, (int)status.Value, totalCoinsReq[i]);
        }

        if (!gameData.GetPlayerStatus(ref status, "TimePlayed"))
        {

            status = new PlayerStatus
            {
                StatusID = "TimePlayed",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        // If playtime is floating point, Convert.ToInt32 rounds it to the nearest whole second
        // instead of truncating.
        status.Value = (int)status.Value + Convert.ToInt32(gameplayWorldData.playtime);

        for (int i = 0; i < timePlayReq.Length; i++)
        {
            //Convert it into minutes
            isAchieved |= CheckAchievementMinute("TimePlayed", i + 1, TIMEPLAYNAME, (int)status.Value, timePlayReq[i]);
        }

        // Only the case matching the run's world adds to a stage track, so each run advances at
        // most one stage-specific achievement set.
        switch (gameplayWorldData.worldID)
        {
            case (int)GameControl.WorldIdentifier.Pyramids:
                if (!gameData.GetPlayerStatus(ref status, "StagePyramids"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StagePyramids",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + gameplayWorldData.coins;

                for (int i = 0; i < stagePyramidsReq.Length; i++)
                {
                    isAchieved |= CheckAchievement("StagePyramids", i + 1, STAGEPYRAMIDNAME, (int)status.Value, stagePyramidsReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.UnderWorld:
                if (!gameData.GetPlayerStatus(ref status, "StageUnderworld"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StageUnderworld",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + gameplayWorldData.coins;

                for (int i = 0; i < stageUnderworldReq.Length; i++)
                {
                    isAchieved |= CheckAchievement("StageUnderworld", i + 1, STAGEUNDERWORLDNAME, (int)status.Value, stageUnderworldReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.Mountains:
                if (!gameData.GetPlayerStatus(ref status, "StageMountains"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StageMountains",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + Convert.ToInt32(gameplayWorldData.playtime);

                for (int i = 0; i < stageMountainsReq.Length; i++)
                {
                    isAchieved |= CheckAchievementMinute("StageMountains", i + 1, STAGEMOUNTAINSNAME, (int)status.Value, stageMountainsReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.Cave:
                if (!gameData.GetPlayerStatus(ref status, "StageCave"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StageCave",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + Convert.ToInt32(gameplayWorldData.playtime);

                for (int i = 0; i < stageCaveReq.Length; i++)
                {
                    isAchieved |= CheckAchievementMinute("StageCave", i + 1, STAGECAVENAME, (int)status.Value, stageCaveReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.Metropolis:
                if (!gameData.GetPlayerStatus(ref status, "StageMetropolis"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StageMetropolis",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + gameplayWorldData.distance;

                for (int i = 0; i < stageMetropolisReq.Length; i++)
                {
                    isAchieved |= CheckAchievement("StageMetropolis", i + 1, STAGEMETROPOLISNAME, (int)status.Value, stageMetropolisReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.PolarIce:
                if (!gameData.GetPlayerStatus(ref status, "StagePolarIce"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StagePolarIce",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + gameplayWorldData.distance;

                for (int i = 0; i < stagePolarIceReq.Length; i++)
                {
                    isAchieved |= CheckAchievement("StagePolarIce", i + 1, STAGEPOLARICENAME, (int)status.Value, stagePolarIceReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.DeepForest:
                // The tag entry must hold a boxed int, because the cast below unboxes it. Any
                // other numeric type throws InvalidCastException. Without the key, nothing is
                // created or counted for this stage.
                if (tag != null && tag.ContainsKey("EscapeSawblade"))
                {
                    if (!gameData.GetPlayerStatus(ref status, "StageDeepForest"))
                    {

                        status = new PlayerStatus
                        {
                            StatusID = "StageDeepForest",
                            Value = 0
                        };

                        if (!gameData.AddPlayerStatus(status))
                        {
                            throw new InvalidOperationException("Already have an status while trying to add new one");
                        }
                    }

                    status.Value = (int)status.Value + (int)tag["EscapeSawblade"];

                    for (int i = 0; i < stageDeepForestReq.Length; i++)
                    {
                        isAchieved |= CheckAchievement("StageDeepForest", i + 1, STAGEDEEPFORESTNAME, (int)status.Value, stageDeepForestReq[i]);
                    }
                }
                break;
            case (int)GameControl.WorldIdentifier.Space:
                if (tag != null && tag.ContainsKey("EscapeLasers"))
                {
                    if (!gameData.GetPlayerStatus(ref status, "StageSpace"))
                    {

                        status = new PlayerStatus
                        {
                            StatusID = "StageSpace",
                            Value = 0
                        };

                        if (!gameData.AddPlayerStatus(status))
                        {
                            throw new InvalidOperationException("Already have an status while trying to add new one");
                        }
                    }

                    status.Value = (int)status.Value + (int)tag["EscapeLasers"];

                    for (int i = 0; i < stageSpaceReq.Length; i++)
                    {
                        isAchieved |= CheckAchievement("StageSpace", i + 1, STAGESPACENAME, (int)status.Value, stageSpaceReq[i]);
                    }
                }
                break;
            case (int)GameControl.WorldIdentifier.GreenForest:
                if (!gameData.GetPlayerStatus(ref status, "StageGreenForest"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StageGreenForest",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + gameplayWorldData.coins;

                for (int i = 0; i < stageGreenForestReq.Length; i++)
                {
                    isAchieved |= CheckAchievement("StageGreenForest", i + 1, STAGEGREENFORESTNAME, (int)status.Value, stageGreenForestReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.PyramidNight:
                if (!gameData.GetPlayerStatus(ref status, "StagePyramidsNight"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StagePyramidsNight",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + Convert.ToInt32(gameplayWorldData.playtime);

                for (int i = 0; i < stagePyramidsNightReq.Length; i++)
                {
                    isAchieved |= CheckAchievementMinute("StagePyramidsNight", i + 1, STAGEPYRAMIDSNIGHTNAME, (int)status.Value, stagePyramidsNightReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.MetropolisNight:
                if (!gameData.GetPlayerStatus(ref status, "StageMetropolisNight"))
                {

                    status = new PlayerStatus
                    {
                        StatusID = "StageMetropolisNight",
                        Value = 0
                    };

                    if (!gameData.AddPlayerStatus(status))
                    {
                        throw new InvalidOperationException("Already have an status while trying to add new one");
                    }
                }

                status.Value = (int)status.Value + gameplayWorldData.distance;

                for (int i = 0; i < stageMetropolisNightReq.Length; i++)
                {
                    isAchieved |= CheckAchievement("StageMetropolisNight", i + 1, STAGEMETROPOLISNIGHTNAME, (int)status.Value, stageMetropolisNightReq[i]);
                }
                break;
            case (int)GameControl.WorldIdentifier.MountainsNight:
                // The key checked here, "EscapeWindZone", is the one the caller must put in the
                // tag for this stage.
                if (tag != null && tag.ContainsKey("EscapeWindZone"))
                {
                    if (!gameData.GetPlayerStatus(ref status, "StageMountainsNight"))
                    {

                        status = new PlayerStatus
                        {
                            StatusID = "StageMountainsNight",
                            Value = 0
                        };

                        if (!gameData.AddPlayerStatus(status))
                        {
                            throw new InvalidOperationException("Already have an status while trying to add new one");
                        }
                    }

                    status.Value = (int)status.Value + (int)tag["EscapeWindZone"];

                    for (int i = 0; i < stageMountainsNightReq.Length; i++)
                    {
                        isAchieved |= CheckAchievement("StageMountainsNight", i + 1, STAGEMOUNTAINSNIGHTNAME, (int)status.Value, stageMountainsNightReq[i]);
                    }
                }
                break;
        
        }

        // Saves after every status and achievement change above, so one save covers all of them.
        player.Save();

        // The menu badge and the achievements list are refreshed only when a tier was newly
        // unlocked in this call.
        if (isAchieved)
        {
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
            GameUI<GameUIAchievements>.Instance.Refresh();
        }
    }

    /// <summary>
    /// Adds count to the TakeOffs total, by default one take-off, then checks its tiers. For
    /// example, reaching 5 unlocks level 1 with the initial thresholds.
    /// </summary>
    public void UpdatePlay(int count = 1)
    {
        bool isAchieved = false;
        gameData = Singleton<GameData>.Instance; player = Singleton<PlayerDataManager>.Instance;

        PlayerStatus status = null;
        if (!gameData.GetPlayerStatus(ref status,"TakeOffs"))
        {

            status = new PlayerStatus
            {
                StatusID = "TakeOffs",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        status.Value = (int)status.Value + count;

        for (int i = 0; i < takeOffReq.Length; i++)
        {
            isAchieved |= CheckAchievement("TakeOffs", i + 1, TAKEOFFNAME, (int)status.Value, takeOffReq[i]);
        }

        player.Save();

        if (isAchieved)
        {
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
            GameUI<GameUIAchievements>.Instance.Refresh();
        }
    }

    /// <summary>
    /// Reads the DailyLogin status, creating it at 0 if missing, and checks it against the login
    /// tiers without changing it, so the stored value must be updated elsewhere before this call.
    /// </summary>
    public void UpdateLogin()
    {
        bool isAchieved = false;
        gameData = Singleton<GameData>.Instance; player = Singleton<PlayerDataManager>.Instance;

        PlayerStatus status = null;
        if (!gameData.GetPlayerStatus(ref status, "DailyLogin"))
        {

            status = new PlayerStatus
            {
                StatusID = "DailyLogin",
                Value = 0
            };

            if (!gameData.AddPlayerStatus(status))
            {
                throw new InvalidOperationException("Already have an status while trying to add new one");
            }
        }

        for (int i = 0; i < dailyLoginReq.Length; i++)
        {
            isAchieved |= CheckAchievement("DailyLogin", i + 1, DAILYLOGINNAME, (int)status.Value, dailyLoginReq[i]);
        }

        player.Save();
        if (isAchieved)
        {
            Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
            GameUI<GameUIAchievements>.Instance.Refresh();
        }
    }
}
