// The game scene's menus: GameControl and the managers beside it (gachapon and gifts, event, secret,
// banners, missions, achievements, debug console), and every panel the game scene shows, each with its
// groups hidden as its prefab has them, and its lists with their element prefabs.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
    // A panel's own groups, hidden until it shows; inner groups stay as the panel sets them.
    static readonly Regex panelGroup = new Regex("^(group|groupUI.*|groupCenter|groupTopRight|groupDetails|groupInventory|groupConfirmation|groupNormal|groupIngame|groupCollider)$");
    static Transform menuTemplates;

    static partial void GamePanels()
    {
        if (Object.FindObjectOfType<GameData>() == null) GameCore();
        Make<GameControl>("GameControl");
        Make<GachaponGiftManager>("GachaponGiftManager");
        Make<GameEventData>("GameEventData");
        Make<SecretData>("SecretData");
        Make<BannerManager>("BannerManager");
        Make<MissionManager>("MissionManager");
        Make<LuviCommandConsole>("LuviCommandConsole");
        if (Object.FindObjectOfType<JalnovexUpdate>() == null)
        {
            GameObject drivers = new GameObject("JalnovexUpdate");
            drivers.AddComponent<JalnovexUpdate>();
            drivers.AddComponent<JalnovexFixedUpdate>();
            drivers.AddComponent<JalnovexLateUpdate>();
        }

        menuTemplates = EngineHost.CreatePrefab("MenuTemplates").transform;
        Transform ui = new GameObject("UI").transform;

        // Backdrops, system popups and the currency bar.
        Menu<GameUIBackground>(ui);
        Menu<GameUISystemBackground>(ui);
        Nest(Menu<GameUICurrency>(ui), "groupIngame:labelIngameCoins");
        Menu<GameUILoader>(ui);
        Menu<GameUILoadingModal>(ui);
        Menu<GameUIAlert>(ui);
        Menu<GameUIConfilm>(ui);

        // Main menu.
        Menu<GameUISideMenu>(ui);
        Menu<GameUIStart>(ui);
        GameUIStageSelection stages = Menu<GameUIStageSelection>(ui);
        StageSelection(stages);
        Nest(stages, "buttonSwitchMode:LCK_SwitchMode", "panelWorld:worldList", "panelEventWorld:worldEventList");
        Hide(stages, "buttonSwitchMode"); // until an event world is set up
        Menu<GameUIOption>(ui);
        Menu<GameUIMusicSelect>(ui);
        Menu<GameUILocalization>(ui);
        Menu<GameUIAbout>(ui);
        Menu<GameUIDailyLogin>(ui);
        GameUIShop shop = Menu<GameUIShop>(ui);
        Shop(shop);
        Nest(shop.GetComponentInChildren<FreeGemElement>(true), "labelGetGift:LCK_CLAIM_FREE_GIFT");
        Menu<GameUINoCoinsPopUp>(ui);
        GameUIAchievements achievements = Menu<GameUIAchievements>(ui);
        object achievementList = FieldOf(achievements, "achievementList").GetValue(achievements);
        Swap(achievementList, "group", Template(Make<AchievementSet>("AchievementSet", menuTemplates)));
        AchievementElement tier = Template(Make<AchievementElement>("AchievementElement", menuTemplates));
        Swap(achievementList, "prefab", tier);
        // The reward amount shows with its claim button, the claimed text with its mark.
        Nest(tier, "getReward:rewardAmout", "rewardClaimed:LCK_RewardClaimed");
        AchievementPopup(Menu<GameUIAchievementPopup>(ui));
        GameUILeaderBoard leaderboard = Menu<GameUILeaderBoard>(ui);
        foreach (LeaderBoardList list in leaderboard.GetComponentsInChildren<LeaderBoardList>(true))
            Swap(list, "prefabElem", Template(Make<LeaderBoardElement>("LeaderBoardElement", menuTemplates)));
        Nest(leaderboard, "groupTournament:groupTournamentList,groupTournamentTimer,groupTournamentRefresh",
            "groupFriends:groupFriendsList,groupFriendsFacebook,groupFriendsRefresh,inviteFriends_Button",
            "groupTournamentList:tournamentsList", "groupFriendsList:friendsList", "groupTournamentTimer:LCK_TournamentsEnd,countDownTimer",
            "groupOfflineLabel:LCK_OfflineLabel", "groupFriendsFacebook:LCK_LoginLabel", "groupNameInput:LCK_TitleNickname,playerName,errorDesc,LCK_NameErrorOutput,LCK_Submit");
        Hide(leaderboard, "groupNameInput"); // until a player with no nickname opens the board online
        Nest(Menu<GameUILeaderboardRewardPopup>(ui), "Reward1stPlace:LCK_1stPlace", "Reward2ndPlace:LCK_2ndPlace", "Reward3rdPlace:LCK_3rdPlace");

        // Planes.
        GridList(Menu<GameUIPlaneInventory>(ui).planeList, Template(Make<PlaneInventoryElement>("PlaneInventoryElement", menuTemplates)).gameObject);
        PlaneSelectorElement card = Template(Make<PlaneSelectorElement>("PlaneSelectorElement", menuTemplates));
        Nest(card, "buttonSelect:LCK_planeSelect", "buttonSelected:LCK_planeSelected");
        GridList(Menu<GameUIPlaneSelection>(ui).planeList, card.gameObject);
        Nest(Menu<GameUIPlaneDetails>(ui), "buttonLevelUp:LCK_LevelUp", "buttonRankUp:LCK_RankUp", "buttonSell:LCK_Sell", "buttonOkay:LCK_Okay", "maxLevel:LCK_Max");
        Menu<GameUIFlightTeam>(ui, 4);
        Menu<GameUILevelUp>(ui);
        Menu<GameUIRankUp>(ui);
        PlaneUpgrade(Menu<GameUIPlaneUpgrade>(ui));
        Menu<GameUIPlaneSellConfirmation>(ui);
        Nest(Menu<GameUIPlaneRewardPopup>(ui), "buttonTakePlane:LCK_TakePlane", "buttonTryAgain:LCK_TryAgain", "buttonContinue:LCK_Continue");
        Menu<GameUIRecruitPanel>(ui);
        GameUIGachaponRecruit recruit = Menu<GameUIGachaponRecruit>(ui);
        foreach (string hangar in new[] { "premiumHangar", "standardHangar" })
            new GameObject("Plane").transform.SetParent(((GameObject)FieldOf(recruit, hangar).GetValue(recruit)).transform, false);
        Menu<GameUIGachaponPopup>(ui);
        Menu<GameUIGiftBoxPopup>(ui);
        Menu<GameUICoinsRewardPopup>(ui);

        // Runs and their results (the gameplay part may have composed the in-run panels already).
        Nest(Menu<GameUIInGame>(ui), "groupPoint:item,spriteItems", "groupScore:LCK_Score,currentScore", "groupBestScore:scoreBest",
            "groupBestDistanceLeft:distanceBestLeft", "groupGoalDistanceLeft:distanceGoalLeft", "groupFuel:fuel");
        Menu<GameUIPause>(ui);
        Nest(Menu<GameUIResurrection>(ui), "tButtonWatchVideo:LCK_Watch");
        Nest(Menu<GameUIResult>(ui), "objBestScore:LCK_BestScore", "objNewRecord:LCK_NewRecord");
        foreach (ResultTeamElement team in Menu<GameUIResultExperience>(ui, 4).GetComponentsInChildren<ResultTeamElement>(true))
        {
            Nest(team, "levelUpPopUp:LCK_LevelUp");
            Hide(team, "levelUpPopUp"); // until a level up
        }
        Menu<GameUIFinish>(ui);
        Banner(Menu<GameUIBanner>(ui));
        Nest(Menu<GameUITutorial>(ui), "TapToTakeoff:LCK_Tap_To_Takeoff");
        Menu<GameUIHowToPlay>(ui);
        Menu<GameUIHowToPlay2D>(ui);
    }

    /// <summary>A panel as its prefab has it, unless the scene has one already: its own groups hidden.</summary>
    static T Menu<T>(Transform root, int count = 3) where T : Component
    {
        T existing = Object.FindObjectOfType<T>();
        if (existing != null) return existing;
        T panel = Make<T>(typeof(T).Name, root, count);
        GameObject first = null;
        foreach (Component c in panel.GetComponentsInChildren<Component>(true))
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType == typeof(GameObject) && (c == panel ? panelGroup.IsMatch(f.Name) : c is BannerElement && f.Name == "groupUI"))
                    {
                        var group = f.GetValue(c) as GameObject;
                        group?.SetActive(false);
                        if (c == panel && first == null) first = group;
                    }
        // Texts, sprites and buttons sit inside the panel's first group, shown with it.
        if (first != null)
            foreach (Transform child in panel.transform.Cast<Transform>().ToList())
                if (child.gameObject != first && child.GetComponents<MonoBehaviour>().All(m => m is LocalizationNode || m.GetType().Name.StartsWith("UI")) && !IsGroupOf(panel, child.gameObject))
                    child.SetParent(first.transform, false);
        return panel;
    }

    static bool IsGroupOf(Component panel, GameObject go)
    {
        foreach (FieldInfo f in panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if (f.FieldType == typeof(GameObject) && panelGroup.IsMatch(f.Name) && (GameObject)f.GetValue(panel) == go) return true;
        return false;
    }

    /// <summary>Moves a composed element into the prefabs, out of the scene; its texts' serialized caches empty, not null.</summary>
    static T Template<T>(T element) where T : Component
    {
        element.transform.SetParent(menuTemplates, false);
        foreach (LocalizationNode node in element.GetComponentsInChildren<LocalizationNode>(true)) node.cacheText ??= "";
        return element;
    }

    /// <summary>Puts objects inside the one that the panel's code turns on and off for them, as the prefab nests them:
    /// "group:field,field", where group may be a field of a field ("groupCoinsCollected.groupUI").</summary>
    static void Nest(Component owner, params string[] parts)
    {
        foreach (string part in parts)
        {
            string[] kv = part.Split(':');
            object group = owner;
            foreach (string name in kv[0].Split('.')) group = FieldOf(group, name).GetValue(group);
            foreach (string name in kv[1].Split(','))
                ObjectOf(FieldOf(owner, name).GetValue(owner)).transform.SetParent(ObjectOf(group).transform, false);
        }
    }

    static void Hide(Component owner, params string[] fields)
    {
        foreach (string name in fields) ObjectOf(FieldOf(owner, name).GetValue(owner)).SetActive(false);
    }

    static GameObject ObjectOf(object o) => o as GameObject ?? ((Component)o).gameObject;

    /// <summary>Points a field at another object (a prefab, most often); the one composed for it leaves the scene.</summary>
    static void Swap(object owner, string field, Object value)
    {
        if (FieldOf(owner, field).GetValue(owner) is Object old && old != null) Object.DestroyImmediate(ObjectOf(old));
        FieldOf(owner, field).SetValue(owner, value);
    }

    static FieldInfo FieldOf(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }

    // The plane lists clear their grid and add cards under themselves: the grid is on the list's own object.
    static void GridList(Component list, GameObject prefab)
    {
        Swap(list, "grid", list.gameObject.AddComponent<UIGrid>());
        Swap(list, "prefabSelectorPlane", prefab);
        if (list.transform.parent.GetComponent<UIPanel>() == null) list.transform.parent.gameObject.AddComponent<UIPanel>(); // the grid's clipping panel
    }

    // One world page prefab per world, with a stage node for each of its stages.
    static void StageSelection(GameUIStageSelection stages)
    {
        foreach (Component list in new Component[] { stages.worldList, stages.worldEventList })
            Swap(list, "grid", list.gameObject.AddComponent<UIGrid>());
        foreach (WorldSelectorElement e in stages.worldElemList) Object.DestroyImmediate(e.gameObject);
        stages.worldElemList.Clear();
        foreach (NewWorldProperty world in Resources.Load<WorldData>("Data/WorldData").WorldList)
        {
            WorldSelectorElement page = Template(Make<WorldSelectorElement>("World" + world.WorldID, menuTemplates, world.StageLevelID.Length));
            page.worldID = world.WorldID;
            var nodes = (WorldStageSelection[])FieldOf(page, "nodeList").GetValue(page);
            for (int i = 0; i < nodes.Length; i++) FieldOf(nodes[i], "stageID").SetValue(nodes[i], world.StageLevelID[i]);
            stages.worldElemList.Add(page);
        }
    }

    // The gem packs of the store, and the free gem of the day.
    static void Shop(GameUIShop shop)
    {
        int[] gems = { 8, 25, 60, 150, 400 };
        foreach (ShopProduct p in shop.products) Object.DestroyImmediate(p.gameObject);
        shop.products = new ShopProduct[DataList.IAP_IDs.Length];
        for (int i = 0; i < gems.Length; i++)
        {
            ShopProduct p = Make<ShopProduct>(DataList.IAP_IDs[i], shop.groupUI.transform);
            p.isIAP = true;
            p.productId = DataList.IAP_IDs[i];
            p.amountReceived = gems[i];
            shop.products[i] = p;
        }
    }

    // Each banner's texts inside its own banner.
    static void Banner(GameUIBanner banner)
    {
        string[] parts = {
            "groupCoinsCollected:labelCoinsCollected,LCK_Collected", "groupGameplayFreeGift:LCK_Gift_GetGift", "groupGameplayGiftTimer:LCK_Gift_WaitGift",
            "groupGameplayMissionSelect:LCK_Mission_Label1,LCK_Mission_Label2,labelMissionTime1,labelMissionTime2,spriteMissionTime1,spriteMissionTime2",
            "groupGameplayMissionProgress:LCK_Mission_Progress,labelMissionCurrentDistance,sliderMissionBar,dotSliderMissionBar",
            "groupGameplayMissionComplete:LCK_Mission_Complete,labelMissionReward,spriteMissionReward", "groupGameplayHangar:LCK_Gachapon_WinAPrize",
            "groupGameplayCoinsToGo:LCK_Gachapon_CoinToGo", "groupGameplayWatchAds:LCK_AdsReady", "groupGameplayOutOfAds:LCK_OutOfAds",
            "groupRateUsBar:LCK_RateUs", "groupFacebookLikeBar:LCK_FacebookLike", "groupFeedback:LCK_FeedbackUs" };
        Nest(banner, Array.ConvertAll(parts, p => p.Replace(":", ".groupUI:")));
    }

    // The popup's two slides rest below its clipped strip; the one that plays slides up into it.
    static void AchievementPopup(GameUIAchievementPopup popup)
    {
        Nest(popup, "tGroupAchievement:LCK_achieveHeader,LCK_achieveText", "tGroupUnlockPlane:LCK_unlockPlaneHeader,LCK_unlockPlaneText");
        ((GameObject)FieldOf(popup, "groupUI").GetValue(popup)).AddComponent<UIPanel>().baseClipRegion = new Vector4(0f, 0f, 1000f, 60f);
        foreach (string slide in new[] { "tGroupAchievement", "tGroupUnlockPlane" })
            ((Transform)FieldOf(popup, slide).GetValue(popup)).localPosition = new Vector3(0f, -50f, 0f);
    }

    // The upgrade effect sweeps the plane's own sprite, drawn from an atlas that holds every plane.
    static void PlaneUpgrade(GameUIPlaneUpgrade upgrade)
    {
        var sprite = (UISprite)FieldOf(upgrade, "planeSprite").GetValue(upgrade);
        var effect = sprite.gameObject.AddComponent<PlaneUpgradeEffect>();
        Swap(upgrade, "upgradeEffect", effect);
        UIAtlas atlas = new GameObject("PlaneAtlas").AddComponent<UIAtlas>();
        atlas.transform.SetParent(menuTemplates, false);
        atlas.spriteMaterial = effect.originalPlaneMaterial = new Material { mainTexture = new Texture2D(512, 512) };
        effect.effectMaterial = new Material(atlas.spriteMaterial);
        int y = 0;
        foreach (NewPlaneProperty plane in Resources.Load<PlaneData>("Data/PlaneData").PlaneList)
            atlas.spriteList.Add(new UISpriteData { name = plane.PlaneName, y = (y += 32) % 480, width = 32, height = 32 });
        sprite.atlas = atlas;
    }
}
