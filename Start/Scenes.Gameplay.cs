// The game scene's gameplay part: the update drivers, the camera, GameManager with LevelManager, its
// layers, spawners and ParallaxControl, and the in-run effects; and the gameplay prefabs: the plane
// with its colliders and the pattern blocks under the resourceBlockPath names the stage data gives.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    const float BlockWidth = 24f, HangarWidth = 16f;
    static NewPlaneController planeTemplate;
    static PlaneParticle smokeTemplate, explosionTemplate;
    static GameObject fireworkTemplate;
    static UnityToolbag.SpriteFrameAnimation flyingAnimation;

    static partial void RegisterPrefabs()
    {
        flyingAnimation = ScriptableObject.CreateInstance<UnityToolbag.SpriteFrameAnimation>();
        flyingAnimation.name = NewPlaneController.ANIM_FLYING;
        flyingAnimation.loop = true;
        smokeTemplate = Particle(EngineHost.CreatePrefab("Smoke"));
        explosionTemplate = Particle(EngineHost.CreatePrefab("Explosion"));
        fireworkTemplate = Particle(EngineHost.CreatePrefab("Firework")).gameObject;
        planeTemplate = PlanePrefab();

        // The world's own blocks: hangar with its runway, blank, next segment, finish; scenery.
        PatternBlock hangar = Block("Patterns/Hangar", HangarWidth, false);
        Box("Runway", hangar.transform, new Vector2(0f, -3.25f), new Vector2(HangarWidth, 0.5f), false, "Runway");
        Ground(Block("Patterns/Blank", HangarWidth, false));
        PatternBlock next = Ground(Block("Patterns/Next", HangarWidth, false));
        BoxCollider2D portal = Box("NextLine", next.transform, Vector2.zero, new Vector2(1f, 10f), true, "Untagged");
        Set(portal.gameObject.AddComponent<NextLine>(), "portalInside", Child("PortalInside", portal.transform, Vector3.zero).transform);
        PatternBlock finish = Ground(Block("Patterns/Finish", HangarWidth, false));
        Box("FinishLine", finish.transform, new Vector2(-4f, 0f), new Vector2(1f, 10f), true, "Untagged").gameObject.AddComponent<FinishLine>();
        Block("Patterns/Background", 32f, false);
        Block("Patterns/Foreground", 32f, false);

        // Stage patterns: three coins, a point and a fuel at mid height, one obstacle each; the
        // fourth is the special one survival puts after three normal ones.
        Pattern("Patterns/Pattern1", false).obstacles.Add(Obstacle<ObstacleRotator>("Pillar", 1, new Vector2(8f, -3.5f), new Vector2(1.5f, 3f)));
        PatternBlock p2 = Pattern("Patterns/Pattern2", false);
        ObstacleMove move = Obstacle<ObstacleMove>("Ceiling", 2, new Vector2(8f, 3.5f), new Vector2(1.5f, 3f));
        move.movePoints = new[] { new ObstacleMovePoint { position = new Vector2(8f, 3.5f), time = 1f }, new ObstacleMovePoint { position = new Vector2(8f, 4f), time = 1f } };
        p2.obstacles.Add(move);
        PatternBlock p3 = Pattern("Patterns/Pattern3", false);
        ObstacleBlink blink = Obstacle<ObstacleBlink>("Blinker", 3, new Vector2(8f, 0f), new Vector2(0.1f, 0.1f));
        blink.gameObject.tag = "Untagged"; // only its spike is deadly
        blink.isActiveFirst = true;
        blink.gameobj = new[] { Box("Spike", blink.transform, new Vector2(0f, -3.5f), new Vector2(1.5f, 2f), true, "Ground").gameObject };
        p3.obstacles.Add(blink);
        PatternBlock p4 = Pattern("Patterns/Pattern4", true);
        ObstacleTag tag = Obstacle<ObstacleTag>("EscapeZone", 4, new Vector2(8f, 0f), new Vector2(1f, 10f));
        tag.gameObject.tag = "Untagged";
        tag.key = "EscapeLasers"; tag.isIntValue = true; tag.intValue = 1; tag.isIncreasement = true;
        p4.obstacles.Add(tag);
        p4.obstacles.Add(Obstacle<ObstacleRotator>("Pillar", 4, new Vector2(4f, -3.5f), new Vector2(1.5f, 3f)));
    }

    static partial void GameGameplay()
    {
        FillWorldsAndPlanes();
        if (Object.FindObjectOfType<JalnovexUpdate>() == null)
        {
            GameObject drivers = new GameObject("JalnovexUpdate");
            drivers.AddComponent<JalnovexUpdate>();
            drivers.AddComponent<JalnovexFixedUpdate>();
            drivers.AddComponent<JalnovexLateUpdate>();
        }
        Camera cam = Camera.main;
        if (cam == null)
        {
            cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            cam.orthographicSize = 5f;
            cam.transform.position = new Vector3(GameManager.offsetx, 0f, -10f);
        }

        // Level layers: obstacles stay put, background and foreground follow the camera in part.
        GameObject level = Hidden("Level");
        ParallaxElement obstacles = Layer("LayerObstacle", level.transform, 0f, out PatternSpawnerList obstacleSpawner);
        ParallaxElement background = Layer("LayerBackground", level.transform, 0.5f, out PatternSpawnerLoop backgroundSpawner);
        ParallaxElement foreground = Layer("LayerForeground", level.transform, 0.2f, out PatternSpawnerLoop foregroundSpawner);
        LevelManager levelManager = level.AddComponent<LevelManager>();
        levelManager.layerObstacle = obstacles.transform;
        levelManager.layerBackground = background.transform;
        levelManager.layerForeground = foreground.transform;
        levelManager.spawnerObstacles = levelManager.spawnerObstaclesList = obstacleSpawner;
        levelManager.spawnerBackground = backgroundSpawner;
        levelManager.spawnerForeground = foregroundSpawner;
        ParallaxControl parallax = level.AddComponent<ParallaxControl>();
        Set(parallax, "parallaxList", new[] { obstacles, background, foreground });

        GameObject root = Hidden("GameManager");
        GameManager gm = root.AddComponent<GameManager>();
        levelManager.gameManager = gm;
        gm.levelManager = levelManager;
        gm.parallaxControl = parallax;
        gm.layerPlayer = Child("LayerPlayer", root.transform, Vector3.zero).transform;
        Set(gm, "planePrefab", planeTemplate);
        Set(gm, "flyingCoin", FlyingCoinObject(root.transform));
        Set(gm, "positionLine", PositionLines(root.transform));
        InGameText text = Child("InGameText", cam.transform, new Vector3(0f, 2f, 10f)).AddComponent<InGameText>();
        Set(text, "LCK_Attemp", Text("Attemp", text.transform));
        Set(text, "LCK_LevelStart", Text("LevelStart", text.transform));
        Set(gm, "ingameText", text);
        FinishFireworks fireworks = Child("FinishFireworks", cam.transform, new Vector3(0f, 0f, 10f)).AddComponent<FinishFireworks>();
        Set(fireworks, "fireworkList", new[] { fireworkTemplate });
        Set(gm, "finishFirework", fireworks);
        PoolCoinEffect pool = Child("PoolCoinEffect", root.transform, Vector3.zero).AddComponent<PoolCoinEffect>();
        pool.list = new List<CoinEffect>();
        for (int i = 0; i < 3; i++)
        {
            TextMesh mesh = Text("CoinEffect" + i, pool.transform).GetComponent<TextMesh>();
            CoinEffect effect = mesh.gameObject.AddComponent<CoinEffect>();
            Set(effect, "tMesh", mesh);
            Set(effect, "popupText", mesh.GetComponent<LocalizationNode>());
            mesh.gameObject.SetActive(false);
            pool.list.Add(effect);
        }
        Set(gm, "coinEffect", pool);
        WarpEffect warp = Child("WarpEffect", cam.transform, new Vector3(0f, 0f, 10f)).AddComponent<WarpEffect>();
        GameObject top = Child("Top", warp.transform, Vector3.zero), bottom = Child("Bottom", warp.transform, Vector3.zero);
        top.SetActive(false); bottom.SetActive(false);
        Set(warp, "objTop", top); Set(warp, "objBottom", bottom);
        Set(warp, "tTop", top.transform); Set(warp, "tBottom", bottom.transform);
        Set(gm, "warpEffect", warp);
        level.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>The plane's position while a run is on (a round started, not in the menu's hangar), else null.</summary>
    static string PlanePositionLine()
    {
        GameManager gm = Singleton<GameManager>.Instance;
        if (gm == null || !gm.IsPlaying || gm.plane == null) return null;
        Vector3 pos = gm.plane.transform.position;
        return string.Format(CultureInfo.InvariantCulture, "plane {0:0.00} {1:0.00} distance {2} coins {3} fuel {4:0}%{5}", pos.x, pos.y,
            gm.gameplayData.distance, gm.gameplayData.coinsCollected, gm.plane.GetFuelPercentage() * 100f, gm.IsTakeOff ? "" : " (on the runway)");
    }

    // The world and plane tables hold no scene objects: their blocks, particles and skins are the prefabs above.
    static void FillWorldsAndPlanes()
    {
        WorldData worlds = Resources.Load<WorldData>("Data/WorldData");
        if (worlds != null)
            foreach (NewWorldProperty w in worlds.WorldList)
            {
                w.WorldHangar = Element(w.WorldHangar, "Patterns/Hangar", 100);
                w.WorldBlank = Element(w.WorldBlank, "Patterns/Blank", 101);
                w.WorldNext = Element(w.WorldNext, "Patterns/Next", 102);
                w.WorldFinish = Element(w.WorldFinish, "Patterns/Finish", 103);
                if (w.WorldBackground == null || w.WorldBackground.Count == 0) w.WorldBackground = new List<WorldElement> { Element(null, "Patterns/Background", 104) };
                if (w.WorldForeground == null || w.WorldForeground.Count == 0) w.WorldForeground = new List<WorldElement> { Element(null, "Patterns/Foreground", 105) };
            }
        PlaneData planes = Resources.Load<PlaneData>("Data/PlaneData");
        if (planes != null && planes.PlaneList != null)
            foreach (NewPlaneProperty p in planes.PlaneList)
            {
                if (p.skinAnimations == null || p.skinAnimations.Length == 0) p.skinAnimations = new[] { flyingAnimation };
                if (p.smokeParticle == null) p.smokeParticle = smokeTemplate;
                if (p.explosionParticle == null) p.explosionParticle = explosionTemplate;
            }
    }

    static WorldElement Element(WorldElement e, string path, int id)
    {
        return e != null && e.Block != null ? e : new WorldElement { PatternID = id, Block = Resources.Load<PatternBlock>(path) };
    }

    // ---- the plane: a body collider for the runway, a Player-tagged trigger sensor for the ground and pickups ----

    static NewPlaneController PlanePrefab()
    {
        GameObject p = EngineHost.CreatePrefab("Plane");
        p.transform.localPosition = new Vector3(0f, -2.62f, 0f);
        Rigidbody2D rb = p.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.mass = 0.5f;
        rb.angularDrag = 10f;
        p.AddComponent<CircleCollider2D>().radius = 0.4f;
        EventCollision2D runway = p.AddComponent<EventCollision2D>();
        p.AddComponent<EventCollisionCollider2D>().mEvent = runway;
        GameObject sensor = Child("Sensor", p.transform, Vector3.zero);
        sensor.tag = "Player";
        CircleCollider2D sc = sensor.AddComponent<CircleCollider2D>();
        sc.isTrigger = true;
        sc.radius = 0.35f;
        EventTrigger2D ground = sensor.AddComponent<EventTrigger2D>();
        sensor.AddComponent<EventTriggerCollider2D>().mEvent = ground;

        NewPlaneController plane = p.AddComponent<NewPlaneController>();
        GameObject skin = Child("Skin", p.transform, Vector3.zero);
        Set(plane, "anim", skin.AddComponent<UnityToolbag.SpriteFrameAnimator>());
        Set(plane, "planeLayer", skin.AddComponent<SpriteRenderer>());
        Set(plane, "topLayer", Child("Top", p.transform, Vector3.zero).AddComponent<SpriteRenderer>());
        Set(plane, "bottomLayer", Child("Bottom", p.transform, Vector3.zero).AddComponent<SpriteRenderer>());
        Set(plane, "groundTrigger", ground);
        Set(plane, "runwayCollider", runway);
        Set(plane, "smoke", Particle(Child("Smoke", p.transform, Vector3.zero)));
        Set(plane, "explosion", Particle(Child("Explosion", p.transform, Vector3.zero)));
        Set(plane, "crashSound", Child("CrashSound", p.transform, Vector3.zero).AddComponent<AudioSource>());
        Set(plane, "planeSound", Child("PlaneSound", p.transform, Vector3.zero).AddComponent<AudioSource>());
        return plane;
    }

    static PlaneParticle Particle(GameObject go)
    {
        PlaneParticle particle = go.AddComponent<PlaneParticle>();
        particle.particles = new List<ParticleSystem> { Child("Particle", go.transform, Vector3.zero).AddComponent<ParticleSystem>() };
        return particle;
    }

    // ---- pattern blocks ----

    static PatternBlock Block(string path, float width, bool special)
    {
        PatternBlock block = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1)).AddComponent<PatternBlock>();
        block.width = width;
        block.isSpecialPattern = special;
        EngineHost.RegisterPrefab(path, block.gameObject);
        return block;
    }

    static PatternBlock Ground(PatternBlock block)
    {
        Box("Ground", block.transform, new Vector2(0f, -4.75f), new Vector2(block.width, 0.5f), true, "Ground");
        return block;
    }

    static PatternBlock Pattern(string path, bool special)
    {
        PatternBlock block = Ground(Block(path, BlockWidth, special));
        for (int i = 0; i < 3; i++)
        {
            PatternCoin coin = Pickup<PatternCoin>("Coin" + i, block, new Vector2(-6f + 2f * i, 0f), "coin", "coinObject");
            Set(coin, "coinOutline", Child("coinOutline", coin.transform, Vector3.zero));
            block.coins.Add(coin);
        }
        block.points.Add(Pickup<PatternPoint>("Point", block, new Vector2(2f, 0f), "point", "pointObject"));
        block.fuels.Add(Pickup<PatternFuel>("Fuel", block, new Vector2(-9f, 1f), "coin", "fuelObject"));
        return block;
    }

    // The trigger sits on the shown object, so a hidden pickup can't be taken.
    static T Pickup<T>(string name, PatternBlock block, Vector2 at, string triggerField, string objectField) where T : Component
    {
        GameObject go = Child(name, block.transform, at);
        T pickup = go.AddComponent<T>();
        EventTrigger2D trigger = go.AddComponent<EventTrigger2D>();
        GameObject shown = Child(objectField, go.transform, Vector3.zero);
        CircleCollider2D c = shown.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        c.radius = 0.5f;
        shown.AddComponent<EventTriggerCollider2D>().mEvent = trigger;
        Set(pickup, "block", block);
        Set(pickup, triggerField, trigger);
        Set(pickup, objectField, shown);
        return pickup;
    }

    static T Obstacle<T>(string name, int pattern, Vector2 at, Vector2 size) where T : ObstacleAttribute
    {
        PatternBlock block = Resources.Load<PatternBlock>("Patterns/Pattern" + pattern);
        return Box(name, block.transform, at, size, true, "Ground").gameObject.AddComponent<T>();
    }

    static BoxCollider2D Box(string name, Transform parent, Vector2 at, Vector2 size, bool trigger, string tag)
    {
        GameObject go = Child(name, parent, at);
        go.tag = tag;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // ---- scene helpers ----

    static GameObject Hidden(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(string name, Transform parent, Vector3 at)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        return go;
    }

    static ParallaxElement Layer<T>(string name, Transform parent, float speed, out T spawner) where T : PatternSpawner
    {
        GameObject go = Child(name, parent, Vector3.zero);
        ParallaxElement element = go.AddComponent<ParallaxElement>();
        Set(element, "speed", speed);
        spawner = go.AddComponent<T>();
        spawner.parallax = element;
        return element;
    }

    static LocalizationNode Text(string name, Transform parent)
    {
        GameObject go = Child(name, parent, Vector3.zero);
        go.AddComponent<TextMesh>();
        go.AddComponent<MeshRenderer>();
        LocalizationNodeTextMesh node = go.AddComponent<LocalizationNodeTextMesh>();
        node.settings = new LocalizationAttributeTextMesh[0];
        return node;
    }

    static FlyingCoin FlyingCoinObject(Transform parent)
    {
        GameObject go = Child("FlyingCoin", parent, Vector3.zero);
        go.SetActive(false);
        FlyingCoin coin = go.AddComponent<FlyingCoin>();
        coin.coin = go.AddComponent<EventTrigger2D>();
        coin.particle = Particle(Child("Particle", go.transform, Vector3.zero));
        GameObject shown = Child("coinObject", go.transform, Vector3.zero);
        CircleCollider2D c = shown.AddComponent<CircleCollider2D>();
        c.isTrigger = true;
        shown.AddComponent<EventTriggerCollider2D>().mEvent = coin.coin;
        Set(coin, "coinObject", shown);
        return coin;
    }

    static PositionLineController PositionLines(Transform parent)
    {
        PositionLineController lines = Child("PositionLines", parent, Vector3.zero).AddComponent<PositionLineController>();
        lines.currentPos = Child("BestPosition", lines.transform, Vector3.zero).AddComponent<PositionLine>();
        Set(lines.currentPos, "LCK_BestPosition", Text("Label", lines.currentPos.transform));
        lines.friendsPos = new List<FriendPositionLine>();
        for (int i = 0; i < 3; i++)
        {
            FriendPositionLine friend = Child("FriendPosition" + i, lines.transform, Vector3.zero).AddComponent<FriendPositionLine>();
            Set(friend, "LCK_FriendPosition", Text("Label", friend.transform));
            lines.friendsPos.Add(friend);
        }
        return lines;
    }

    // Sets an inspector field, public or private, declared on the type or a base type.
    static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
