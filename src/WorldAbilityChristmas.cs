/*
 * On finishing stage 20006, grants plane 1001 once if the player lacks it and event "1" is flagged
 * true, then updates badges, shows the unlock popup and saves.
 */
using UnityEngine;

public class WorldAbilityChristmas : WorldAbility
{
	public override void OnFinish ()
	{
		if (Singleton<GameManager>.Instance.stageProperty.StageID == 20006)
		{
			// ContainsKey guards the indexer, which would throw on a missing key.
			if (!Singleton<PlayerDataManager>.Instance.playerData.PlaneList.Exists(x => x.PlaneID == 1001) && Singleton<LoadingManager>.Instance.Event.ContainsKey("1") && Singleton<LoadingManager>.Instance.Event["1"])
			{
				NewPlaneProperty plane = Singleton<GameData>.Instance.FindPlaneProperty(x => x.PlaneID == 1001);
				Singleton<GameData>.Instance.AddPlayerPlane(new PlayerPlane(){PlaneID = plane.PlaneID, IsNew = true});
				Singleton<GameControl>.Instance.CheckMenuNotificationBadge();
				GameUI<GameUIAchievementPopup>.Instance.SetUnlockPlane(plane.PlaneNameKey, 1);
				Singleton<PlayerDataManager>.Instance.Save();
			}
		}
	}
}
