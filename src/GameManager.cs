/*
 * Runs one round of the flying game on the pattern levels. StartGameSurvivalMode, StartGameQuestMode
 * and StartGameMode (the tutorial) build the player's stage through LevelManager and park the team
 * leader on the hangar runway; PlayGame takes off. The plane's x is the distance flown, the camera
 * and ParallaxControl follow it. Coins, points, fuel, portals and tags are counted into
 * gameplayData and the score. A crash or a fall ends the run after half a second: the tutorial
 * restarts, otherwise GameControl offers a resurrection or moves on to the result. Touching the
 * finish clears a quest stage and shows the finish screen three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalteBex;

public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// How far the camera looks ahead of the plane; the spawners add it to their screen window.
    /// </summary>
    public static float offsetx = 4f;

    public const int TutorialStageID = 10014;

    /// <summary>
    /// Transform Layer
    /// </summary>
    public Transform layerPlayer;
    public LevelManager levelManager;
    public ParallaxControl parallaxControl;

    [SerializeField]
    private NewPlaneController planePrefab;
    [SerializeField]
    private FlyingCoin flyingCoin;

    /// <summary>
    /// In Game UI
    /// </summary>
    [SerializeField]
    private PositionLineController positionLine;
    [SerializeField]
    private InGameText ingameText;
    [SerializeField]
    private FinishFireworks finishFirework;
    [SerializeField]
    private PoolCoinEffect coinEffect;
    [SerializeField]
    private WarpEffect warpEffect;

    /// <summary>
    /// Gameplay Variable
    /// </summary>
    private bool isPaused;
    private bool isGameOver = true;
    private bool isFinish;
    private bool isResultUpdated;
    private int attemp;
    private int portalCount;
    private int fuelCount;
    private float distanceOffset;
    private float teamPixelPower = 1f;
    private float coinDoublerChance;
    private float flyingCoinChance;
    private float scorePerCoinBonus;
    private float scorePerDistanceBonus;
    private GameplayWorldData currentWorldData;
    private GameUIInGame gameUIInGame { get { return GameUI<GameUIInGame>.Instance; } }

    /// <summary>
    /// Game variable
    /// </summary>
    public GameMode gameMode { get; private set; }
    public NewWorldProperty worldProperty { get; private set; }
    public NewStageProperty stageProperty { get; private set; }
    public NewPlaneProperty planeProperty { get; private set; }
    public NewPlaneController plane { get; private set; }
    public GameplayData gameplayData = new GameplayData();
    public List<GameplayWorldData> gameplayWorldData = new List<GameplayWorldData>();
    public Dictionary<string, object> gameplayTag = new Dictionary<string, object>();

    public int NumStartsOfGame { get; set; }
    public int NumberOfResurrections { get; private set; }
    public bool IsTakeOff { get; private set; }
    public bool IsPlaying { get; private set; }
    public bool IsTutorial { get; private set; }
    public int BestScore { get; private set; }
    public int BestDistance { get; private set; }

    public bool IsGameOver
    {
        get { return isGameOver; }
    }

    public bool IsPaused
    {
        get { return isPaused; }
        set
        {
            isPaused = value;
            // A timeScale of 0 freezes physics and deltaTime-driven movement; unscaled delays go on.
            Time.timeScale = isPaused ? 0f : 1f;
            if (isPaused)
                GarnoviaEveryplay.Instance.PauseRecording();
            else
                GarnoviaEveryplay.Instance.ResumeRecording();
        }
    }

    public int Point
    {
        get { return gameplayData.pointCollected; }
    }

    public int LastDistance
    {
        get { return gameplayData.distance; }
    }

    public int InProgressDistance
    {
        get { return plane == null ? 0 : Mathf.Max(0, Mathf.FloorToInt(plane.transform.position.x + distanceOffset)); }
    }

    public float Score
    {
        get
        {
            float score = gameplayData.distance * DataList.ScorePerUnit * (1f + scorePerDistanceBonus / 100f)
                + gameplayData.coinsCollected * DataList.ScorePerCoin * (1f + scorePerCoinBonus / 100f)
                + portalCount * DataList.ScorePerPortal + fuelCount * DataList.ScorePerFuelTank;
            return score * teamPixelPower;
        }
    }

    void Awake()
    {
        Singleton<GameManager>.Instance = this;
    }

    void Start()
    {
        // The hangar stands behind the menu unless a round was already started.
        if (plane == null)
            StartGameBlank();
    }

    //-----------------
    //  START A ROUND
    //-----------------

    /// <summary>
    /// The player's stage if it is a survival one, else the team leader's survival stage.
    /// </summary>
    public void StartGameSurvivalMode()
    {
        IsTutorial = false;
        SetPlane();
        NewStageProperty stage = PlayerStageProperty();
        if (stage == null || stage.StageGameMode != GameMode.Survival)
            stage = Singleton<GameData>.Instance.FindStageProperty(x => x.StageID == planeProperty.SurvivalStageID);
        StartStage(stage);
    }

    public void StartGameQuestMode()
    {
        IsTutorial = false;
        StartStage(PlayerStageProperty());
    }

    /// <summary>
    /// The tutorial stage, which GameControl.TutorialStart has set as the player's stage.
    /// </summary>
    public void StartGameMode()
    {
        IsTutorial = true;
        StartStage(PlayerStageProperty());
    }

    public void RestartGameFromResult()
    {
        Restart();
    }

    public void RestartGameFromPause()
    {
        OnPlayerExitGameplay();
        Restart();
    }

    private void Restart()
    {
        if (IsTutorial)
            StartGameMode();
        else if (gameMode == GameMode.Survival)
            StartGameSurvivalMode();
        else
            StartGameQuestMode();
    }

    private NewStageProperty PlayerStageProperty()
    {
        return Singleton<GameData>.Instance.FindStageProperty(x => x.StageID == (int)Singleton<PlayerDataManager>.Instance.playerData.Stage);
    }

    public void ExitGameFromPause()
    {
        OnPlayerExitGameplay();
        ExitFromGame();
    }

    /// <summary>
    /// The hangar with the team leader on it and no stage, as the flight-team panels show it.
    /// </summary>
    public void StartGameBlank()
    {
        ResetGame();
        SetPlane();
        SetWorld(PlayerStageProperty());
        levelManager.StartBlank();
        InitPlayer(planePrefab.transform.localPosition);
    }

    /// <summary>
    /// Back from the flight team to the start of the chosen stage.
    /// </summary>
    public void StartInPlaneSelection()
    {
        Restart();
    }

    public void PlayGame()
    {
        if (IsTakeOff || plane == null)
            return;

        IsTakeOff = true;
        plane.IsOnControl = true;
        plane.Launch();
        ingameText.Hide();
        if (IsTutorial)
            GameUI<GameUITutorial>.Instance.Hide();
        AchievementManager.Instance.UpdatePlay(1);
        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnGameStart();
        GarnoviaEveryplay.Instance.StartRecording();
    }

    /// <summary>
    /// Builds the stage and parks the plane on the hangar runway; the round is on, the plane waits
    /// for PlayGame.
    /// </summary>
    private void StartStage(NewStageProperty stage)
    {
        ResetGame();
        SetPlane();
        SetWorld(stage);
        gameMode = stage.StageGameMode;
        if (gameMode == GameMode.Quest)
            levelManager.StartQuest(stage);
        else
            levelManager.StartSurvival(stage, DataList.WorldChangeDistance);
        InitPlayer(planePrefab.transform.localPosition);
        isGameOver = false;
        IsPlaying = true;
        plane.SetupFuel(!IsTutorial, DataList.Gameplay_Fuel + TeamAttribute(PlaneAttributeType.FuelPerTank));
        SpawnFlyingCoin();

        PlayerStage ps = null;
        if (Singleton<GameData>.Instance.GetPlayerStage(ref ps, stage.StageID))
        {
            BestScore = ps.BestScore;
            BestDistance = ps.BestDistance;
        }
        PlayerStatus attempStatus = null;
        attemp = Singleton<GameData>.Instance.GetPlayerStatus(ref attempStatus, "Attemp" + stage.StageID) ? (int)attempStatus.Value : 1;

        SetInGameUI(true);
        SoundManager.PlayBGM("Gameplay" + Singleton<GameOption>.Instance.optionProperty.OptionBGMID);
    }

    private void SetWorld(NewStageProperty stage)
    {
        stageProperty = stage;
        worldProperty = Singleton<GameData>.Instance.FindWorldProperty(x => x.WorldID == stage.UsingWorldID);
        currentWorldData = new GameplayWorldData { worldID = worldProperty.WorldID };
        gameplayWorldData.Add(currentWorldData);
    }

    /// <summary>
    /// The team leader flies; the whole team's pixel power and attributes count.
    /// </summary>
    private void SetPlane()
    {
        PlayerSaveData pd = Singleton<PlayerDataManager>.Instance.playerData;
        PlayerPlane leader = pd.PlaneList.Find(x => x.ID == pd.GetFirstPlane());
        planeProperty = Singleton<GameData>.Instance.FindPlaneProperty(x => x.PlaneID == leader.PlaneID);
        teamPixelPower = 0f;
        TeamPlanes().ForEach(x => teamPixelPower += (float)x.PixelPower);
        coinDoublerChance = TeamAttribute(PlaneAttributeType.CoinDoublerChance);
        flyingCoinChance = TeamAttribute(PlaneAttributeType.FlyingCoinChance);
        scorePerCoinBonus = TeamAttribute(PlaneAttributeType.ScorePerCoin);
        scorePerDistanceBonus = TeamAttribute(PlaneAttributeType.ScorePerDistance);
    }

    private List<PlayerPlane> TeamPlanes()
    {
        PlayerSaveData pd = Singleton<PlayerDataManager>.Instance.playerData;
        return pd.PlaneList.FindAll(x => x.ID != null && pd.PlaneTeam.Contains(x.ID));
    }

    private float TeamAttribute(PlaneAttributeType type)
    {
        float sum = 0f;
        TeamPlanes().ForEach(x => sum += x.CalculateAttributeChance(type));
        return sum;
    }

    private void InitPlayer(Vector3 position)
    {
        DestroyPlayer();
        plane = planePrefab.InstantiateAsChildLocal<NewPlaneController>(layerPlayer);
        plane.Initialize(planeProperty, 1f + TeamAttribute(PlaneAttributeType.FuelEfficiency) / 100f);
        plane.transform.localPosition = position;
        parallaxControl.parallaxPosition = plane.transform.position.x;
        parallaxControl.ForceUpdate();
        UpdateCamera();
    }

    private void DestroyPlayer()
    {
        if (plane != null)
            Destroy(plane.gameObject);
        plane = null;
    }

    /// <summary>
    /// Back to an idle state: no plane, nothing counted, not paused.
    /// </summary>
    public void ResetGame()
    {
        StopAllCoroutines();
        DestroyPlayer();
        gameplayTag.Clear();
        gameplayData = new GameplayData();
        gameplayWorldData.Clear();
        NumberOfResurrections = 0;
        portalCount = 0;
        fuelCount = 0;
        distanceOffset = 0f;
        isGameOver = true;
        isFinish = false;
        isResultUpdated = false;
        IsTakeOff = false;
        IsPlaying = false;
        IsPaused = false;
        if (flyingCoin != null)
            flyingCoin.gameObject.SetActive(false);
        SetInGameUI(false);
    }

    public void ExitFromGame()
    {
        if (worldProperty != null && worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnGameEnd();
        GarnoviaEveryplay.Instance.StopRecording();
        StartGameBlank();
    }

    void SetInGameUI(bool isShow)
    {
        if (isShow)
        {
            positionLine.ClearDistance();
            positionLine.AddDistance(DistancePositionType.BestDistance, BestScore, BestDistance, string.Empty);
            positionLine.SortDistance();
            positionLine.Show();
            ingameText.Show(attemp);
            gameUIInGame.EnablePointCounter(gameMode == GameMode.Quest);
            gameUIInGame.EnableGoalDistanceLeft(gameMode == GameMode.Quest);
            gameUIInGame.EnableScoreCounter(gameMode == GameMode.Survival);
            gameUIInGame.EnableBestScore(gameMode == GameMode.Survival);
            gameUIInGame.EnableBestDistanceLeft(gameMode == GameMode.Survival && BestDistance > 0);
            gameUIInGame.EnableFuel(!IsTutorial);
            gameUIInGame.RefreshItems(stageProperty.StageItemKey);
            gameUIInGame.SetTeamPixelPower(teamPixelPower);
            gameUIInGame.BestScore(BestScore);
            UpdateInGameUI();
        }
        else
        {
            positionLine.Hide();
            ingameText.Hide();
        }
    }

    //-----------------
    //  IN FLIGHT
    //-----------------

    void Update()
    {
        if (plane == null)
            return;

        UpdateCamera();
        if (isPaused || isGameOver || isFinish || !IsTakeOff)
            return;

        gameplayData.distance = InProgressDistance;
        gameplayData.playtime += Time.deltaTime;
        currentWorldData.playtime += Time.deltaTime;
        UpdateInGameUI();
    }

    /// <summary>
    /// The camera and the parallax layers follow the plane's x; the screen stays centred on y = 0.
    /// </summary>
    private void UpdateCamera()
    {
        if (IsTakeOff && !isFinish && !plane.IsCrashed)
            parallaxControl.parallaxPosition = plane.transform.position.x;
        Camera cam = Camera.main;
        if (cam != null)
            cam.transform.position = new Vector3(parallaxControl.parallaxPosition + offsetx, 0f, cam.transform.position.z);
    }

    private void UpdateInGameUI()
    {
        gameUIInGame.Distance(gameplayData.distance);
        gameUIInGame.Score(Mathf.RoundToInt(Score));
        gameUIInGame.Items(gameplayData.pointCollected, stageProperty.StagePoints[stageProperty.StagePoints.Length - 1]);
        gameUIInGame.GoalDistanceLeft(Mathf.Max(0f, levelManager.PatternDistance - gameplayData.distance));
        gameUIInGame.BestDistanceLeft(Mathf.Max(0f, BestDistance - gameplayData.distance));
        gameUIInGame.Fuel(plane.GetFuelPercentage());
        GameUI<GameUICurrency>.Instance.RefreshIngame(gameplayData.coinsCollected);
    }

    public void SetPlayerTag(string key, object value)
    {
        gameplayTag[key] = value;
    }

    public object GetPlayerTag(string key, object defaultValue)
    {
        object value;
        return gameplayTag.TryGetValue(key, out value) ? value : defaultValue;
    }

    /// <summary>
    /// Run coins go to the wallet only when the result is left (GameControl.ExitGameFromResult).
    /// The team's coin doubler chance may double a pickup.
    /// </summary>
    public void CollectCoin(int amount)
    {
        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnCoinCollect();
        if (Random.Range(0f, 100f) < coinDoublerChance)
            amount *= 2;
        gameplayData.coinsCollected += amount;
        currentWorldData.coins += amount;
        if (plane != null)
            coinEffect.Emit(plane.transform.position, amount);
    }

    public void CollectPoint()
    {
        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnPointCollect();
        gameplayData.pointCollected++;
    }

    public void CollectFuel()
    {
        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnFuelCollect();
        fuelCount++;
        plane.AddFuel(DataList.Gameplay_FuelTankAmount);
    }

    /// <summary>
    /// A portal at the end of a survival segment: the run jumps ahead by WorldJumpDistance into
    /// another world's survival stage, with some fuel refilled.
    /// </summary>
    public void OnPlayerTouchNextSurvival()
    {
        if (isGameOver || warpEffect.IsShowing)
            return;

        List<NewStageProperty> stages = Singleton<GameData>.Instance.stageData.StageList.FindAll(x => x.StageGameMode == GameMode.Survival && !x.IsEvent);
        List<NewStageProperty> others = stages.FindAll(x => x.UsingWorldID != worldProperty.WorldID);
        NewStageProperty next = JalnovexTools.RandomObject(others.Count > 0 ? others : stages);
        float refill = plane.fuelTankAmount * DataList.Gameplay_FuelPercentRefillThroughPortal;
        Singleton<GameAnalyticsManager>.Instance.TriggerPortalJump(Singleton<GameData>.Instance.FindWorldProperty(x => x.WorldID == next.UsingWorldID), InProgressDistance, InProgressDistance + (int)DataList.WorldJumpDistance, refill);

        portalCount++;
        currentWorldData.distance = InProgressDistance - gameplayWorldData.FindAll(x => x != currentWorldData).ConvertAll(x => x.distance).Sum();
        distanceOffset += DataList.WorldJumpDistance;
        plane.AddFuel(refill);
        plane.InvulnerableTime(1f);
        SoundManager.PlaySFX("Portal");
        warpEffect.Show(() =>
        {
            SetWorld(next);
            levelManager.StartNextSurvival(next, DataList.WorldChangeDistance, parallaxControl.parallaxPosition);
            if (worldProperty.WorldAbility != null)
                worldProperty.WorldAbility.OnNextWorld();
            SpawnFlyingCoin();
            SoundManager.PlaySFX("StageChange1");
            warpEffect.Hide();
        });
    }

    /// <summary>
    /// With the team's flying coin chance, a flying coin starts ahead of the plane.
    /// </summary>
    private void SpawnFlyingCoin()
    {
        if (flyingCoin == null || Random.Range(0f, 100f) >= flyingCoinChance)
            return;
        flyingCoin.transform.position = new Vector3(parallaxControl.parallaxPosition + DataList.Gameplay_FlyingCoinSpawn, 0f, 0f);
        flyingCoin.gameObject.SetActive(true);
        flyingCoin.Set(true);
    }

    //-----------------
    //  END OF A RUN
    //-----------------

    public void OnPlayerCrash()
    {
        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnPlaneCrash();
        OnPlayerDead(false);
    }

    public void OnPlayerFallDead()
    {
        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnPlaneFallOff();
        OnPlayerDead(true);
    }

    /// <summary>
    /// Crashing and falling do the same bookkeeping; after half a second the tutorial restarts,
    /// a run with resurrections left is offered one, and any other goes on to the result.
    /// </summary>
    private void OnPlayerDead(bool isOutOfScreen)
    {
        if (isGameOver)
            return;

        isGameOver = true;
        gameplayData.crashCount++;
        CheckDistance();
        SendDeathAnalytics(isOutOfScreen);

        PlayerStatus attempStatus = null;
        if (!Singleton<GameData>.Instance.GetPlayerStatus(ref attempStatus, "Attemp" + stageProperty.StageID))
        {
            attempStatus = new PlayerStatus { StatusID = "Attemp" + stageProperty.StageID, Value = attemp };
            Singleton<GameData>.Instance.AddPlayerStatus(attempStatus);
        }
        attempStatus.Value = attemp + 1;
        Singleton<PlayerDataManager>.Instance.Save();

        SoundManager.PauseBGM(0.2f);
        SetInGameUI(false);
        StartCoroutine(JalnovexTools.DelayAction(0.5f, () =>
        {
            GarnoviaEveryplay.Instance.PauseRecording();
            if (IsTutorial)
            {
                Singleton<GameData>.Instance.SetSessionValue("TutorialRestart", true);
                Singleton<GameControl>.Instance.TutorialResult();
            }
            else if (NumberOfResurrections < DataList.ResurrectionMaxTimes)
            {
                Singleton<GameControl>.Instance.Resurrection(NumberOfResurrections);
            }
            else
            {
                Singleton<GameControl>.Instance.ShowResultExperience();
            }
        }));
    }

    private void SendDeathAnalytics(bool isOutOfScreen)
    {
        bool isOutOfFuel = plane.isConsumeFuel && plane.fuelAmount <= 0f;
        if (gameMode == GameMode.Survival)
            Singleton<GameAnalyticsManager>.Instance.GameplayTriggerSurvivalDeath(planeProperty, worldProperty, gameplayData, plane.crashBlockName, isOutOfScreen, false, isOutOfFuel, plane.crashPos.x, plane.crashPos.y);
        else
            Singleton<GameAnalyticsManager>.Instance.GameplayTriggerLevelDeath(planeProperty, worldProperty, gameplayData, plane.crashBlockName, isOutOfScreen, false, isOutOfFuel, plane.crashPos.x, plane.crashPos.y, Mathf.Max(0, (int)levelManager.PatternDistance - gameplayData.distance));
    }

    /// <summary>
    /// Keeps the distance, best distance and best score of the run on the stage record, and the
    /// flight experience the team earns with it.
    /// </summary>
    private void CheckDistance()
    {
        gameplayData.distance = InProgressDistance;
        gameplayData.bestDistance = Mathf.Max(gameplayData.bestDistance, gameplayData.distance);
        currentWorldData.distance = gameplayData.distance - gameplayWorldData.FindAll(x => x != currentWorldData).ConvertAll(x => x.distance).Sum();

        PlayerStage ps = null;
        if (!Singleton<GameData>.Instance.GetPlayerStage(ref ps, stageProperty.StageID))
        {
            ps = new PlayerStage { StageID = stageProperty.StageID, Stars = -1, BestDistance = 0, IsNew = false };
            Singleton<GameData>.Instance.AddPlayerStage(ps);
        }
        int score = Mathf.RoundToInt(Score);
        if (gameplayData.distance > ps.BestDistance)
            ps.BestDistance = gameplayData.distance;
        if (score > ps.BestScore)
        {
            ps.BestScore = score;
            if (gameMode == GameMode.Survival)
                Singleton<GameData>.Instance.UpdatePlayerScoreLeaderboard(score);
        }
        BestScore = ps.BestScore;
        BestDistance = ps.BestDistance;

        // Experience rate grows from LowEnd to HighEnd per second over a session's length; the
        // distance that earns it is capped by DistancePerSecondCap.
        float capped = Mathf.Min(gameplayData.distance, gameplayData.playtime * DataList.DistancePerSecondCap);
        float rate = Mathf.Lerp(DataList.LowEnd, DataList.HighEnd, Mathf.Clamp01(gameplayData.playtime / DataList.Interval));
        int xp = Mathf.RoundToInt(rate * capped / DataList.DistancePerSecondCap + DataList.CoinCoefficient * gameplayData.coinsCollected);
        TeamPlanes().ForEach(x => x.FlightXP = xp);
    }

    public void Resurrect()
    {
        NumberOfResurrections++;
        float fuel = plane.fuelTankAmount;
        InitPlayer(new Vector3(plane.transform.localPosition.x, 0f, 0f));
        plane.transform.rotation = Quaternion.Euler(0f, 0f, 15f);
        plane.SetupFuel(!IsTutorial, fuel);
        plane.IsResurrected = true;
        plane.InvulnerableTime(3f);
        plane.IsOnControl = true;
        plane.Launch();
        isGameOver = false;
        SetInGameUI(true);
        ingameText.Hide();
        SoundManager.UnpauseBGM();
        GarnoviaEveryplay.Instance.ResumeRecording();
    }

    public void OnPlayerTouchFinish()
    {
        // Repeated finish-trigger contacts are handled once.
        if (isFinish || isGameOver || !IsTakeOff)
            return;

        if (worldProperty.WorldAbility != null)
            worldProperty.WorldAbility.OnFinish();

        isFinish = true;
        CheckDistance();

        plane.StopPlaneSound();
        plane.IsFinishInvulnerable = true;
        // After the finish the plane flies on autopilot and the level stops following it.
        plane.OnStartRot = true;
        plane.IsAutoPilot = true;
        plane.IsOnControl = true;
        finishFirework.Show();
        SetInGameUI(false);
        SoundManager.PauseBGM(0.2f);
        SoundManager.PlaySFX("FanFare");

        if (IsTutorial)
        {
            Singleton<GameControl>.Instance.FinishTutorial();
            return;
        }

        Singleton<GameData>.Instance.SetStageCleared(stageProperty, gameplayData.pointCollected, gameplayData.distance);
        GameUI<GameUIStageSelection>.Instance.toggleUpdate = true;
        Singleton<GameControl>.Instance.EnterFinish();
        Singleton<PlayerDataManager>.Instance.Save();

        StartCoroutine(JalnovexTools.DelayAction(3f, () =>
        {
            GarnoviaEveryplay.Instance.StopRecording();
            Singleton<GameControl>.Instance.ShowFinish();
        }));
    }

    private void OnPlayerExitGameplay()
    {
        if (!IsTakeOff || isResultUpdated)
            return;
        CheckDistance();
        Singleton<MissionManager>.Instance.CheckOnPlayerExitGameplay(stageProperty, planeProperty, worldProperty, gameplayData);
        UpdateResult();
    }

    /// <summary>
    /// Once per run, when its result or finish is shown: missions and achievements take the run.
    /// </summary>
    public void UpdateAchievement()
    {
        if (isResultUpdated)
            return;
        if (isFinish)
            Singleton<MissionManager>.Instance.CheckOnPlayerFinish(stageProperty, planeProperty, worldProperty, gameplayData);
        else
            Singleton<MissionManager>.Instance.CheckOnPlayerCrash(stageProperty, planeProperty, worldProperty, gameplayData);
        UpdateResult();
    }

    private void UpdateResult()
    {
        isResultUpdated = true;
        Singleton<MissionManager>.Instance.CheckAllMissionSuccessful();
        Singleton<MissionManager>.Instance.CheckAllMissionProgress();
        // The run's totals go with the first world; each further world adds only its own part.
        for (int i = 0; i < gameplayWorldData.Count; i++)
            Singleton<AchievementManager>.Instance.UpdateResult(i == 0 ? gameplayData : new GameplayData(), gameplayWorldData[i], i == 0 ? gameplayTag : null);
        Singleton<PlayerDataManager>.Instance.Save();
    }

    void OnApplicationPause(bool pause)
    {
        // Auto-pauses only mid-round: not after a death, not when already paused.
        if (pause && !IsGameOver && !IsPaused && !isFinish)
            Singleton<GameControl>.Instance.PauseWhenHide();
    }
}
