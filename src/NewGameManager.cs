/*
 * Runs one round of the flying game. Start reads the plane, world and stage from player data,
 * builds the level under layerLevel and resets to an idle state. StartGame, or a restart after an
 * ad, resets again, and BeginGame then spawns the plane and smoke and zeroes the round counters.
 * Crashing or falling saves stats and, after half a second, sends GameControl to Continue or
 * Result. Touching the finish records the clear and shows the finish screen three seconds later.
 * isGameOver, isPaused and isFinish gate Update and the app-pause handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewGameManager : Singleton<NewGameManager>
{

	public enum GameMode
	{
		Normal = 0,
		Endless = 1,
    }

    /// <summary>
    /// Transform Layer
    /// </summary>
    public Transform layerPlayer;
	public Transform layerSmoke;
    public Transform layerLevel;

    /// <summary>
    /// In Game UI
    /// </summary>
    [SerializeField]
	private PositionLine positionLine;
	
	[SerializeField]
	private InGameText ingameText;
	
	[SerializeField]
	private FinishFireworks finishfirework;
	
	[SerializeField]
	private CoinEffect coinEffect;

    /// <summary>
    /// Gameplay Variable
    /// </summary>
    private bool isPaused;
    private bool isFinish;

    private int lastDistance;
    private int bestDistance;
    /// <summary>
    /// Loaded from GameData in each BeginGame, defaulting to 1. Each death stores attemp + 1 but
    /// never increments this field, so several deaths in one round store the same value.
    /// </summary>
    private int attemp;
    /// <summary>
    /// Deaths in the current round. It is not reset by Resurrect, so it selects the next
    /// resurrection price.
    /// </summary>
    private int deathCount;
    private int coinscollected;
	private int pointcollected;
    /// <summary>
    /// The distance at the round's first death. CheckDistance runs before deathCount is
    /// incremented, so it sets this only while deathCount is still 0. A round finished with no
    /// deaths uses the finish distance.
    /// </summary>
    private int bestFly;

    private float playtime;

    /// <summary>
    /// Game variable
    /// </summary>
    public GameMode gameMode { get; private set; }

    public WorldProperty worldProperty { get; private set; }
    public StageProperty stageProperty { get; private set; }
    public PlaneProperty planeProperty { get; private set; }

    public Dictionary<string, object> gameplayTag = new Dictionary<string, object>();

    public PlaneControl player { get; private set; }
	public PlaneParticles smoke { get; private set; }

    public LevelData levelData { get; private set; }
	public LevelManager levelManager { get; private set; }
	public WorldAbility worldAbility { get; private set; }
    
    public int LastDistance 
    { 
        get { return lastDistance; } 
    }

    public int BestDistance
    {
        get { return bestDistance; }
    }

    public int Attemp
    {
        get { return attemp; }
    }

    public int InProgressDistance
    {
        get { return (int)levelManager.TotalDistance; }
    }

    /// <summary>
    /// Only valid after a death, because deathCount - 1 is the index. For example, with
    /// resurrectRate {10, 20}, the first death costs 10 and the second costs 20.
    /// </summary>
    public int GetNextResurrectPrice
    {
        get { return worldProperty.resurrectRate[deathCount - 1]; }
    }
	
	public int Point
	{
		get { return pointcollected; }
	}
    
    public bool IsCanResurrect
    {
        // With two rates, the first and second deaths allow Continue; the third (deathCount 3)
        // goes to Result.
        get { return deathCount <= worldProperty.resurrectRate.Length; }
    }

    public bool IsGameOver
    {
        get { return isGameOver; }
    }

    public bool IsInGameplay { get; private set; }

    public bool IsPaused
    {
        get { return isPaused; }
        set 
        { 
            isPaused = value;

            // A timeScale of 0 freezes physics and deltaTime-driven movement. DelayAction counts
            // unscaled time, so its delays still expire while paused.
            Time.timeScale = isPaused ? 0f : 1f;

            if (isPaused)
            {
                GarnoviaEveryplay.Instance.PauseRecording();   
            }
            else
            {
                GarnoviaEveryplay.Instance.ResumeRecording();
            }
        }
    }

    /// <summary>
    /// Starts true so Update does nothing until BeginGame.
    /// </summary>
    private bool isGameOver = true;

    private GameUIInGame gameUIInGame;

    void Awake()
    {
        Singleton<NewGameManager>.Instance = this;
    }

    void Start()
    {
        gameUIInGame = GameUI<GameUIInGame>.Instance;

        // Order matters: SetGameMode reads stageProperty and levelData from SetWorld, and
        // ResetGame needs the levelManager that SetGameMode assigns.
        SetPlane();
        SetWorld();
        SetGameMode();

        ResetGame();
    }

    public void SetWorld ()
    {
        GameData gameData = Singleton<GameData>.Instance;

        // Destroy is deferred to the end of the frame, so the old level still exists while the new
        // one is instantiated.
        DestroyChild(layerLevel);
		
        worldProperty = gameData.GetWorld((int)gameData.playerData.WorldID);
        stageProperty = gameData.GetStage(gameData.playerData.StageID.ToString());
		
		GameUI<GameUIInGame>.Instance.RefreshItems(stageProperty.itemKey);
		
        levelData = (InstantiateAsChild(worldProperty.levelData.gameObject, layerLevel, Vector3.zero, Quaternion.identity)).GetComponent<LevelData>();
    }
	
	public void SetGameMode ()
	{
		if (stageProperty.isEndlessMode)
		{
			gameMode = GameMode.Endless;
		}
		else
		{
			gameMode = GameMode.Normal;
		}
		
		// Normal mode passes distance, difficulty percentages and maxPoint to the level and shows
		// the point counter. Endless mode has no point counter.
		if (gameMode == GameMode.Normal)
		{
			levelData.SetupNormal(stageProperty.distance, 
				stageProperty.easyPercentage, 
				stageProperty.normalPercentage,
				stageProperty.hardPercentage, 
				stageProperty.maxPoint);
				
			GameUI<GameUIInGame>.Instance.EnablePointCounter (true);
		}
		
		if (gameMode == GameMode.Endless)
		{
			levelData.SetupEndless();
			GameUI<GameUIInGame>.Instance.EnablePointCounter (false);
		}
		
		levelManager = levelData.level;
	}

    public void ResetGame()
    {
        // Leaves no plane in the scene and isGameOver set to true, so Update stays idle until
        // BeginGame.
        DestroyPlayer();

        gameplayTag.Clear();
        levelManager.Restart();
		
		SetInGameUI(false);
        
        isGameOver = true;
        IsPaused = false;
        IsInGameplay = false;
		
		isFinish = false;
    }

    private void BeginGame ()
    {
        InitPlayer();
        player.Restart();
		
		smoke.PlayParticle();
		
		// Per-stage stats are keyed by a prefix plus levelID, e.g. "BestDistance" followed by the
		// stage's ID.
		bestDistance = Singleton<GameData>.Instance.GetStatus("BestDistance" + stageProperty.levelID, 0);
		attemp = Singleton<GameData>.Instance.GetStatus("Attemp" + stageProperty.levelID, 1);
		
		SetInGameUI(true);
		
		GameUI<GameUIInGame>.Instance.Items(0, stageProperty.maxPoint);
		
        playtime = 0f;
        deathCount = 0;
        coinscollected = 0;
		pointcollected = 0;
        bestFly = 0;

        isGameOver = false;
		IsPaused = false;
        IsInGameplay = true;

		isFinish = false;

        if (levelData.worldAbility != null)
        {
            levelData.worldAbility.OnGameStart();
        }

        SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);
    }

    public void Resurrect()
    {
        // Deducts the coins before reviving. Because deathCount is kept, the following death uses
        // the next price.
        PayResurrection(GetNextResurrectPrice);
        
        smoke.PlayParticle();
		SetInGameUI(true);
		
        player.Resurrect();

        isGameOver = false;

        SoundManager.UnpauseBGM();
		
		GarnoviaEveryplay.Instance.ResumeRecording();
    }

    public void StartGame()
    {
        AchievementManager.Instance.UpdatePlay(1);
		Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUsed(planeProperty);

        // Mode setup is reapplied before the reset so levelManager matches the current stage's
        // mode.
        SetGameMode();
        ResetGame();
        BeginGame();
		
		GarnoviaEveryplay.Instance.StartRecording();
    }
	
	public void RestartGameFromPause ()
	{
		// Recording stops before the ad. The new round starts only inside the ad callback.
		GarnoviaEveryplay.Instance.StopRecording();

        OnPlayerSurrender();
		
		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(() => {
			SetGameMode();
			ResetGame();
			BeginGame();
			
			GarnoviaEveryplay.Instance.StartRecording();
		});
	}
	
    public void RestartGameFromFinish()
    {
        AchievementManager.Instance.UpdatePlay(1);
		Singleton<GameAnalyticsManager>.Instance.PlayerPlaneUsed(planeProperty);
		
		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(() => {
			SetGameMode();
			ResetGame();
			BeginGame();
			
			GarnoviaEveryplay.Instance.StartRecording();
		});
    }

    public void ExitFromGame()
    {
        if (levelData.worldAbility != null)
        {
            // Exiting returns to the idle reset state after the ad without starting a new round.
            levelData.worldAbility.OnGameEnd();
        }

		Singleton<GameControl>.Instance.ChartboostsShowAdsInGame(() => {
			ResetGame();
			
			SoundManager.PlayBGM("Gameplay" + GameOption.OptionBGMID);
		});
    }

    public void SetPlane()
    {
        int id = (int)Singleton<GameData>.Instance.playerData.PlaneID;

        // There is no break, so the last matching plane wins. With no match, planeProperty keeps
        // its previous value.
        foreach (PlaneProperty plane in Singleton<GameData>.Instance.planeData.planeProperty)
        {
            if (plane.planeID == id)
            {
                planeProperty = plane;
            }
        }
    }

    public void InitPlayer()
    {
        player = (InstantiateAsChild(planeProperty.plane.gameObject, layerPlayer, Vector3.zero, Quaternion.identity)).GetComponent<PlaneControl>();
		// The smoke is placed 0.4 units back on z relative to its layer.
		smoke = (InstantiateAsChild(planeProperty.smoke.gameObject, layerSmoke, Vector3.back*0.4f, Quaternion.identity)).GetComponent<PlaneParticles>();
    }

    public void DestroyPlayer()
    {
        DestroyChild(layerPlayer);
        DestroyChild(layerSmoke);
    }
	
	void SetInGameUI(bool isShow)
	{
		if (isShow)
		{
			positionLine.Show(bestDistance);
			
			// The attempt text is shown only in Normal mode; the position line shows in both
			// modes.
			if (gameMode == GameMode.Normal)
			{
				ingameText.Show(attemp);
			}
		}
		else
		{
			positionLine.Hide();
			ingameText.Hide();
		}
	}

    public void PayResurrection(int num = 1)
    {
        AchievementManager.Instance.UpdateBuy(num);
		
        PlayerData pd = Singleton<GameData>.Instance.playerData;

        // Coins are deducted and saved at once, so the cost persists even if the round is
        // abandoned.
        pd.Coins -= num;
        Singleton<GameData>.Instance.Save();
    }
	
	public void CollectCoin ()
	{
        if (levelData.worldAbility != null)
        {
            levelData.worldAbility.OnCoinCollect();
        }

		GameObject cce = Instantiate(coinEffect.gameObject, player.transform.position, Quaternion.identity) as GameObject;
		cce.GetComponent<CoinEffect>().Set(1);

        coinscollected++;
		
		Singleton<GameData>.Instance.AddCoin (1);
		Singleton<GameData>.Instance.Save();
	}
	
	public void CollectPoint ()
	{
        if (levelData.worldAbility != null)
        {
            levelData.worldAbility.OnPointCollect();
        }

		pointcollected++;
		// Keeps the level's remaining-item count in step with the points collected.
		levelData.itemLeft--;
		GameUI<GameUIInGame>.Instance.Items(pointcollected, stageProperty.maxPoint);
	}

    private void CheckDistance()
    {
        // Negative distances clamp to 0 and the int cast truncates, e.g. -3.7 gives 0 and 125.9
        // gives 125.
        lastDistance = (int)Mathf.Clamp(levelManager.TotalDistance, 0, levelManager.TotalDistance);
		
		if (deathCount == 0)
		{
			bestFly = lastDistance;
		}
		
		if (lastDistance > bestDistance)
		{
			bestDistance = lastDistance;
			// A new best is written to the status store right away and persisted by the Save that
			// follows in each caller.
			Singleton<GameData>.Instance.SetStatus("BestDistance"+stageProperty.levelID, bestDistance);
		}
    }

    public void OnPlayerCrash()
    {
        if (levelData.worldAbility != null)
        {
            levelData.worldAbility.OnPlaneCrash();
        }

        GameObject gameObj = InstantiateAsChild(planeProperty.explodeEffect, layerSmoke, player.transform.position, player.transform.rotation);
        // The explosion effect removes itself after 2 seconds.
        Destroy(gameObj, 2f);
		
        isGameOver = true;
        CheckDistance();
		
		smoke.StopParticle();
		
        deathCount++;

		// Crashing and falling do the same bookkeeping. A crash also spawns the explosion, stops
		// recording before Result and pauses BGM inside the delay, while a fall pauses BGM at
		// once.
		Singleton<GameData>.Instance.SetStatus("Attemp" + stageProperty.levelID, attemp + 1);
		Singleton<GameData>.Instance.CheckWorldClear();
		
		Singleton<GameData>.Instance.Save();
		
		// The delayed decision uses unscaled time, so it fires even if the game is paused in the
		// meantime.
		StartCoroutine(DelayAction(0.5f, () =>
		{
			GarnoviaEveryplay.Instance.PauseRecording();

			if (IsCanResurrect)
			{
				Singleton<GameControl>.Instance.Continue();
			}
			else
			{
				GarnoviaEveryplay.Instance.StopRecording();

				Singleton<GameControl>.Instance.Result();
			}
			
			SoundManager.PauseBGM(0.2f);
		}));
		
		// Hides the in-game UI immediately, before the delayed Continue or Result.
		SetInGameUI (false);
    }

    public void OnPlayerFallDead()
    {
        if (levelData.worldAbility != null)
        {
            levelData.worldAbility.OnPlaneFallOff();
        }

        isGameOver = true;
        CheckDistance();
		
		smoke.StopParticle();
		
        deathCount++;

		Singleton<GameData>.Instance.SetStatus("Attemp" + stageProperty.levelID, attemp + 1);
		Singleton<GameData>.Instance.CheckWorldClear();
		
		Singleton<GameData>.Instance.Save();
		
		SoundManager.PauseBGM(0.2f);
		
		StartCoroutine (DelayAction(0.5f, () => {
			GarnoviaEveryplay.Instance.PauseRecording();

			if (IsCanResurrect)
			{
	            Singleton<GameControl>.Instance.Continue();
			}
			else
			{
				GarnoviaEveryplay.Instance.StopRecording();

				Singleton<GameControl>.Instance.Result();
			}
			
		}));
		
		SetInGameUI (false);
    }

    public void OnPlayerTouchFinish()
    {
        // Repeated finish-trigger contacts are handled once. isFinish also stops
        // OnApplicationPause from pausing during the finish sequence.
        if (isFinish)
        {
            return;
        }

        if (levelData.worldAbility != null)
        {
            levelData.worldAbility.OnFinish();
        }

        isFinish = true;
		
        CheckDistance();
        UpdateStatus();
		
		player.StopAudioAfterFinish();
		
		player.finishInvisible = true;
		// After the finish the plane flies on autopilot and the level stops following it.
		player.enableAutoPilot = true;
		
		smoke.Force(true);
		levelManager.isTrackingPlayer = false;
		
		finishfirework.Show();
		
		SetInGameUI (false);
		
		SoundManager.PauseBGM(0.2f);
		
		SoundManager.PlaySFX("FanFare");
		
		// Marks the stage cleared before checking world completion. The world-selection refresh
		// applies now or on its next Show.
		Singleton<GameData>.Instance.SetStageCleared(stageProperty, pointcollected);
		Singleton<GameData>.Instance.CheckWorldClear();
		
		Singleton<GameAnalyticsManager>.Instance.PlayerStageUnlocked(stageProperty);
		
		GameUI<GameUIWorldSelection>.Instance.Refresh();
		
		Singleton<GameControl>.Instance.EnterFinish();
		
		Singleton<GameData>.Instance.Save();
		
		// After 3 seconds, stops recording and shows the finish screen.
		StartCoroutine(DelayAction(3f, () =>
		{
            OnPlayerSurrender();

			Singleton<GameControl>.Instance.ShowFinish();
		}));
    }

    public void OnPlayerSurrender()
    {
        GarnoviaEveryplay.Instance.StopRecording();
    }

    public void UpdateStatus()
    {
        // playtime is floored to whole seconds, e.g. 42.8 becomes 42.
        AchievementManager.Instance.UpdateResult(bestFly, lastDistance, coinscollected, deathCount, Mathf.FloorToInt(playtime), gameplayTag);
        GameUI<GameUIAchievements>.Instance.Refresh();

        Singleton<GameAnalyticsManager>.Instance.PlayerWorldPlayed(worldProperty, 
            coinscollected, lastDistance, Mathf.FloorToInt(playtime), deathCount, 1);
        JalnovexChartboost.Instance.ForceCache();
    }

    void Update()
    {
        // Distance and playtime advance only during active play. Resurrect clears isGameOver, so
        // the round's playtime keeps accumulating.
        if (isPaused || isGameOver)
        {
            return;
        }

        gameUIInGame.Distance = InProgressDistance;
        playtime += Time.deltaTime;
    }

    void OnApplicationPause(bool pause)
    {
        // Auto-pauses only mid-round: not after a death, not when already paused and not during
        // the finish sequence.
        if (pause && !IsGameOver && !IsPaused && !isFinish)
        {
            Singleton<GameControl>.Instance.PauseWhenHide();
        }
    }

    IEnumerator DelayAction (float time, System.Action action)
    {
        float cd = 0f;
        // Counts unscaled time and waits until the end of each frame, so the action runs at least
        // one frame later even when time is 0.
        while (cd < time)
        {
            cd += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }

        action();
    }

    private void DestroyChild(Transform parent)
    {
        foreach (Transform child in parent)
        {
            Destroy(child.gameObject);
        }
    }

    private GameObject InstantiateAsChild(GameObject instant, Transform parent, Vector3 position, Quaternion quaternion)
    {
        GameObject gameObject = Instantiate(instant) as GameObject;

        // Parents the object first, then sets local position, rotation and unit scale so the
        // prefab sits relative to its layer.
        gameObject.transform.parent = parent;

        gameObject.transform.localPosition = position;
        gameObject.transform.localRotation = quaternion;
        gameObject.transform.localScale = Vector3.one;

        return gameObject;
    }
	
}
