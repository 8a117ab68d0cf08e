/*
 * Runs the plane gachapon and the timed free gift box, and keeps the clocks that gate the gift box
 * and the free gem. OpenGachapon and OpenPlane draw a plane by weight (a non-premium open at
 * PlaneCount zero gets plane 1), then charge, store the plane, raise PlaneCount and save.
 * UpdateServerTime waits for getServerTime, then seeds the gem and gift clocks from server time;
 * Update advances them until the saved timestamps are reached, then requests server time again.
 * Without server time, Update runs a separate offline gift clock, and focus changes and quit
 * correct or save these clocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Random = UnityEngine.Random;

public class GachaponGiftManager : Singleton<GachaponGiftManager>
{
    private PlaneData planeData;
    private NewPlaneProperty lastPlane;

	/// <summary>
	/// Scratch value with two uses: the weighted draw in the plane openers and the coin amount
	/// chosen in OpenGiftBox.
	/// </summary>
	private int random;
    /// <summary>
    /// Roll and copies of the DataList chances and prizes, refilled on every GetRandomCoinPrize
    /// call.
    /// </summary>
    private float randomPrizeChance;
    private float _chance1;
    private float _chance2;
    private float _chance3;
    private int _prize1;
    private int _prize2;
    private int _prize3;
	/// <summary>
	/// Record filled by ref from GetPlayerStatus; holds PlaneCount or GiftCount depending on which
	/// method last ran.
	/// </summary>
	private PlayerStatus status;

    public bool sessionAdsWatch; // Limits session's videoads watch count to 1
    public int sessionAdsWatchCount; // Limits count of videoads watch per session

    /// <summary>
    /// Server time as text, the source of every GetServerTime reading.
    /// </summary>
    public ObscuredString serverTime;
    /// <summary>
    /// Fractional clocks advanced by frame time; realGemTimer and realFreeGiftTimer are their
    /// whole-number copies, which the countdowns compare with the stored timestamps.
    /// </summary>
    public ObscuredDouble gemTimer;
    public ObscuredDouble freeGiftTimer;
    public long realGemTimer;
    public long realFreeGiftTimer;
    /// <summary>
    /// True once a server time has arrived; server countdowns run only while it holds, and it is
    /// cleared on focus loss and when a countdown ends so a fresh time is fetched.
    /// </summary>
    public ObscuredBool getServerTime;
    public bool gemTimerRunning;
    public bool freeGiftTimerRunning;
    /// <summary>
    /// Marks the offline gift clock as seeded, so Update does not reseed it every frame.
    /// </summary>
    public bool isOfflineGiftTimerOn;
    /// <summary>
    /// Whole-number reading of tempGiftOfflineTimer, compared with the gift timestamp by
    /// CanGetGift.
    /// </summary>
    [HideInInspector] public long offlineGiftTimer;
    private double tempGiftOfflineTimer;
    /// <summary>
    /// Local time at focus loss; on focus return it is subtracted from the local time to get the
    /// time away.
    /// </summary>
    private long savedTimestamp;
    private long outOfFocusGiftTimer;
    /// <summary>
    /// Kept so the offline routine can stop the server routine after counting the box itself.
    /// </summary>
    private Coroutine freeGiftTimestampRoutine;

    void Awake()
    {
        // Registers this instance, then seeds the offline clock from the saved offline gift
        // timestamp.
        Singleton<GachaponGiftManager>.Instance = this;
        tempGiftOfflineTimer = Singleton<PlayerDataManager>.Instance.playerData.GetOfflineGiftTimestamp();
    }


    void Update()
    {
        // The gem countdown runs only while the free gem is locked and a server time is held.
        if (!CanGetFreeGem() && getServerTime)
        {
            ServerTimerCoundownFreeGem();
        }
        if (!CanGetGift())
        {
            // Online stuff
            if (getServerTime)
            {
                isOfflineGiftTimerOn = false;
                ServerTimerCountdownFreeGift();
            }
            // Offline stuff
            else
            {
            // Only do these if the game was closed
                if (isOfflineGiftTimerOn == false && realFreeGiftTimer == 0L)
                {
                    // A saved offline timestamp resumes the clock from there; otherwise it starts
                    // at the local time.
                    if (Singleton<PlayerDataManager>.Instance.playerData.GetOfflineGiftTimestamp() != 0L)
                    {
                        tempGiftOfflineTimer = Singleton<PlayerDataManager>.Instance.playerData.GetOfflineGiftTimestamp();
                        isOfflineGiftTimerOn = true;
                    }
                    else
                    {
                        tempGiftOfflineTimer = TimeStamp.Now;
                        isOfflineGiftTimerOn = true;
                    }
                }
                // Runs on every locked frame without server time once seeded, moving the clock
                // forward by the frame time.
                OfflineGiftTimerUpdate();
            }
        }
    }

    void Start() {
    	// Clears the per-session ad limits at startup.
    	sessionAdsWatch = false;
        sessionAdsWatchCount = 0;
    }

    private void OfflineGiftTimerUpdate()
    {
        // Convert.ToInt64 rounds to nearest with ties to even, so a clock starting at 1000.0 reads
        // 1001 once it passes 1000.5.
        tempGiftOfflineTimer += Time.deltaTime;
        offlineGiftTimer = System.Convert.ToInt64(tempGiftOfflineTimer);
    }

    /// <summary>
    /// Gets the gachapon prize.
    /// </summary>
    /// <returns>The standard gachapon price.</returns>
    public int GetGachaponPrize()
    {
        return DataList.GachaponStandardPrice;
    }

    public int GetGachaponPremiumPrize()
    {
        return DataList.GachaponPremiumPrice;
    }

    /// <summary>
    /// Standard draw paid in coins; unlike OpenPlane it keeps hidden planes in the pool and shows
    /// the result with ShowGachaponPlaneDetails.
    /// </summary>
    public void OpenGachapon()
    {
        planeData = Singleton<GameData>.Instance.planeData;
		
		// PlaneCount must exist before the draw; a missing one is added at 0, and a failed add
		// throws InvalidOperationException.
		if (!Singleton<GameData>.Instance.GetPlayerStatus(ref status, "PlaneCount"))
		{
			status = new PlayerStatus()
			{
				StatusID = "PlaneCount",
				Value = 0
			};
			if (!Singleton<GameData>.Instance.AddPlayerStatus(status))
			{
				throw new InvalidOperationException();
			}
		}

        // A count of zero means no plane yet, so the first open gives PlaneID 1 and sets
        // FirstPlaneObtained instead of drawing.
        if ((int)status.Value > 0)
        {
			List<NewPlaneProperty> lst = new List<NewPlaneProperty>();
			foreach (var pl in planeData.PlaneList)
			{
				// Only positive weights enter; sorting ascending changes where each plane's range
				// sits, not its odds.
				if (pl.PlaneWeight > 0)
					lst.Add(pl);
			}
			lst = lst.OrderBy(pl => pl.PlaneWeight).ToList();

			int maxRnd = 0;
			foreach (var pl in lst)
			{
				maxRnd += pl.PlaneWeight;
			}

			// Range with ints excludes the top, hence the + 1. Example: weights 1, 3, 6 give
			// maxRnd 10; a roll of 1 picks the first, 2 to 4 the second, 5 to 10 the third, so
			// each plane wins weight / total of the time.
			random = UnityEngine.Random.Range(1, maxRnd + 1);
			foreach (var pl in lst)
			{
				random -= pl.PlaneWeight;
				
				if (random <= 0)
				{
					lastPlane = pl;
					break;
				}
			}
        }
        else
        {
            lastPlane = Singleton<GameData>.Instance.FindPlaneProperty(x => x.PlaneID == 1);
            Singleton<GameData>.Instance.SetSessionValue("FirstPlaneObtained", true);
        }

        // Coins are taken after the pick, at the standard price.
        Singleton<GameData>.Instance.RemoveCoin(DataList.GachaponStandardPrice);
        PlayerPlane plane = null;
        plane = new PlayerPlane()
        {
            PlaneID = lastPlane.PlaneID,
            IsNew = true
        };
        Singleton<GameData>.Instance.AddPlayerPlane(plane);
        Singleton<GameControl>.Instance.ShowGachaponPlaneDetails(plane);
        Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
		
		// Looks PlaneCount up again and adds one; the else branch adds it at 1 if it is gone.
		if (Singleton<GameData>.Instance.GetPlayerStatus(ref status, "PlaneCount"))
		{
			status.Value = (int)status.Value + 1;
		}
		else
		{
			Singleton<GameData>.Instance.AddPlayerStatus(new PlayerStatus()
			{
				StatusID = "PlaneCount",
				Value = 1
			});
		}

        // Saves locally first, then online.
        Singleton<PlayerDataManager>.Instance.Save();
        Singleton<GameData>.Instance.SaveToOnline();

    }

    /// <summary>
    /// Shared draw for the standard (coins) and premium (gems) opens; hidden planes never enter the
    /// pool.
    /// </summary>
    public void OpenPlane(bool isPremium)
    {
        planeData = Singleton<GameData>.Instance.planeData;

        if (!Singleton<GameData>.Instance.GetPlayerStatus(ref status, "PlaneCount"))
        {
            status = new PlayerStatus()
            {
                StatusID = "PlaneCount",
                Value = 0
            };
            if (!Singleton<GameData>.Instance.AddPlayerStatus(status))
            {
                throw new InvalidOperationException();
            }
        }

        // Premium always draws, even for a first plane; only a standard open at PlaneCount zero
        // gets PlaneID 1.
        if ((int)status.Value > 0 || isPremium)
        {
            List<NewPlaneProperty> lst = new List<NewPlaneProperty>();
            foreach (var pl in planeData.PlaneList)
            {
                if (pl.PlaneWeight > 0 && !pl.IsHidden)
                {
                    if (isPremium)
                    {
                        // The premium pool holds only planes whose MaxStars is above 1.
                        if (pl.MaxStars > 1)
                        {
                            lst.Add(pl);
                        }
                    }
                    else
                    {
                        lst.Add(pl);
                    }

                }
            }
            lst = lst.OrderBy(pl => pl.PlaneWeight).ToList();

            int maxRnd = 0;
            foreach (var pl in lst)
            {
                maxRnd += pl.PlaneWeight;
            }

            random = UnityEngine.Random.Range(1, maxRnd + 1);
            foreach (var pl in lst)
            {
                random -= pl.PlaneWeight;
                
                if (random <= 0)
                {
                    lastPlane = pl;
                    break;
                }
            }
        }
        else
        {
            lastPlane = Singleton<GameData>.Instance.FindPlaneProperty(x => x.PlaneID == 1);
            Singleton<GameData>.Instance.SetSessionValue("FirstPlaneObtained", true);
        }

        if (isPremium == false)
        {
            Singleton<GameData>.Instance.RemoveCoin(DataList.GachaponStandardPrice);
        }
        else
        {
            Singleton<GameData>.Instance.RemoveGem(DataList.GachaponPremiumPrice);
        }

        PlayerPlane plane = null;
        plane = new PlayerPlane()
        {
            PlaneID = lastPlane.PlaneID,
            IsNew = true
        };
        Singleton<GameData>.Instance.AddPlayerPlane(plane);
        Singleton<GameControl>.Instance.ShowGachaponPlaneFromRecruit(plane);
        Singleton<GameControl>.Instance.CheckMenuNotificationBadge();

        if (Singleton<GameData>.Instance.GetPlayerStatus(ref status, "PlaneCount"))
        {
            status.Value = (int)status.Value + 1;
        }
        else
        {
            Singleton<GameData>.Instance.AddPlayerStatus(new PlayerStatus()
            {
                StatusID = "PlaneCount",
                Value = 1
            });
        }

        Singleton<PlayerDataManager>.Instance.Save();
        Singleton<GameData>.Instance.SaveToOnline();

        if (!isPremium)
        {
            // The analytics event is chosen by open type and gets the plane's MaxStars and the new
            // PlayerPlane's Level.
            Singleton<GameAnalyticsManager>.Instance.InventoryTapGachapon1(lastPlane, lastPlane.MaxStars, plane.Level);
        }
        else
        {
            Singleton<GameAnalyticsManager>.Instance.InventoryTapGachapon2(lastPlane, lastPlane.MaxStars, plane.Level);
        }

    }

    /// <summary>
    /// Opens the gift box.
    /// </summary>
    public void OpenGiftBox()
    {
        // A missing GiftCount is created already at 1, so giftCount stays 0 and the first box pays
        // the first-session prize.
        int giftCount = 0;

        if (Singleton<GameData>.Instance.GetPlayerStatus(ref status, "GiftCount"))
        {
            // giftCount is the number of boxes counted before this one.
            giftCount = (int)status.Value;
        }
        else
        {
            status = new PlayerStatus()
            {
                StatusID = "GiftCount",
                Value = 1
            };
            Singleton<GameData>.Instance.AddPlayerStatus(status);
        }

        // Clearing getServerTime makes the waiting routines below wait for this new fetch, and
        // zeroed clocks keep a stale countdown from running meanwhile.
        Singleton<GachaponGiftManager>.Instance.getServerTime = false;
        Singleton<GachaponGiftManager>.Instance.freeGiftTimer = 0;
        Singleton<GachaponGiftManager>.Instance.realFreeGiftTimer = 0;

        Singleton<GameServer>.Instance.GetServerTime();
        // Starts the wait that reseeds the gem and gift clocks once the fetched time arrives.
        Singleton<GachaponGiftManager>.Instance.UpdateServerTime();

        // In offline play the offline routine also runs; if no server time has come within two
        // seconds, it sets the next gift from the local clock.
        if (isOfflineGiftTimerOn || Singleton<ConnectionManager>.Instance.IsOfflineMode)
        {
            UpdateOfflineFreeGiftTimestamp();
        }

        // Always started; it waits for server time and then sets the next gift time, unless the
        // offline routine stops it first.
        UpdateFreeGiftTimestamp();

        // The first box pays FirstSessionGiftPrize; later boxes roll GetRandomCoinPrize.
        random = giftCount > 0 ? GetRandomCoinPrize() : DataList.FirstSessionGiftPrize;
        // The count rises only after the prize is chosen.
        status.Value = (int)status.Value + 1;

        Singleton<GameData>.Instance.AddCoin(random);

        Singleton<GameControl>.Instance.ShowGiftBoxPopup(random);
    }

    private void UpdateFreeGiftTimestamp()
    {
        freeGiftTimestampRoutine = StartCoroutine(UpdateFreeGiftTimestampRoutine());
    }

    private IEnumerator UpdateFreeGiftTimestampRoutine()
    {
        // Polls every 0.1 s with no time limit until server time arrives.
        while (!getServerTime)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Next gift time is server time plus the wait for the current GiftBoxesCount, read before
        // the increment below: a count of 0 uses GiftTimers[0], then becomes 1.
        Singleton<PlayerDataManager>.Instance.playerData.GiftTimeStamp = (Singleton<GachaponGiftManager>.Instance.GetServerTime() + GetFreeGiftTimer()).ToString();
        
        Singleton<PlayerDataManager>.Instance.playerData.GiftBoxesCount += 1;

        Debug.Log("set timestamp server ");

        Singleton<PlayerDataManager>.Instance.Save();
        Singleton<GameData>.Instance.SavePlayerDataToOnline();
    }

    private void UpdateOfflineFreeGiftTimestamp()
    {
        StartCoroutine(UpdateOfflineFreeGiftTimestampRoutine());
    }

    private IEnumerator UpdateOfflineFreeGiftTimestampRoutine()
    {
        // Gives the server two seconds to answer before falling back to the local clock.
        yield return new WaitForSeconds(2.0f);

        if (!Singleton<GachaponGiftManager>.Instance.getServerTime)
        {
            Singleton<PlayerDataManager>.Instance.playerData.GiftTimeStamp = (TimeStamp.Now + GetFreeGiftTimer()).ToString();
            // Restarts the offline clock at the local time so its countdown runs toward the new
            // timestamp.
            tempGiftOfflineTimer = TimeStamp.Now;

            Debug.Log("set timestamp offline ");
            // The box is counted here, so the server routine that still waits must not count it again.
            StopCoroutine(freeGiftTimestampRoutine);

            Singleton<PlayerDataManager>.Instance.playerData.GiftBoxesCount += 1;

            Singleton<PlayerDataManager>.Instance.Save();
            Singleton<GameData>.Instance.SavePlayerDataToOnline();
        }

    }

    /// <summary>
    /// Gets the free gift timer.
    /// </summary>
    /// <returns>The free gift timer.</returns>
    private int GetFreeGiftTimer()
    {
        // Counts 0 and 1 pick their own entries; 2 and every other value use entry 2, so the wait
        // stops growing after the third box.
        switch ((int)Singleton<PlayerDataManager>.Instance.playerData.GiftBoxesCount)
        {
            case 0:
                return DataList.GiftTimers[0];
            case 1:
                return DataList.GiftTimers[1];
            case 2:
                return DataList.GiftTimers[2];
            default:
                return DataList.GiftTimers[2];
        }
    }

    /// <summary>
    /// Determines whether this instance can get gift.
    /// </summary>
    /// <returns><c>true</c> if this instance can get gift; otherwise, <c>false</c>.</returns>
    public bool CanGetGift()
    {
        // GetServerTime returns the last fetched value, which does not advance between fetches;
        // while locked, the running clocks reach the timestamp through the countdowns instead.
        if (GetServerTime() >= Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp())
        {
            return true;
        }

        // The offline clock decides only while no server time is held and no server countdown is
        // running.
        if (offlineGiftTimer >= Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp()
            && !getServerTime
            && !freeGiftTimerRunning)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gets the time left until the next free gift.
    /// </summary>
    /// <returns>The time left until the next free gift.</returns>
    public string GetStringTimeGiftLeft()
    {
        long leftGiftTime;

        // Uses the server clock while a server time is held, otherwise the offline clock.
        if (getServerTime)
        {
            leftGiftTime = Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() - realFreeGiftTimer;
        }
        else
        {
            leftGiftTime = Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() - offlineGiftTimer;
        }

        // Negative remainders show as zero. Example: 3725 s left formats as 1 h 02 m.
        TimeSpan timeRemaining = leftGiftTime < 0 ? TimeSpan.Zero : TimeSpan.FromSeconds(double.Parse(leftGiftTime.ToString()));

        return string.Format("{0:D} h {1:D2} m", timeRemaining.Hours, timeRemaining.Minutes);
    }

    public long GetIntTimeGiftLeft()
    {
        long leftGiftTime;
        // Reads only the server clock, clamped at zero.
        leftGiftTime = Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() - realFreeGiftTimer;

        if (leftGiftTime < 0)
        {
            leftGiftTime = 0;
        }
        return leftGiftTime;
    }


    public long GetServerTime()
    {
        // Empty text reads as 0; any other text must parse as a whole number or Convert.ToInt64
        // throws.
        return String.IsNullOrEmpty(serverTime + string.Empty) ? 0 : System.Convert.ToInt64(serverTime + string.Empty);
    }

    public bool CanGetFreeGem()
    {
        // Compares the last fetched server time, not the running gem clock, with the free gem
        // timestamp.
        return GetServerTime() >= Singleton<PlayerDataManager>.Instance.playerData.GetFreeGemTimestamp();
    }

    public string GetStringTimeFreeGemLeft()
    {

        long leftGemsTime = Singleton<PlayerDataManager>.Instance.playerData.GetFreeGemTimestamp() - realGemTimer;


        // Negative remainders show as zero; 3725 s formats as 1:02:05.
        TimeSpan timeRemaining = leftGemsTime < 0 ? TimeSpan.Zero : TimeSpan.FromSeconds(double.Parse(leftGemsTime.ToString()));

        return string.Format("{0:D}:{1:D2}:{2:D2}", timeRemaining.Hours, timeRemaining.Minutes, timeRemaining.Seconds);
    }

    public void UpdateServerTime()
    {
        StartCoroutine(WaitGetServerTimeRoutine());
    }

    private IEnumerator WaitGetServerTimeRoutine()
    {
        // getServerTime is not set true in this loop; it polls every 0.1 s until something else
        // sets it.
        while (!getServerTime)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Seeds both fractional clocks and their whole-number copies from the fetched server time,
        // and turns off the offline clock.
        gemTimer = GetServerTime();
        realGemTimer = GetServerTime();

        freeGiftTimer = GetServerTime();
        realFreeGiftTimer = GetServerTime();
        isOfflineGiftTimerOn = false;
        getServerTime = true;
    }

    public void ServerTimerCoundownFreeGem()
    {
        // Before the timestamp, advance the clock by frame time and mark it running.
        if (Singleton<PlayerDataManager>.Instance.playerData.GetFreeGemTimestamp() > realGemTimer)
        {
            gemTimer += Time.deltaTime;
            realGemTimer = System.Convert.ToInt64(gemTimer);
            gemTimerRunning = true;
        }
        else if (Singleton<PlayerDataManager>.Instance.playerData.GetFreeGemTimestamp() <= realGemTimer)
        {
            // At or past the timestamp, request a fresh server time and clear getServerTime, which
            // stops Update's countdown until the answer arrives.
            Singleton<GameServer>.Instance.GetServerTime();
            gemTimerRunning = false;
            getServerTime = false;
        }
    }

    public void ServerTimerCountdownFreeGift()
    {
        if (Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() > realFreeGiftTimer)
        {
            freeGiftTimer += Time.deltaTime;
            realFreeGiftTimer = System.Convert.ToInt64(freeGiftTimer);
            freeGiftTimerRunning = true;
        }
        else if (Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp() <= realFreeGiftTimer)
        {
            Singleton<GameServer>.Instance.GetServerTime();
            freeGiftTimerRunning = false;
            getServerTime = false;
            // Parks the offline clock at the gift timestamp; with getServerTime and
            // freeGiftTimerRunning now false, Update's next offline step sets offlineGiftTimer to
            // it and CanGetGift returns true even if the server does not answer.
            tempGiftOfflineTimer = Singleton<PlayerDataManager>.Instance.playerData.GetGiftTimestamp();

        }
    }

	//When player enters back the game, this function runs
	private void OnApplicationFocus(bool focusStatus) {
		if (focusStatus) {
			// Each return to focus requests server time again and starts the wait that reseeds the
			// clocks.
			Singleton<GameServer>.Instance.GetServerTime();
			Singleton<GachaponGiftManager>.Instance.UpdateServerTime();

			// getServerTime was cleared on focus loss, so this runs unless the answer has already
			// come back.
			if(!getServerTime)
			{
				isOfflineGiftTimerOn = true;

				// With a server countdown underway, the offline clock restarts from it plus the
				// time away: realFreeGiftTimer 5000 and 120 s away give 5120.
				if(realFreeGiftTimer != 0)
				{
					outOfFocusGiftTimer = TimeStamp.Now - savedTimestamp;
					tempGiftOfflineTimer = realFreeGiftTimer + outOfFocusGiftTimer;
					offlineGiftTimer = realFreeGiftTimer + outOfFocusGiftTimer;
				}

				// Without a server countdown, online mode adds the time away to the offline clock;
				// with one, the step above has added it already.
				else if (!Singleton<ConnectionManager>.Instance.IsOfflineMode)
				{
					outOfFocusGiftTimer = TimeStamp.Now - savedTimestamp;
					tempGiftOfflineTimer += outOfFocusGiftTimer;
					offlineGiftTimer += outOfFocusGiftTimer;
				}
			}
		} else {
            // Records when focus left and pauses every countdown by clearing the running flags and
            // getServerTime.
            savedTimestamp = TimeStamp.Now;
            gemTimerRunning = false;
            freeGiftTimerRunning = false;
            Singleton<GachaponGiftManager>.Instance.getServerTime = false;
		}
	}

	private void OnApplicationQuit() {
		// Stores whichever gift clock is live: the offline one without server time, the server one
		// otherwise.
		if (!getServerTime) {
			Singleton<PlayerDataManager>.Instance.playerData.GiftOnfflineTimer = offlineGiftTimer.ToString();
		} else {
			Singleton<PlayerDataManager>.Instance.playerData.GiftOnfflineTimer = realFreeGiftTimer.ToString();
		}
		Singleton<PlayerDataManager>.Instance.Save();
		Singleton<GameData>.Instance.SaveToOnline();
	}

    /// <summary>
    /// Determines whether this instance can play gachapon.
    /// </summary>
    /// <returns><c>true</c> if this instance can play gachapon; otherwise, <c>false</c>.</returns>
    public bool CanPlayGachapon()
    {
        // Only the standard coin price is checked.
        return Singleton<PlayerDataManager>.Instance.playerData.Coins >= DataList.GachaponStandardPrice;
    }

    public int GetCoinsToGoGachapon()
    {
        // Example: a price of 100 and 30 coins need 70; any surplus returns 0.
        int need = DataList.GachaponStandardPrice - Singleton<PlayerDataManager>.Instance.playerData.Coins;

        return need < 0 ? 0 : need;
    }












    /// <summary>
    /// Determines whether this instance can watch video ads.
    /// </summary>
    /// <returns><c>true</c> if this instance can watch video ads; otherwise, <c>false</c>.</returns>
    public bool CanWatchVideoAds()
    {
        // Needs a cached ad, no watch flagged yet this session, and fewer watches than
        // DataList.AdsPerSession.
        return Singleton<JalnovexUnityAds>.Instance.isCacheVideoAds && !sessionAdsWatch && sessionAdsWatchCount < DataList.AdsPerSession;
    }

    /// <summary>
    /// Determines whether this instance has run out of the ads per session session.
    /// </summary>
    /// <returns><c>true</c> if this instance is run out video ads count per session; otherwise, <c>false</c>.</returns>
    public bool IsRunOutOfAdsPerSession()
    {
        return sessionAdsWatchCount >= DataList.AdsPerSession;
    }

    /// <summary>
    /// Gets a random coin prize for the gift box.
    /// </summary>
    /// <returns>The coin prize.</returns>
    public int GetRandomCoinPrize()
    {
        // Rolls in 0 to 1: below GiftChance1 (0.3) gives prize 1, below 0.7 prize 2, the rest
        // prize 3, so the three prizes come 30/40/30 as DataList documents.
        randomPrizeChance = Random.Range(0f, 1f);
        _chance1 = DataList.GiftChance1;
        _chance2 = DataList.GiftChance2;
        _chance3 = DataList.GiftChance3;


        _prize1 = DataList.GiftPrize1;
        _prize2 = DataList.GiftPrize2;
        _prize3 = DataList.GiftPrize3;

        // The last branch takes every roll at or above chance1 + chance2, so prize 3's share is
        // whatever the first two leave.
        if (randomPrizeChance < _chance1)
        {
            return _prize1;
        }
        else if (randomPrizeChance < (_chance1 + _chance2))
        {
            return _prize2;
        }
        else
        {
            return _prize3;
        }

    }
}
