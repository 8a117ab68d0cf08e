/*
 * Talks to the game's backend for login, registration, save and load of the player's data, name
 * changes, scores, leaderboards, tournament timing and the server clock. Each public entry point
 * stores the caller's callback in a field and checks FB.IsLoggedIn to choose between a Facebook-id
 * variant and a device-UDID variant. It then sends a named command with a JArray of arguments
 * through ConnectionManager.SendSyncQueue. Multi-part loads and saves run as chains in which each
 * reply handler starts the next request, so the steps run strictly in the order player, plane,
 * stage, world, achievement, status. The stored callback is reported to only when a chain ends or
 * a step is rejected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Its public methods are driven by outside code, and its replies arrive later inside delegates.
/// The callback fields below let those delegates reach the caller. The class uses Awake and
/// StartCoroutine, so the Singleton base must be a Unity component.
/// </summary>
public class GameServer : Singleton<GameServer>
{
    /// <summary>
    /// Set by LoginToServer and RequestNewTokenAndLoginToServer, and read by every step of the
    /// login, registration, token and upload chains. A second login call made before a chain
    /// finishes replaces it, and the earlier chain's outcome then goes to the newer caller.
    /// </summary>
    private Action<GameServerState> loginStateCallback;
    /// <summary>
    /// Shared by both save paths, the full six-block save and the player-only save. It follows the
    /// same replacement rule as the login callback.
    /// </summary>
    private Action<GameServerState> saveStateCallback;
    /// <summary>
    /// Shared by the tournament and friends leaderboard reads. RequestUpdateTournementUDID/FB and
    /// RequestUpdateFriendsScoreboard are public but read this field, so UpdateTournament or
    /// UpdateFriendsScoreboard must have set it first.
    /// </summary>
    private Action<GameServerState> leaderboardStateCallback;
    /// <summary>
    /// Read by the public UpdateScoreToServerUDID/FB reply handlers, so UpdateScore must have
    /// stored a callback before either of them is called.
    /// </summary>
    private Action<GameServerState> scorePlayStateCallback;
    /// <summary>
    /// Read by the public GetScoreFromServerUDID/FB reply handlers, so GetScore must have stored a
    /// callback first.
    /// </summary>
    private Action<GameServerState> scoreGetStateCallback;
    /// <summary>
    /// Set by SetPlayerName. DeletePlayerDataUDID also reports its non-success outcomes through
    /// this field, since that method takes no callback of its own.
    /// </summary>
    private Action<GameServerState> setNameCallback;
    /// <summary>
    /// Used only by the countdown reply handler. GetCurrentTournamentUpdatePhase passes its
    /// callback along as an argument instead of storing it here.
    /// </summary>
    private Action<long> scoreboardCountdownCallback;
    /// <summary>
    /// Rebuilt by each tournament read. It is cleared when the reply arrives, filled from the
    /// server rows, and padded with isNull entries up to seven on success.
    /// </summary>
    public List<LeaderboardScore> scoreboardTournamentData = new List<LeaderboardScore>();
    /// <summary>
    /// Rebuilt by each friends read, the same way as the tournament list. Its rows also carry
    /// facebookID and never show a trophy.
    /// </summary>
    public List<LeaderboardScore> scoreboardFriendsData = new List<LeaderboardScore>();
    /// <summary>
    /// Holds -1 until a score read gets a 100 or 403 reply. A 100 reply sets it to the server's
    /// score, and a 403 reply sets it to 0.
    /// </summary>
    public int LatestScoreOnLeaderboard = -1;

    /// <summary>
    /// Registers this component as the shared instance, so Singleton&lt;GameServer&gt;.Instance
    /// resolves to it. Unity runs Awake before any Start in the scene, so objects that reach it
    /// from Start find it set.
    /// </summary>
    private void Awake()
    {
        Singleton<GameServer>.Instance = this;
    }

    /// <summary>
    /// Starts the login chain. With a Facebook session it authenticates by Facebook user id, and
    /// otherwise by device UDID. The chain reports LoginSuccess only after all six data blocks have
    /// been downloaded and merged. It reports NewPlayer only after a device account was just
    /// registered and its local data uploaded.
    /// </summary>
    public void LoginToServer(Action<GameServerState> stateCallback)
    {
        loginStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            PlayerLoginFB();
        }
        else
        {
            PlayerLoginUDID();
        }
    }

    /// <summary>
    /// Same routing as LoginToServer, but the chain begins with a token request. A 100 reply
    /// replaces the stored token before login is tried, while a 200 reply goes straight to login
    /// with the token unchanged.
    /// </summary>
    public void RequestNewTokenAndLoginToServer(Action<GameServerState> stateCallback)
    {
        loginStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            RequestNewTokenFB();
        }
        else
        {
            RequestNewTokenUDID();
        }
    }

    /// <summary>
    /// First step of the device login. A 101 reply stores the returned name and starts the download
    /// chain, and 201 requests a new token, whose reply calls this method again. A 204 reply
    /// registers this UDID as a new player. Any other code ends with UnknowException, and a failed
    /// send ends with Timeout.
    /// </summary>
    private void PlayerLoginUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("PLAYER_LOGIN_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // The name is taken from response[1] before any data block is merged, so it
                    // stays set even if a later download step is rejected.
                    Singleton<PlayerDataManager>.Instance.playerData.PlayerName = (string)response[1];
                    // From here the chain passes through six downloads. Only the last of them,
                    // RequestStatusDataUDID, reports LoginSuccess.
                    RequestPlayerDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    // The token request's 100 and 200 replies both call PlayerLoginUDID again, so
                    // login is retried with the new or existing token.
                    RequestNewTokenUDID();
                }
                else if ((int)response[0] == 204)
                {
                    // Registration takes a different path from a normal login: it uploads the
                    // local data and reports NewPlayer, and downloads nothing.
                    RegisterNewPlayerUDID();
                }
                else
                {
                    // Codes other than 101, 201 and 204 all collapse into UnknowException, so the
                    // caller cannot see which code arrived.
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                // isSuccess false is the only signal from SendSyncQueue here, and every such case
                // is reported as Timeout.
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook counterpart of PlayerLoginUDID. It is keyed by playerFacebookData.id and sends the
    /// same stored token. The 101 and 201 branches behave alike on both paths. Here, though, 204
    /// goes to RegisterNewPlayerFB, which sends the UDID, token and Facebook id together.
    /// </summary>
    private void PlayerLoginFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("PLAYER_LOGIN_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    Singleton<PlayerDataManager>.Instance.playerData.PlayerName = (string)response[1];
                    // Begins the six-block Facebook download chain, whose last step reports
                    // LoginSuccess.
                    RequestPlayerDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    // The Facebook token request's 100 and 200 replies both call PlayerLoginFB
                    // again.
                    RequestNewTokenFB();
                }
                else if ((int)response[0] == 204)
                {
                    // Registration by Facebook id may end up back in this method on success, or
                    // fall back to the device login on 204.
                    RegisterNewPlayerFB();
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Download step one of six. Each step sends the UDID and token, and on a 101 reply merges the
    /// string in response[1] into PlayerDataManager before starting the next step. A 201, 204 or
    /// other code ends the chain with TokenException, NoPlayerFound or UnknowException.
    /// </summary>
    private void RequestPlayerDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_PLAYER_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // The merge runs before the next request is sent. If a later step is rejected,
                    // this block is already merged locally, while the later blocks are not merged
                    // by this chain.
                    Singleton<PlayerDataManager>.Instance.MergePlayerData((string)response[1]);
                    RequestPlaneDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    // Unlike the first login step, a 201 here is reported to the caller as
                    // TokenException rather than retried with a new token.
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    // A 204 in mid-chain ends the chain as NoPlayerFound, even though the login
                    // step just found the player.
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Download step two. It runs only after the player block has been merged.
    /// </summary>
    private void RequestPlaneDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_PLANE_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // The raw string in response[1] is handed to MergePlaneData, and any parsing
                    // is left to PlayerDataManager.
                    Singleton<PlayerDataManager>.Instance.MergePlaneData((string)response[1]);
                    RequestStageDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    // Same failure mapping as the player step: 201 becomes TokenException and ends
                    // the chain.
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Download step three. It runs after the player and plane blocks have been merged.
    /// </summary>
    private void RequestStageDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_STAGE_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergeStageData receives the raw string from response[1], and then the world
                    // download is sent.
                    Singleton<PlayerDataManager>.Instance.MergeStageData((string)response[1]);
                    RequestWorldDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Download step four. It runs after the player, plane and stage blocks have been merged.
    /// </summary>
    private void RequestWorldDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_WORLD_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergeWorldData receives response[1], and then the achievement download
                    // follows.
                    Singleton<PlayerDataManager>.Instance.MergeWorldData((string)response[1]);
                    RequestAchievementDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Download step five. One more step, the status block, follows it.
    /// </summary>
    private void RequestAchievementDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_ACHIEVEMENT_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergeAchievementData receives response[1], and then the final status
                    // download starts.
                    Singleton<PlayerDataManager>.Instance.MergeAchievementData((string)response[1]);
                    RequestStatusDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Last download step. Only its 101 reply produces LoginSuccess on the device path.
    /// </summary>
    private void RequestStatusDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_STATUS_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    Singleton<PlayerDataManager>.Instance.MergeStatusData((string)response[1]);
                    // By this point all six blocks have been merged in order. No other branch of
                    // the device download chain reports success.
                    loginStateCallback(GameServerState.LoginSuccess);
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Start of the Facebook download chain. It mirrors the device chain step for step, with _BY_FB
    /// commands and the Facebook id as the first argument in place of the UDID. The order is the
    /// same: player, plane, stage, world, achievement, status.
    /// </summary>
    private void RequestPlayerDataFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_PLAYER_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // The player block is merged before the plane request is sent. A failure
                    // further on therefore leaves this block merged.
                    Singleton<PlayerDataManager>.Instance.MergePlayerData((string)response[1]);
                    RequestPlaneDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook download step two, reached only after the player block has been merged.
    /// </summary>
    private void RequestPlaneDataFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_PLANE_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergePlaneData receives response[1], and then the stage download is sent.
                    Singleton<PlayerDataManager>.Instance.MergePlaneData((string)response[1]);
                    RequestStageDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook download step three.
    /// </summary>
    private void RequestStageDataFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_STAGE_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergeStageData receives response[1], and then the world download starts.
                    Singleton<PlayerDataManager>.Instance.MergeStageData((string)response[1]);
                    RequestWorldDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook download step four.
    /// </summary>
    private void RequestWorldDataFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_WORLD_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergeWorldData receives response[1], and then the achievement download
                    // follows.
                    Singleton<PlayerDataManager>.Instance.MergeWorldData((string)response[1]);
                    RequestAchievementDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook download step five.
    /// </summary>
    private void RequestAchievementDataFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_ACHIEVEMENT_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    // MergeAchievementData receives response[1], and then the final status
                    // download starts.
                    Singleton<PlayerDataManager>.Instance.MergeAchievementData((string)response[1]);
                    RequestStatusDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Last Facebook download step. Its 101 reply is the Facebook path's LoginSuccess.
    /// </summary>
    private void RequestStatusDataFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_STATUS_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 101)
                {
                    Singleton<PlayerDataManager>.Instance.MergeStatusData((string)response[1]);
                    // All six blocks have now been merged. This is the only success report of the
                    // Facebook download chain.
                    loginStateCallback(GameServerState.LoginSuccess);
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Registers the device and sends only the UDID. A 100 reply carries a token in response[1],
    /// and that token is stored before the upload chain begins. A 401 reply ends with
    /// FailedToRegister, and 201 goes back to PlayerLoginUDID.
    /// </summary>
    private void RegisterNewPlayerUDID()
    {
        JArray parameters = new JArray();
        // udid
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("PLAYER_REGISTER_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // This must come before SendPlayerDataUDID, because every upload step reads
                    // GetObscuredToken when it builds its arguments. Swapping the two lines would
                    // send the old token.
                    Singleton<PlayerDataManager>.Instance.SetObscuredToken((string)response[1]);
                    SendPlayerDataUDID();
                }
                else if ((int)response[0] == 401)
                {
                    // A 401 reply ends registration as FailedToRegister, and no upload is
                    // attempted.
                    loginStateCallback(GameServerState.FailedToRegister);
                }
                else if ((int)response[0] == 201)
                {
                    // A 201 reply restarts the device login from the first step instead of
                    // uploading anything.
                    PlayerLoginUDID();
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Registers by Facebook id, sending the UDID, the current token and the Facebook id. A 100
    /// reply restarts PlayerLoginFB, which then downloads data. Nothing is uploaded here, unlike
    /// device registration.
    /// </summary>
    private void RegisterNewPlayerFB()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, fb_uid
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("PLAYER_REGISTER_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // After registration succeeds, the login is repeated so that the six-block
                    // download runs on the Facebook path.
                    PlayerLoginFB();
                }
                else if ((int)response[0] == 401)
                {
                    loginStateCallback(GameServerState.FailedToRegister);
                }
                else if ((int)response[0] == 201)
                {
                    // A 201 reply asks for a new Facebook token, and that request's reply retries
                    // PlayerLoginFB.
                    RequestNewTokenFB();
                }
                else if ((int)response[0] == 204)
                {
                    // The Facebook session ends first, so FB.IsLoggedIn reads false in later
                    // calls. The login then falls back to the device path, which may register a
                    // device account and report NewPlayer.
                    FB.LogOut();
                    PlayerLoginUDID();
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Upload step one of six, run after a device registration. Each step sends the UDID, the new
    /// token and the PlayerDataManager Convert* output for its block. The success code here is 100,
    /// not 101 as in the downloads.
    /// </summary>
    private void SendPlayerDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, player_data(obscured_str)
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlayerData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLAYER_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // The next block is sent only after the server has accepted this one, keeping
                    // upload order the same as download order.
                    SendPlaneDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Upload step two. It sends the ConvertPlaneData output.
    /// </summary>
    private void SendPlaneDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, planes(list_obscured_str)
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlaneData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLANE_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Once the plane block is accepted, the stage block is sent next.
                    SendStageDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Upload step three. It sends the ConvertStageData output.
    /// </summary>
    private void SendStageDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, stages(list_obscured_str)
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertStageData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_STAGE_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Once the stage block is accepted, the world block follows.
                    SendWorldDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Upload step four. It sends the ConvertWorldData output.
    /// </summary>
    private void SendWorldDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, worlds(list_obscured_str)
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertWorldData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_WORLD_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Once the world block is accepted, the achievement block follows.
                    SendAchievementDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Upload step five. It sends the ConvertAchievementData output.
    /// </summary>
    private void SendAchievementDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, achievements(list_obscured_str)
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertAchievementData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_ACHIEVEMENT_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Once the achievement block is accepted, the final status upload follows.
                    SendStatusDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Last upload step after registration. Its 100 reply ends the chain as NewPlayer, not
    /// LoginSuccess.
    /// </summary>
    private void SendStatusDataUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token, status
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertStatusData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_STATUS_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // This is the only place that reports NewPlayer. A caller that waits only for
                    // LoginSuccess treats a brand-new device account as a failure.
                    loginStateCallback(GameServerState.NewPlayer);
                }
                else if ((int)response[0] == 201)
                {
                    loginStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Asks for a new device token. A 100 reply stores response[1] and retries login, and 200
    /// retries without storing anything. A 401 reply ends with FailedToRegister and 204 with
    /// NoPlayerFound.
    /// </summary>
    private void RequestNewTokenUDID()
    {
        JArray parameters = new JArray();
        // udid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("PLAYER_REQUEST_TOKEN_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // obscured str token
                    Singleton<PlayerDataManager>.Instance.SetObscuredToken((string)response[1]);
                    // The token is replaced before PlayerLoginUDID runs, so the retried login
                    // sends the new value.
                    PlayerLoginUDID();
                }
                else if ((int)response[0] == 200)
                {
                    // A 200 reply keeps the current token and still retries login with it.
                    PlayerLoginUDID();
                }
                else if ((int)response[0] == 401)
                {
                    loginStateCallback(GameServerState.FailedToRegister);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook counterpart of RequestNewTokenUDID. It uses the Facebook id, and its 100 and 200
    /// replies retry PlayerLoginFB.
    /// </summary>
    private void RequestNewTokenFB()
    {
        JArray parameters = new JArray();
        // fb_uid, obscured_token
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("PLAYER_REQUEST_TOKEN_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // obscured str token
                    Singleton<PlayerDataManager>.Instance.SetObscuredToken((string)response[1]);
                    // The stored token is replaced first, so PlayerLoginFB sends the new one.
                    PlayerLoginFB();
                }
                else if ((int)response[0] == 200)
                {
                    PlayerLoginFB();
                }
                else if ((int)response[0] == 401)
                {
                    loginStateCallback(GameServerState.FailedToRegister);
                }
                else if ((int)response[0] == 204)
                {
                    loginStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    loginStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                loginStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Full save. It uploads all six blocks in the same order as the registration upload and stops
    /// at the first rejected block. It reports SaveSuccessful only after the status block has been
    /// accepted.
    /// </summary>
    public void SaveDataToServer(Action<GameServerState> stateCallback)
    {
        saveStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            SavePlayerDataFB();
        }
        else
        {
            SavePlayerDataUDID();
        }
    }

    /// <summary>
    /// Player-only save, a single request carrying the player block. The other five blocks are not
    /// sent.
    /// </summary>
    public void SavePlayerDataToServer(Action<GameServerState> stateCallback)
    {
        saveStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            SavePlayerDataFBOnly();
        }
        else
        {
            SavePlayerDataUDIDOnly();
        }
    }

    /// <summary>
    /// Sends the same command and arguments as SavePlayerDataUDID. The only difference is that a
    /// 100 reply reports SaveSuccessful at once instead of continuing the chain.
    /// </summary>
    private void SavePlayerDataUDIDOnly()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlayerData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLAYER_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // This is the only request of this save, so its 100 reply already means
                    // success.
                    saveStateCallback(GameServerState.SaveSuccessful);
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Save step one of six on the device path. Its command and arguments are the same as
    /// SavePlayerDataUDIDOnly, but a 100 reply continues to the plane block.
    /// </summary>
    private void SavePlayerDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlayerData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLAYER_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Because the steps run in order, a rejected later step leaves the earlier
                    // blocks saved on the server.
                    SavePlaneDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Device save step two, sending ConvertPlaneData.
    /// </summary>
    private void SavePlaneDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlaneData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLANE_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the stage block is sent next.
                    SaveStageDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Device save step three, sending ConvertStageData.
    /// </summary>
    private void SaveStageDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertStageData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_STAGE_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the world block is sent next.
                    SaveWorldDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Device save step four, sending ConvertWorldData.
    /// </summary>
    private void SaveWorldDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertWorldData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_WORLD_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the achievement block is sent next.
                    SaveAchievementDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Device save step five, sending ConvertAchievementData.
    /// </summary>
    private void SaveAchievementDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertAchievementData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_ACHIEVEMENT_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the final status block is sent.
                    SaveStatusDataUDID();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Last device save step, sending ConvertStatusData.
    /// </summary>
    private void SaveStatusDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertStatusData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_STATUS_DATA_BY_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Success is reported only here, once all six blocks have been accepted.
                    saveStateCallback(GameServerState.SaveSuccessful);
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Player-only save keyed by Facebook id. A 100 reply ends it with SaveSuccessful.
    /// </summary>
    private void SavePlayerDataFBOnly()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlayerData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLAYER_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    saveStateCallback(GameServerState.SaveSuccessful);
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Save step one on the Facebook path. It has the same arguments as SavePlayerDataFBOnly but
    /// continues to the plane block on 100.
    /// </summary>
    private void SavePlayerDataFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlayerData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLAYER_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // Each Facebook save step is sent only after the previous one has been
                    // accepted.
                    SavePlaneDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook save step two, sending ConvertPlaneData.
    /// </summary>
    private void SavePlaneDataFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertPlaneData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_PLANE_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the stage block is sent next.
                    SaveStageDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook save step three, sending ConvertStageData.
    /// </summary>
    private void SaveStageDataFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertStageData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_STAGE_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the world block is sent next.
                    SaveWorldDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook save step four, sending ConvertWorldData.
    /// </summary>
    private void SaveWorldDataFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertWorldData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_WORLD_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the achievement block is sent next.
                    SaveAchievementDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook save step five, sending ConvertAchievementData.
    /// </summary>
    private void SaveAchievementDataFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertAchievementData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_ACHIEVEMENT_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // On 100 the final status block is sent.
                    SaveStatusDataFB();
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }
    /// <summary>
    /// Last Facebook save step, sending ConvertStatusData.
    /// </summary>
    private void SaveStatusDataFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(Singleton<PlayerDataManager>.Instance.ConvertStatusData());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("UPDATE_STATUS_DATA_BY_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // The full Facebook save succeeds only on this reply.
                    saveStateCallback(GameServerState.SaveSuccessful);
                }
                else if ((int)response[0] == 201)
                {
                    saveStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    saveStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    saveStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                saveStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Sends the requested name to the server and reports the result. It changes no local state, so
    /// playerData.PlayerName is not updated here. Only the login step sets that name, from the
    /// server's reply.
    /// </summary>
    public void SetPlayerName(string playerName, Action<GameServerState> callback)
    {
        setNameCallback = callback;
        if (FB.IsLoggedIn)
        {
            SetPlayerNameFB(playerName);
        }
        else
        {
            SetPlayerNameUDID(playerName);
        }
    }

    /// <summary>
    /// Sends the UDID, token and name. A 100 reply gives SetNameComplete, 401 gives WrongName and
    /// 402 gives ErrorName. A 201 reply gives TokenException, 204 gives NoPlayerFound, other codes
    /// give UnknowException, and a failed send gives Timeout.
    /// </summary>
    private void SetPlayerNameUDID(string playerName)
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(playerName);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SET_PLAYER_NAME_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    setNameCallback(GameServerState.SetNameComplete);
                }
                else if ((int)response[0] == 401)
                {
                    // 401 and 402 are reported as distinct states, so the caller can treat the two
                    // rejections differently.
                    setNameCallback(GameServerState.WrongName);
                }
                else if ((int)response[0] == 402)
                {
                    setNameCallback(GameServerState.ErrorName);
                }
                else if ((int)response[0] == 201)
                {
                    setNameCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    setNameCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    setNameCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                setNameCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook variant of SetPlayerNameUDID. It uses the Facebook id and the same reply mapping.
    /// </summary>
    private void SetPlayerNameFB(string playerName)
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(playerName);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SET_PLAYER_NAME_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    setNameCallback(GameServerState.SetNameComplete);
                }
                else if ((int)response[0] == 401)
                {
                    setNameCallback(GameServerState.WrongName);
                }
                else if ((int)response[0] == 402)
                {
                    setNameCallback(GameServerState.ErrorName);
                }
                else if ((int)response[0] == 201)
                {
                    setNameCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    setNameCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    setNameCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                setNameCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Deletes the device account on the server. On 100 it logs the deletion and wipes PlayerPrefs,
    /// and no callback is made. Every other outcome is reported through setNameCallback, the field
    /// that SetPlayerName stores.
    /// </summary>
    public void DeletePlayerDataUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("DELETE_PLAYER_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    Debug.Log("CURRENT PLAYER DELETED FROM DATABASE");
                    // DeleteAll removes every PlayerPrefs key of the application, not only keys
                    // this class depends on.
                    PlayerPrefs.DeleteAll();
                }
                else if ((int)response[0] == 201)
                {
                    // This reuses the name-change callback, so whatever SetPlayerName stored last
                    // receives the deletion failure.
                    setNameCallback(GameServerState.TokenException);
                    Debug.Log("INVALID TOKEN");
                }
                else if ((int)response[0] == 204)
                {
                    setNameCallback(GameServerState.NoPlayerFound);
                    Debug.Log("CURRENT PLAYER NOT FOUND");
                }
                else
                {
                    setNameCallback(GameServerState.UnknowException);
                    Debug.Log("UNKNOWN EXCEPTION");
                }
            }
            else
            {
                setNameCallback(GameServerState.Timeout);
                Debug.Log("TIMEOUT");
            }
        });
    }

    /// <summary>
    /// Sends the tournament-end command only while ConnectionManager is online. The result is only
    /// logged.
    /// </summary>
    public void CheatEndTournament()
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
        {
            return;
        }
        RequestEndTournament();
    }

    private void RequestEndTournament()
    {
        // The command takes null parameters, and the reply is used only for its success flag in
        // the log.
        Singleton<ConnectionManager>.Instance.SendSyncQueue("CHEAT_TOURNAMENT_END", null, (bool isSuccess, JArray obj) =>
        {
            Debug.Log("Tournament cheat completed- " + isSuccess);
        });
    }

    /// <summary>
    /// Reports the first element of the reply as a long. When offline it calls back at once with
    /// -1, skipping a null callback, and stores nothing. When online it stores the callback and
    /// sends TOURNAMENT_COUNTDOWN.
    /// </summary>
    public void GetStringTournamentCountdown(Action<long> callback)
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
        {
            if (callback != null)
            {
                callback(-1L);
            }
            return;
        }
        scoreboardCountdownCallback = callback;
        RequestTournamentCountdown();
    }

    private void RequestTournamentCountdown()
    {
        Singleton<ConnectionManager>.Instance.SendSyncQueue("TOURNAMENT_COUNTDOWN", null, (bool isSuccess, JArray obj) =>
        {
            if (isSuccess)
            {
                // Newtonsoft's explicit conversion turns obj[0] into a long. Send failures give
                // -1, the same value as the offline case.
                scoreboardCountdownCallback((long)obj[0]);
            }
            else
            {
                scoreboardCountdownCallback(-1L);
            }
        });
    }

    /// <summary>
    /// Same offline rule as the countdown. The callback is passed along as an argument rather than
    /// stored, so overlapping calls each receive their own reply.
    /// </summary>
    public void GetCurrentTournamentUpdatePhase(Action<long> callback)
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
        {
            if (callback != null)
            {
                callback(-1L);
            }
            return;
        }
        RequestCurrentTournamentUpdatePhase(callback);
    }

    private void RequestCurrentTournamentUpdatePhase(Action<long> updatePhaseCallback)
    {
        Singleton<ConnectionManager>.Instance.SendSyncQueue("GET_CURRENT_UPDATE_PHASE", null, (bool isSuccess, JArray obj) =>
        {
            if (isSuccess)
            {
                // The phase number comes from obj[0]. The same -1 marks both offline and a failed
                // send.
                updatePhaseCallback((long)obj[0]);
            }
            else
            {
                updatePhaseCallback(-1L);
            }
        });
    }

    /// <summary>
    /// Returns null when offline, not an empty list, so callers can tell that nothing was fetched.
    /// </summary>
    public void GetTopThreeForPhase(long updatePhase, Action<List<LeaderboardScore>> callback)
    {
        if (Singleton<ConnectionManager>.Instance.IsOfflineMode)
        {
            if (callback != null)
            {
                callback(null);
            }
            return;
        }
        RequestTopThreeForPhase(updatePhase, callback);
    }

    /// <summary>
    /// Sends the UDID and the phase number. A 101 reply builds one entry per row of obj[1], and a
    /// null row array yields an empty list that is still passed back. Any other code, or a failed
    /// send, passes null.
    /// </summary>
    private void RequestTopThreeForPhase(long updatePhase, Action<List<LeaderboardScore>> getTournamentCallback)
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(updatePhase);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("TOURNAMENT_GET_FOR_PHASE_UDID", parameters, delegate (bool isSuccess, JArray obj)
        {
            List<LeaderboardScore> list = new List<LeaderboardScore>();
            if (isSuccess)
            {
                if ((int)obj[0] == 101)
                {
                    JArray jArray = obj[1].Value<JArray>();
                    if (jArray != null)
                    {
                        for (int i = 0; i < jArray.Count; i++)
                        {
                            // Rows map rank, plane_id, player_name, score and is_me. isShowTrophy
                            // is true for every row here, unlike friends rows.
                            list.Add(new LeaderboardScore
                            {
                                rank = jArray[i].Value<int>("rank"),
                                planeID = jArray[i].Value<int>("plane_id"),
                                name = jArray[i].Value<string>("player_name"),
                                score = jArray[i].Value<int>("score"),
                                isMe = jArray[i].Value<bool>("is_me"),
                                isNull = false,
                                isShowTrophy = true
                            });
                        }
                    }
                }
                else
                {
                    // Returns early so that the empty list built above is not passed after the
                    // null.
                    getTournamentCallback(null);
                    return;
                }
                getTournamentCallback(list);
            }
            else
            {
                getTournamentCallback(null);
            }
        });
    }

    /// <summary>
    /// Tournament leaderboard read. The result is left in scoreboardTournamentData and the state
    /// goes to leaderboardStateCallback.
    /// </summary>
    public void UpdateTournament(Action<GameServerState> stateCallback)
    {
        leaderboardStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            RequestUpdateTournementFB();
        }
        else
        {
            RequestUpdateTournementUDID();
        }
    }

    /// <summary>
    /// Sends only the UDID, with no token. The board is read from the reply and stored in
    /// scoreboardTournamentData.
    /// </summary>
    public void RequestUpdateTournementUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("TOURNAMENT_GET_UDID", parameters, delegate (bool isSuccess, JArray obj)
        {
            // The list is cleared before the result is checked. On a failed send or a non-101 code
            // it stays empty rather than keeping the previous board.
            scoreboardTournamentData.Clear();
            if (isSuccess)
            {
                if ((int)obj[0] == 101)
                {
                    JArray jArray = obj[1].Value<JArray>();
                    if (jArray != null)
                    {
                        for (int i = 0; i < jArray.Count; i++)
                        {
                            // A row whose dot field is true becomes an isDot entry with no rank,
                            // name or score. Every other row becomes a full entry.
                            if (jArray[i].Value<bool>("dot"))
                            {
                                scoreboardTournamentData.Add(new LeaderboardScore
                                {
                                    isDot = true
                                });
                            }
                            else
                            {
                                scoreboardTournamentData.Add(new LeaderboardScore
                                {
                                    rank = jArray[i].Value<int>("rank"),
                                    planeID = jArray[i].Value<int>("plane_id"),
                                    name = jArray[i].Value<string>("player_name"),
                                    score = jArray[i].Value<int>("score"),
                                    isMe = jArray[i].Value<bool>("is_me"),
                                    isNull = false,
                                    isShowTrophy = true
                                });
                            }
                        }
                    }
                }
                else
                {
                    leaderboardStateCallback(GameServerState.UnknowException);
                    return;
                }
                // Pads the list to at least seven entries. For example, five rows, one of them a
                // dot, gain two isNull fillers for a total of seven, while ten rows gain none and
                // stay at ten. Non-101 codes return before this point.
                while (scoreboardTournamentData.Count < 7)
                {
                    scoreboardTournamentData.Add(new LeaderboardScore
                    {
                        isNull = true
                    });
                }
                // GetDataSuccess means the list is filled and padded. An empty board still reports
                // it, with seven isNull entries.
                leaderboardStateCallback(GameServerState.GetDataSuccess);
            }
            else
            {
                leaderboardStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook variant of the tournament read. It sends the Facebook id, and its parsing and
    /// padding match the device version.
    /// </summary>
    public void RequestUpdateTournementFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("TOURNAMENT_GET_FB", parameters, delegate (bool isSuccess, JArray obj)
        {
            // Cleared before the outcome is checked, as in the device version.
            scoreboardTournamentData.Clear();
            if (isSuccess)
            {
                if ((int)obj[0] == 101)
                {
                    JArray jArray = obj[1].Value<JArray>();
                    if (jArray != null)
                    {
                        for (int i = 0; i < jArray.Count; i++)
                        {
                            // Dot rows again become placeholder isDot entries.
                            if (jArray[i].Value<bool>("dot"))
                            {
                                scoreboardTournamentData.Add(new LeaderboardScore
                                {
                                    isDot = true
                                });
                            }
                            else
                            {
                                scoreboardTournamentData.Add(new LeaderboardScore
                                {
                                    rank = jArray[i].Value<int>("rank"),
                                    planeID = jArray[i].Value<int>("plane_id"),
                                    name = jArray[i].Value<string>("player_name"),
                                    score = jArray[i].Value<int>("score"),
                                    isMe = jArray[i].Value<bool>("is_me"),
                                    isNull = false,
                                    isShowTrophy = true
                                });
                            }
                        }
                    }
                }
                else
                {
                    leaderboardStateCallback(GameServerState.UnknowException);
                    return;
                }
                // Pads to seven entries, the same as the device version.
                while (scoreboardTournamentData.Count < 7)
                {
                    scoreboardTournamentData.Add(new LeaderboardScore
                    {
                        isNull = true
                    });
                }
                leaderboardStateCallback(GameServerState.GetDataSuccess);
            }
            else
            {
                leaderboardStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Without a Facebook session it reports DataNotLoaded before returning. Nothing is sent and
    /// scoreboardFriendsData is left as it was.
    /// </summary>
    public void UpdateFriendsScoreboard(Action<GameServerState> stateCallback)
    {
        leaderboardStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            RequestUpdateFriendsScoreboard();
        }
        else
        {
            leaderboardStateCallback(GameServerState.DataNotLoaded);
        }
    }

    /// <summary>
    /// Sends the Facebook id and a JArray copy of playerFacebookData.friendIDs. A null or empty
    /// friend list sends an empty array.
    /// </summary>
    public void RequestUpdateFriendsScoreboard()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        JArray friend_ids = new JArray();
        if (Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs != null && Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs.Count > 0)
        {
            for (int j = 0; j < Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs.Count; j++)
            {
                friend_ids.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs[j]);
            }
        }
        parameters.Add(friend_ids);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SCOREBOARD_FRIENDS_FB", parameters, delegate (bool isSuccess, JArray obj)
        {
            // Cleared when the reply arrives, so a failure leaves the friends board empty.
            scoreboardFriendsData.Clear();
            if (isSuccess)
            {
                // The success code here is 100, while the tournament read expects 101.
                if ((int)obj[0] == 100)
                {
                    JArray jArray = obj[1].Value<JArray>();
                    if (jArray != null)
                    {
                        for (int i = 0; i < jArray.Count; i++)
                        {
                            // Friends entries take their score from best_score and carry
                            // facebook_id. isShowTrophy is false for every row, and dot rows are
                            // not handled.
                            scoreboardFriendsData.Add(new LeaderboardScore
                            {
                                rank = jArray[i].Value<int>("rank"),
                                planeID = jArray[i].Value<int>("plane_id"),
                                name = jArray[i].Value<string>("player_name"),
                                score = jArray[i].Value<int>("best_score"),
                                isMe = jArray[i].Value<bool>("is_me"),
                                isNull = false,
                                isShowTrophy = false,
                                facebookID = jArray[i].Value<string>("facebook_id")
                            });
                        }
                    }
                }
                else if ((int)obj[0] == 204)
                {
                    // A 204 reply returns before padding, so the list stays empty and the state is
                    // NoPlayerFound.
                    leaderboardStateCallback(GameServerState.NoPlayerFound);
                    return;
                }
                else
                {
                    leaderboardStateCallback(GameServerState.UnknowException);
                    return;
                }
                // Same seven-entry padding as the tournament board. For example, three friends
                // give four isNull fillers.
                while (scoreboardFriendsData.Count < 7)
                {
                    scoreboardFriendsData.Add(new LeaderboardScore
                    {
                        isNull = true
                    });
                }
                leaderboardStateCallback(GameServerState.GetDataSuccess);
            }
            else
            {
                leaderboardStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Submits a score. The FB/UDID choice is made here, and the outcome goes to
    /// scorePlayStateCallback.
    /// </summary>
    public void UpdateScore(int score, Action<GameServerState> stateCallback)
    {
        scorePlayStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            UpdateScoreToServerFB(score);
        }
        else
        {
            UpdateScoreToServerUDID(score);
        }
    }

    /// <summary>
    /// Sends the UDID, token, score and one plane's PlaneID, in that order. The PlaneID comes from
    /// the PlaneList entry whose ID equals GetFirstPlane().
    /// </summary>
    public void UpdateScoreToServerUDID(int score)
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(score);
        // Find walks PlaneList in order and returns the first match, or null when none matches.
        // GetFirstPlane() is called again for each element checked.
        PlayerPlane firstPlane = Singleton<PlayerDataManager>.Instance.playerData.PlaneList.Find((PlayerPlane x) => x.ID == Singleton<PlayerDataManager>.Instance.playerData.GetFirstPlane());
        parameters.Add(firstPlane.PlaneID);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SCOREBOARD_UPDATE_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    scorePlayStateCallback(GameServerState.UpdateComplete);
                }
                else if ((int)response[0] == 201)
                {
                    scorePlayStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    scorePlayStateCallback(GameServerState.NoPlayerFound);
                }
                else if ((int)response[0] == 403)
                {
                    // On the device path, 403 is reported the same as 204. The Facebook path has
                    // no 403 branch, so there it becomes UnknowException.
                    scorePlayStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    scorePlayStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                scorePlayStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Sends the same four arguments keyed by Facebook id, followed by a JArray of friend ids as a
    /// fifth argument.
    /// </summary>
    public void UpdateScoreToServerFB(int score)
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        parameters.Add(score);
        PlayerPlane firstPlane = Singleton<PlayerDataManager>.Instance.playerData.PlaneList.Find((PlayerPlane x) => x.ID == Singleton<PlayerDataManager>.Instance.playerData.GetFirstPlane());
        parameters.Add(firstPlane.PlaneID);
        // The friend ids are copied into a new JArray, and an absent friend list sends an empty
        // array.
        JArray friend_ids = new JArray();
        if (Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs != null && Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs.Count > 0)
        {
            for (int j = 0; j < Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs.Count; j++)
            {
                friend_ids.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.friendIDs[j]);
            }
        }
        parameters.Add(friend_ids);
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SCOREBOARD_UPDATE_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    scorePlayStateCallback(GameServerState.UpdateComplete);
                }
                else if ((int)response[0] == 201)
                {
                    scorePlayStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    scorePlayStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    scorePlayStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                scorePlayStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Reads the player's stored score into LatestScoreOnLeaderboard and reports through
    /// scoreGetStateCallback.
    /// </summary>
    public void GetScore(Action<GameServerState> stateCallback)
    {
        scoreGetStateCallback = stateCallback;
        if (FB.IsLoggedIn)
        {
            GetScoreFromServerFB();
        }
        else
        {
            GetScoreFromServerUDID();
        }
    }

    /// <summary>
    /// Sends the UDID and token. A 100 reply stores response[1], and 403 sets the score to 0. Both
    /// 403 and 204 report NoPlayerFound, but only 403 changes the stored score, so the score value
    /// is the only way to tell them apart.
    /// </summary>
    public void GetScoreFromServerUDID()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetUDID());
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SCOREBOARD_GETSCORE_UDID", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // The score is written before the callback runs, so the callback can read it
                    // at once.
                    LatestScoreOnLeaderboard = (int)response[1];
                    scoreGetStateCallback(GameServerState.UpdateComplete);
                }
                else if ((int)response[0] == 403)
                {
                    LatestScoreOnLeaderboard = 0;
                    scoreGetStateCallback(GameServerState.NoPlayerFound);
                }
                else if ((int)response[0] == 201)
                {
                    scoreGetStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    scoreGetStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    scoreGetStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                scoreGetStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Facebook variant of the score read, with the same reply mapping.
    /// </summary>
    public void GetScoreFromServerFB()
    {
        JArray parameters = new JArray();
        parameters.Add(Singleton<PlayerDataManager>.Instance.playerFacebookData.id);
        parameters.Add(Singleton<PlayerDataManager>.Instance.GetObscuredToken());
        Singleton<ConnectionManager>.Instance.SendSyncQueue("SCOREBOARD_GETSCORE_FB", parameters, delegate (bool isSuccess, JArray response)
        {
            if (isSuccess)
            {
                if ((int)response[0] == 100)
                {
                    // The score is stored before the callback, as in the device version.
                    LatestScoreOnLeaderboard = (int)response[1];
                    scoreGetStateCallback(GameServerState.UpdateComplete);
                }
                else if ((int)response[0] == 403)
                {
                    LatestScoreOnLeaderboard = 0;
                    scoreGetStateCallback(GameServerState.NoPlayerFound);
                }
                else if ((int)response[0] == 201)
                {
                    scoreGetStateCallback(GameServerState.TokenException);
                }
                else if ((int)response[0] == 204)
                {
                    scoreGetStateCallback(GameServerState.NoPlayerFound);
                }
                else
                {
                    scoreGetStateCallback(GameServerState.UnknowException);
                }
            }
            else
            {
                scoreGetStateCallback(GameServerState.Timeout);
            }
        });
    }

    /// <summary>
    /// Signs in with Facebook in four nested asynchronous steps: initialise the wrapper, log in,
    /// load the Facebook profile data, then LoginToServer. callback(true) is given only for
    /// LoginSuccess, so NewPlayer from a device fallback counts as false.
    /// </summary>
    public void FacebookLogin(Action<bool> callback)
    {
        Singleton<JalnovexFacebookAPI>.Instance.Init(delegate
        {
            Singleton<JalnovexFacebookAPI>.Instance.Login(delegate(bool isLoggedIn)
            {
                if (isLoggedIn)
                {
                    Singleton<PlayerDataManager>.Instance.LoadFacebookData(delegate(bool isSuccess)
                    {
                        if (isSuccess)
                        {
                            // LoginToServer chooses its path from FB.IsLoggedIn at this moment,
                            // and replaces any login callback already stored.
                            LoginToServer(delegate (GameServerState state)
                            {
                                if (state == GameServerState.LoginSuccess)
                                {
                                    callback(true);
                                }
                                else
                                {
                                    callback(false);
                                }
                            });
                        }
                        else
                        {
                            // A failed profile load stops here, and LoginToServer is never
                            // reached.
                            callback(false);
                        }
                    });
                }
                else
                {
                    callback(false);
                }
            });
        });
    }

    public void FacebookLogout()
    {
        // Passes Logout to Init as its delegate, in the same way FacebookLogin runs its login from
        // Init's delegate.
        Singleton<JalnovexFacebookAPI>.Instance.Init(Singleton<JalnovexFacebookAPI>.Instance.Logout);
    }
    
    /// <summary>
    /// Starts the time request and returns at once. The result is written to GachaponGiftManager,
    /// not returned.
    /// </summary>
    public void GetServerTime()
    {
        StartCoroutine(GetServerTimeRoutine());
    }

    IEnumerator GetServerTimeRoutine()
    {
        // Uses Send rather than SendSyncQueue, and the coroutine polls the returned request
        // itself.
        TCPRequest request = Singleton<ConnectionManager>.Instance.Send("LOCALTIMESTAMP", null);
        while (!request.isDone)
        {
            // Checks isDone every 0.1 seconds, so completion is noticed up to about 0.1 seconds
            // late.
            yield return new WaitForSeconds(0.1f);
        }
        if (request.HasFailed)
        {
            // On failure getServerTime is not set by this routine, and serverTime keeps its
            // previous value.
            Debug.LogError("Failed to get server time!");
            yield break;
        }
        // The timestamp is stored as the string form of JValueResult. The flag is set on the next
        // line, after the string, so code watching the flag reads the new value.
        Singleton<GachaponGiftManager>.Instance.serverTime = request.JValueResult.ToString();
        Singleton<GachaponGiftManager>.Instance.getServerTime = true;
    }
}
