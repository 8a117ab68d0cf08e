/*
 * Registers developer console commands once, when Unity calls Start, by passing a title, help
 * text, command word, argument count and handler delegate to LuviConsole.Instance.AddCommand. Each
 * handler receives the typed words as a string array and reads its arguments from cmd[1] onward.
 * Local commands edit save data through the GameData and PlayerDataManager singletons, then
 * refresh the matching GameUI panel. Server commands queue a request on ConnectionManager and
 * handle the reply in a callback that runs once the request finishes. A few commands save locally
 * or push data online themselves; most leave saving to the separate save command.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Holds no state of its own. Every command acts on shared singletons, so it works on whatever save
/// data and UI are live when the command is typed.
/// </summary>
public class LuviCommandConsole: MonoBehaviour
{
    /// <summary>
    /// The fourth AddCommand argument matches the number of arguments each handler reads, starting
    /// at cmd[1]. Handlers with 0 never look past cmd[0].
    /// </summary>
    public void Start()
    {
        // Lookup-or-create pattern used again below. GetPlayerStatus fills playerStatus by ref and
        // returns false when no status has that ID. Only then is a new status built and added, and
        // a refused add is treated as an impossible state and thrown.
        LuviConsole.Instance.AddCommand("Reset Name Flag", "Reset name flag in save data.", "resetnameonline", 0, delegate(string[] cmd)
        {
            PlayerStatus playerStatus = null;
            if (!GameData.Instance.GetPlayerStatus(ref playerStatus, "IsSetOnlineName"))
            {
                playerStatus = new PlayerStatus() {
                    StatusID = "IsSetOnlineName",
                    Value = false
                    };
                if (!GameData.Instance.AddPlayerStatus(playerStatus))
                {
                    throw new InvalidOperationException("Already have a status while trying to add new one");
                }
                
            }
            // Written after either branch, so a flag that was already true is cleared as well. The
            // leaderboard panel is refreshed afterwards.
            playerStatus.Value = false;
            Debug.Log("Name flag reseted.");
            GameUI<GameUILeaderBoard>.Instance.Refresh();
        }
        );
        LuviConsole.Instance.AddCommand("Get Server Tournament Countdown", "Get string from server that show Tournament Countdown time.", "servertournamentcountdown", 0, delegate(string[] cmd)
        {
            // Sent with a null payload. The callback gives up silently when the request fails.
            ConnectionManager.Instance.SendSyncQueue("TOURNAMENT_COUNTDOWN", null, delegate(bool isSuccess, JArray obj)
            {
                if (!isSuccess)
                    return;

                // The first array element is the remaining seconds, and a negative count is
                // clamped to zero. Example: 90061 seconds gives 1 day, 1 hour, 1 minute and 1
                // second.
                long seconds = obj[0].Value<long>();

                //Convert it to time
                TimeSpan timeLeft = seconds < 0 ? TimeSpan.Zero : TimeSpan.FromSeconds(double.Parse(seconds.ToString()));

                // Days and hours print unpadded, while minutes and seconds are padded to two
                // digits. Example: "1 D 1 H 01 m 01 s". The raw second count is appended so both
                // forms can be compared.
                Debug.Log("Countdown Text: " + string.Format("{0:D} D {1:D} H {2:D2} m {3:D2} s", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds) + "|Countdown second raw: " + seconds);
            }
            );
        }
        );
        // Reads one argument, and only cmd[1] is sent as the new name.
        LuviConsole.Instance.AddCommand("Set Player Nick Name", "Set player nick name to server.\nserversetnickname <string>", "serversetnickname", 1, delegate(string[] cmd)
        {
            //Prepare data content to server
            JArray dataSend = new JArray();
            // The payload is positional: UDID first, then the obscured token, then the requested
            // name.
            dataSend.Add(PlayerDataManager.Instance.GetUDID());
            dataSend.Add(PlayerDataManager.Instance.GetObscuredToken());
            dataSend.Add(cmd[1]);

            ConnectionManager.Instance.SendSyncQueue("SET_PLAYER_NAME_UDID", dataSend
            , delegate(bool isSuccess, JArray response)
            {
                if (!isSuccess)
                {
                    Debug.LogError("Server exception.");
                    return;
                }

                // response[0] holds a numeric status code: 100 means success, 401 refusal, 201 a
                // bad token and 204 an unknown player. Any other code is logged as a server
                // exception, the same message used for a failed request.
                switch (response[0].Value<int>())
                {
                    case 100:
                        Debug.Log("Set name completed.");
                        return;
                    case 401:
                        Debug.LogError("Set name failure.");
                        return;
                    case 201:
                        Debug.LogError("Wrong token.");
                        return;
                    case 204:
                        Debug.LogError("No player found.");
                        return;
                    default:
                        Debug.LogError("Server exception.");
                        return;
                }
            }
            );
        }
        );
        LuviConsole.Instance.AddCommand("Get Player Nick Name", "Get player nick name from server.", "servergetnickname", 0, delegate(string[] cmd)
        {
            //Prepare data content to server
            JArray dataSend = new JArray();
            dataSend.Add(PlayerDataManager.Instance.GetUDID());
            dataSend.Add(PlayerDataManager.Instance.GetObscuredToken());

            // Same positional payload as serversetnickname, minus the name.
            ConnectionManager.Instance.SendSyncQueue("GET_PLAYER_NAME_UDID", dataSend
            , delegate(bool isSuccess, JArray response)
            {
                if (!isSuccess)
                {
                    Debug.LogError("Server exception.");
                    return;
                }

                // Only code 101 is read further, with the name taken from response[1]. The error
                // codes 201 and 204 mean the same as in the set command.
                switch (response[0].Value<int>())
                {
                    case 101:
                        Debug.Log("Player name: " + response[1].Value<string>());
                        return;
                    case 201:
                        Debug.LogError("Wrong token.");
                        return;
                    case 204:
                        Debug.LogError("No player found.");
                        return;
                    default:
                        Debug.LogError("Server exception.");
                        return;
                }
            }
            );
        }
        );
        LuviConsole.Instance.AddCommand("Get Tournament", "Get json from server that show Tournament.", "servertournament", 0, delegate(string[] cmd)
        {
            // The reply starts with a string tag. A tag other than the two handled below falls
            // through the switch and nothing is logged.
            ConnectionManager.Instance.SendSyncQueue("SCOREBOARD_REQUEST_GLOBAL", null, delegate(bool isSuccess, JArray obj)
            {
                if (!isSuccess)
                    return;

                switch (obj[0].Value<string>())
                {
                    case "BlankScoreboard":
                        LuviConsole.Instance.Log("Scoreboard is showing blank!", "#00FF00", false, false);
                        break;
                    case "FoundScoreboard":
                        // Formatting.None prints the whole array, tag included, as one compact
                        // JSON line in the console.
                        LuviConsole.Instance.Log("Scoreboard data: " + obj.ToString(Formatting.None), "#00FF00", false, false);
                        break;
                }
            }
            );
        }
        );
        // Saved missions and the queued mission events are both emptied first.
        // GeneratePendingMission then runs on empty lists.
        LuviConsole.Instance.AddCommand("Reset Mission", "Reset Mission", "resetmission", 0, delegate(string[] cmd)
        {
            PlayerDataManager.Instance.playerData.Missions.Clear();
            MissionManager.Instance.eventList.Clear();
            MissionManager.Instance.GeneratePendingMission();
            Debug.Log("Random Mission Done.");
        }
        );
        // Validation shared by the amount commands: IsIntOrLong must accept cmd[1], then the value
        // must lie between 1 and 9999 inclusive. Example: "addcoin 500" adds 500, while "addcoin
        // 0" or "addcoin 10000" only log an error.
        LuviConsole.Instance.AddCommand("Add Coins", "Add amount of coins to player.\naddcoin <amount[1 - 9999]>", "addcoin", 1, delegate(string[] cmd)
        {
            int amount;
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                // A numeric string beyond the Int32 range makes Convert.ToInt32 throw
                // OverflowException before the range check is reached.
                amount = Convert.ToInt32(cmd[1]);
                if (amount > 0 && amount < 10000)
                {
                    Debug.Log("Coin(s) " + cmd[1] + " Added.");
                    GameData.Instance.AddCoin(amount);
                    GameUI<GameUICurrency>.Instance.Refresh();
                }
                else Debug.LogError("Command Failed: Please use the digit between 1 to 9999.");
            }
            else Debug.LogError("Command Failed: Please use the digit amount.");
        }
        );
        // Same checks and range as addcoin, applied to gems through AddGem.
        LuviConsole.Instance.AddCommand("Add Gems", "Add amount of gems to player.\naddgem <amount[1 - 9999]>", "addgem", 1, delegate(string[] cmd)
        {
            int amount;
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                amount = Convert.ToInt32(cmd[1]);
                if (amount > 0 && amount < 10000)
                {
                    Debug.Log("Gems(s) " + cmd[1] + " Added.");
                    GameData.Instance.AddGem(amount);
                    GameUI<GameUICurrency>.Instance.Refresh();
                }
                else Debug.LogError("Command Failed: Please use the digit between 1 to 9999.");
            }
            else Debug.LogError("Command Failed: Please use the digit amount.");
        }
        );
        // Both bounds are exclusive, so accepted values run from -9999 to 9999. A negative value
        // moves the plane back along x.
        LuviConsole.Instance.AddCommand("Add Meter", "Add meter of player.\naddmeter <amount[-10000 - 10000]>", "addmeter", 1, delegate(string[] cmd)
        {
            int amount;
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                amount = Convert.ToInt32(cmd[1]);
                if (amount > -10000 && amount < 10000)
                {
                    Debug.Log("Meter(s) " + cmd[1] + " Added.");
                    Vector3 newPos = GameManager.Instance.plane.transform.position;
                    // This adds the amount to the plane's current x position; 500 moves the plane
                    // 500 further along from wherever it is.
                    newPos.x += amount;
                    GameManager.Instance.plane.transform.position = newPos;

                    GameUI<GameUICurrency>.Instance.Refresh();
                }
                else Debug.LogError("Command Failed: Please use the digit between -10000 to 10000.");
            }
            else Debug.LogError("Command Failed: Please use the digit amount.");
        }
        );
        // Same validation as addcoin. How RemoveCoin treats an amount larger than the balance is
        // decided inside GameData.
        LuviConsole.Instance.AddCommand("Remove Coins", "Remove amount of coins on player.\nremovecoin <amount[1-9999]>", "removecoin", 1, delegate(string[] cmd)
        {
            int amount;
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                amount = Convert.ToInt32(cmd[1]);
                if (amount > 0 && amount < 10000)
                {
                    Debug.Log("Coin(s) " + cmd[1] + " Removed.");
                    GameData.Instance.RemoveCoin(amount);
                    GameUI<GameUICurrency>.Instance.Refresh();
                }
                else Debug.LogError("Command Failed: Please use the digit between 1 to 9999.");
            }
            else Debug.LogError("Command Failed: Please use the digit amout.");
        }
        );
        // Same validation and range as removecoin, applied to gems.
        LuviConsole.Instance.AddCommand("Remove Gems", "Remove amount of gems on player.\nremovegem <amount[1-9999]>", "removegem", 1, delegate(string[] cmd)
        {
            int amount;
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                amount = Convert.ToInt32(cmd[1]);
                if (amount > 0 && amount < 10000)
                {
                    Debug.Log("Gem(s) " + cmd[1] + " Removed.");
                    GameData.Instance.RemoveGem(amount);
                    GameUI<GameUICurrency>.Instance.Refresh();
                }
                else Debug.LogError("Command Failed: Please use the digit between 1 to 9999.");
            }
            else Debug.LogError("Command Failed: Please use the digit amout.");
        }
        );
        // Same lookup-or-create as the name flag, but the flag ends true. A newly created status
        // starts false and is set true right after. BatchInAppPurchaseUnlockAllPlanes then does
        // the actual unlock.
        LuviConsole.Instance.AddCommand("Unlock All Planes", "Unlock all planes in plane selection. Except event's planes.", "unlockallplane", 0, delegate(string[] cmd)
        {
            PlayerStatus playerStatus = null;

            if (!GameData.Instance.GetPlayerStatus(ref playerStatus, "AllPlanes"))
            {
                playerStatus = new PlayerStatus()
                    {
                        StatusID = "AllPlanes",
                        Value = false
                    };
                if (!GameData.Instance.AddPlayerStatus(playerStatus))
                {
                    throw new InvalidOperationException("Already have a status while trying to add new one");
                }
            }
            playerStatus.Value = true;
            GameData.Instance.BatchInAppPurchaseUnlockAllPlanes();
            Debug.Log("Unlocked all planes.");
        }
        );
        // Mirrors unlockallplane for worlds, using the AllWorld status and
        // BatchInAppPurchaseUnlockAllWorlds, then refreshes stage selection.
        LuviConsole.Instance.AddCommand("Unlock All World", "Unlock all world in quest mode.", "unlockallworld", 0, delegate(string[] cmd)
        {
            PlayerStatus playerStatus = null;

            if (!GameData.Instance.GetPlayerStatus(ref playerStatus, "AllWorld"))
            {
                playerStatus = new PlayerStatus()
                    {
                        StatusID = "AllWorld",
                        Value = false
                    };
                if (!GameData.Instance.AddPlayerStatus(playerStatus))
                {
                    throw new InvalidOperationException("Already have a status while trying to add new one");
                }
            }
            playerStatus.Value = true;
            GameData.Instance.BatchInAppPurchaseUnlockAllWorlds();
            Debug.Log("Unlocked all worlds.");
            GameUI<GameUIStageSelection>.Instance.Refresh();
        }
        );
        LuviConsole.Instance.AddCommand("Unlock All Stages", "Unlock all stages in quest mode.", "unlockallstage", 0, delegate(string[] cmd)
        {
            // Walks every defined stage in stageData and skips any whose StageGameMode is not
            // Quest.
            GameData.Instance.stageData.StageList.ForEach(delegate(NewStageProperty x)
            {
                if (x.StageGameMode != GameMode.Quest)
                    return;

                PlayerStage playerStage = null;
                // A Quest stage with no player record gets one created already unlocked: Stars 0,
                // BestDistance 0 and IsNew false.
                if (!GameData.Instance.GetPlayerStage(ref playerStage, x.StageID))
                {
                    playerStage = new PlayerStage
                    {
                        StageID = x.StageID,
                        Stars = 0,
                        BestDistance = 0,
                        IsNew = false
                    };
                    if (!GameData.Instance.AddPlayerStage(playerStage))
                    {
                        throw new InvalidOperationException("Already have a stage while trying to add new one");
                    }
                }

                // Stars is set to 0 only for locked quest stages, so stages that already had stars
                // keep them.
                if (playerStage.Stars < 0)
                    playerStage.Stars = 0;
            }
            );

            Debug.Log("Unlocked all stages.");
            GameUI<GameUIStageSelection>.Instance.Refresh();
        }
        );
        // Replaces both plane lists rather than clearing them. The single default PlayerPlane
        // added next becomes index 0.
        LuviConsole.Instance.AddCommand("Reset All Planes", "Reset all plane and leave default plane.", "resetallplane", 0, delegate(string[] cmd)
        {
            PlayerDataManager.Instance.playerData.PlaneList = new List<PlayerPlane>();
            PlayerDataManager.Instance.playerData.PlaneList.Add(new PlayerPlane());
            PlayerDataManager.Instance.playerData.PlaneTeam = new List<string>();
            // CreateEmptyFlightTeam runs on the fresh empty team list, and the default plane's ID
            // is appended after it. PlaneList[0] is always present here because it was just added.
            PlayerDataManager.Instance.playerData.CreateEmptyFlightTeam();
            PlayerDataManager.Instance.playerData.PlaneTeam.Add(PlayerDataManager.Instance.playerData.PlaneList[0].ID);
        
            Debug.Log("Reseted all planes.");
        }
        );
        // Checks run in this order: both arguments numeric, stage ID defined in stageData, then
        // star between -1 and 3. Each failed step logs its own error and changes nothing.
        LuviConsole.Instance.AddCommand("Unlock Selected Stage", "Unlock selected stage in quest mode.\nunlockstage <stageID> <star[-1 - 3]>\nstar = -1: locked, star = 0-3: unlock with star amount.", "unlockstage", 2, delegate(string[] cmd)
        {
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                if (LuviConsole.IsIntOrLong(cmd[2]))
                {
                    int stageID = Convert.ToInt32(cmd[1]);
                    int star = Convert.ToInt32(cmd[2]);

                    // In the braceless if/else chain, the first else belongs to the star-range
                    // check and the second else to this Exists check.
                    if (GameData.Instance.stageData.StageList.Exists(delegate(NewStageProperty x)
                        {
                            return x.StageID == stageID;
                        }
                        ))
                        if (star >= -1 && star <= 3)
                        {
                            PlayerStage playerStage = null;

                            // A stage with no player record is first created locked (Stars -1,
                            // IsNew true), then given the requested star value below.
                            if (!GameData.Instance.GetPlayerStage(ref playerStage, stageID))
                            {
                                playerStage = new PlayerStage
                                {
                                    StageID = stageID,
                                    Stars = -1,
                                    BestDistance = 0,
                                    IsNew = true
                                };
                                if (!GameData.Instance.AddPlayerStage(playerStage))
                                {
                                    throw new InvalidOperationException("Already have a stage while trying to add new one");
                                }
                            }

                            // Example: "unlockstage 5 2" stores 2 stars for stage 5 and logs
                            // Unlocked. "unlockstage 5 -1" stores -1 and logs Locked.
                            playerStage.Stars = star;

                            GameUI<GameUIStageSelection>.Instance.Refresh();

                            if (star < 0)
                                Debug.Log("Stage " + cmd[1] + " Locked.");
                            else Debug.Log("Stage " + cmd[1] + " Unlocked.");
                        }
                        else Debug.LogError("Command Failed: Please use the digit amout between -1 to 3.");
                    else Debug.LogError("Command Failed: Stage ID not found."); ;
                }
                else Debug.LogError("Command Failed: Please use the digit amout on <star>.");
            }
            else Debug.LogError("Command Failed: Please use the digit amout on <stageID>.");
        }
        );
        LuviConsole.Instance.AddCommand("Unlock World", "Unlock selected world in quest mode.\nunlockworld <worldID>.", "unlockworld", 1, delegate(string[] cmd)
        {
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                int worldID = Convert.ToInt32(cmd[1]);
                if (GameData.Instance.worldData.WorldList.Exists(delegate(NewWorldProperty x)
                    {
                        return x.WorldID == worldID;
                    }
                    ))
                {
                    // An already unlocked world is reported as an error rather than added again.
                    // The exception below fires only if AddPlayerWorld refuses a world this check
                    // did not find.
                    if (!PlayerDataManager.Instance.playerData.WorldList.Exists(delegate(PlayerWorld y)
                        {
                            return y.WorldID == worldID;
                        }))
                    {
                        // New worlds are added with IsObtainWorldPlane false.
                        PlayerWorld newPlayerWold = new PlayerWorld
                        {
                            WorldID = worldID,
                            IsObtainWorldPlane = false
                        };

                        if (!GameData.Instance.AddPlayerWorld(newPlayerWold))
                        {
                            throw new InvalidOperationException("Already have a world while trying to add new one");
                        }

                        Debug.Log("World " + newPlayerWold.WorldID + " Unlocked.");
                        GameUI<GameUIStageSelection>.Instance.Refresh();
                    }
                    else Debug.LogError("Command Failed: World already unlocked.");
                }
                else Debug.LogError("Command Failed: World ID not found.");
            }
            else Debug.LogError("Command Failed: Please use the digit amout.");
        }
        );
        LuviConsole.Instance.AddCommand("Add Plane", "Add selected plane.\naddplane <planeID>.", "addplane", 1, delegate(string[] cmd)
        {
            if (LuviConsole.IsIntOrLong(cmd[1]))
            {
                int planeID = Convert.ToInt32(cmd[1]);
                // Only plane IDs defined in planeData are accepted. The added plane is flagged
                // IsNew.
                if (GameData.Instance.planeData.PlaneList.Exists(delegate(NewPlaneProperty x)
                    {
                        return x.PlaneID == planeID;
                    }
                    ))
                {
                    PlayerPlane newplayerPlane = new PlayerPlane
                    {
                        PlaneID = planeID,
                        IsNew = true
                    };

                    GameData.Instance.AddPlayerPlane(newplayerPlane);

                    Debug.Log("Plane " + newplayerPlane.PlaneID + " Unlocked.");
                }
                else Debug.LogError("Command Failed: Plane ID not found");
            }
            else Debug.LogError("Command Failed: Please use the digit amount.");
        }
        );
        LuviConsole.Instance.AddCommand("Reset Achievements & Progress", "Reset all achievements & Progress.", "resetachievementprogress", 0, delegate(string[] cmd)
        {
            // Nineteen status IDs are removed: seven general progress counters and twelve
            // per-stage ones. Statuses not listed here, such as AllPlanes, AllWorld or
            // IsSetOnlineName, are kept.
            List<string> status = new List<string>();
            status.Add("TotalFlown");
            status.Add("Crashed");
            status.Add("LongestFlown");
            status.Add("CoinsCollected");
            status.Add("TimePlayed");
            status.Add("TakeOffs");
            status.Add("DailyLogin");

            status.Add("StagePyramids");
            status.Add("StageGreenForest");
            status.Add("StageUnderworld");
            status.Add("StageMountains");
            status.Add("StagePyramidsNight");
            status.Add("StageCave");
            status.Add("StageMetropolis");
            status.Add("StageMetropolisNight");
            status.Add("StagePolarIce");
            status.Add("StageDeepForest");
            status.Add("StageMountainsNight");
            status.Add("StageSpace");
            
            // RemoveAll drops every status whose ID appears in the list, including repeated
            // entries. After that, all achievement records are cleared.
            PlayerDataManager.Instance.playerData.Statuses.RemoveAll(delegate(PlayerStatus z)
                {
                    return status.Contains(z.StatusID);
                }
                );
            PlayerDataManager.Instance.playerData.Achievements.Clear();
            Debug.Log("Achievements Reseted.");
            GameUI<GameUIAchievements>.Instance.Refresh();
        }
        );
        LuviConsole.Instance.AddCommand("Reset Achievements Rewards", "Reset claim reward in achievements.", "resetachievementreward", 0, delegate(string[] cmd)
        {
            // Achievement progress is kept; only IsClaimed is reset, so each reward can be claimed
            // again.
            PlayerDataManager.Instance.playerData.Achievements.ForEach(delegate(PlayerAchievement x)
            {
                x.IsClaimed = false;
            }
            );
            Debug.Log("Achievements Claim Rewards Reseted.");
            GameUI<GameUIAchievements>.Instance.Refresh();
        }
        );
        LuviConsole.Instance.AddCommand("Complete mission Rewards", "Complete mission.", "completemission", 0, delegate(string[] cmd)
        {
            // Completes the first queued event. OnMissionSucceed runs while the event is still at
            // index 0, and only then is it removed. With an empty eventList, the index throws
            // ArgumentOutOfRangeException.
            MissionManager.Instance.eventList[0].OnMissionSucceed();
            MissionManager.Instance.eventList.RemoveAt(0);
            Debug.Log("Complete Mission.");
        }
        );
        LuviConsole.Instance.AddCommand("Reset All Stages Best Distance", "Reset all stages best distance in save data.", "resetbestdistance", 0, delegate(string[] cmd)
        {
            // Zeroes BestDistance on every player stage record, whatever its mode. Stars and lock
            // state are left as they are.
            PlayerDataManager.Instance.playerData.StageList.ForEach(delegate(PlayerStage x)
            {
                x.BestDistance = 0;
            }
            );
            Debug.Log("All Best Distance Reseted.");
            GameUI<GameUIAchievements>.Instance.Refresh();
        }
        );
        LuviConsole.Instance.AddCommand("Reset Gift Timer", "Reset giftbox timer to current time. Also resets to beginner gift timers", "resetgifttimer", 0, delegate(string[] cmd)
        {
            // When server time is available, the stamp becomes the server time and
            // offlineGiftTimer is zeroed. Otherwise the local TimeStamp.Now fills both: as a
            // string in the save and as a number in the manager. GiftBoxesCount is zeroed in both
            // branches.
            if(GachaponGiftManager.Instance.getServerTime == true)
            {
                PlayerDataManager.Instance.playerData.GiftTimeStamp = GachaponGiftManager.Instance.serverTime;
                GachaponGiftManager.Instance.offlineGiftTimer = 0L;
                PlayerDataManager.Instance.playerData.GiftBoxesCount = 0;
            }
            else
            {
                PlayerDataManager.Instance.playerData.GiftTimeStamp = TimeStamp.Now.ToString();
                GachaponGiftManager.Instance.offlineGiftTimer = TimeStamp.Now;
                PlayerDataManager.Instance.playerData.GiftBoxesCount = 0;
            }

            Debug.Log("Gift Timer Reseted.");
            GameUI<GameUIBanner>.Instance.RefreshGroupGameplay();
            // Saves locally first, then pushes player data and game data online.
            PlayerDataManager.Instance.Save();

            GameData.Instance.SavePlayerDataToOnline();
            GameData.Instance.SaveToOnline();
        }
        );
        LuviConsole.Instance.AddCommand("Reset Free Gem Timer", "Reset free gem timer to current time.", "resetfreegemtimer", 0, delegate(string[] cmd)
        {
            // Always takes GachaponGiftManager.serverTime, without the getServerTime check used by
            // resetgifttimer, and saves nothing itself.
            PlayerDataManager.Instance.playerData.FreeGemTimeStamp = GachaponGiftManager.Instance.serverTime;
            Debug.Log("Free Gem Timer Reseted.");
        }
        );
        LuviConsole.Instance.AddCommand("Set Timestamp to Yesterday", "Set player last login timestamp back to yesterday.", "settimestampyesterday", 0, delegate(string[] cmd)
        {
            // The string is stored and saved at once, so the earlier login time is written to the
            // save right away.
            PlayerDataManager.Instance.playerData.LoginTimeStamp = TimeStamp.Yesterday.ToString();
            PlayerDataManager.Instance.Save();
            Debug.Log("Timestamp updated.");
        }
        );
        LuviConsole.Instance.AddCommand("Set Timestamp to Before Yesterday", "Set player last login timestamp back to before yesterday.", "settimestampbeforeyesterday", 0, delegate(string[] cmd)
        {
            // Subtracts 86400 (the seconds in a day) from TimeStamp.Yesterday to land one more day
            // back before converting to string.
            PlayerDataManager.Instance.playerData.LoginTimeStamp = (TimeStamp.Yesterday - 86400L).ToString();
            PlayerDataManager.Instance.Save();
            Debug.Log("Timestamp updated.");
        }
        );
        LuviConsole.Instance.AddCommand("Save Data", "save current game data.", "save", 0, delegate(string[] cmd)
        {
            PlayerDataManager.Instance.Save();
            Debug.Log("Saved.");
        }
        );
        LuviConsole.Instance.AddCommand("Reset Data", "Reset current game data.", "reset", 0, delegate(string[] cmd)
        {
            // The restart request is logged at error level so it stands out in the console.
            PlayerDataManager.Instance.ResetData();
            Debug.Log("Game Progress Reseted.");
            Debug.LogError("Please reload the game by close the game and repoen it.");
        }
        );
        LuviConsole.Instance.AddCommand("Enable Tutorial", "Deletes current user from database and enables tutorial. Wait for debug message that current player is deleted!", "enabletutorial", 0, delegate(string[] cmd)
        {
            // Clears the tutorial flag, asks the server to delete this player's record, wipes
            // every PlayerPrefs key, then saves. Nothing here waits for the server delete, which
            // is why the help text asks to wait for its debug message.
            GameData.Instance.FinishedTutorial = false;
            GameServer.Instance.DeletePlayerDataUDID();
            PlayerPrefs.DeleteAll();
            PlayerDataManager.Instance.Save();
            Debug.Log("Tutorial Reset.");
            Debug.LogError("Please reload the game by close the game and repoen it.");
        }
        );
        LuviConsole.Instance.AddCommand("Force End Tournament", "Force end the current tournament.", "endtournament", 0, delegate(string[] cmd)
        {
            // The tournament is ended through GameServer. This command only logs a hint to check
            // results from the main menu.
            GameServer.Instance.CheatEndTournament();
            Debug.Log("Tournament Ended. Go to main menu for result.");
        }
        );
        LuviConsole.Instance.AddCommand("Toggle Distance", "Toggle Distance", "toggledistance", 0, delegate(string[] cmd)
        {
            // Both toggle commands call into the in-game HUD panel. Their log lines do not say
            // which state results.
            GameUI<GameUIInGame>.Instance.ToggleDistance();
            Debug.Log("Distance toggled on/off");
        }
        );
        LuviConsole.Instance.AddCommand("Toggle Time", "Toggle Time", "toggletime", 0, delegate(string[] cmd)
        {
            GameUI<GameUIInGame>.Instance.ToggleTimeInGame();
            Debug.Log("Time Ingame toggled on/off");
        }
        );
    }
}
