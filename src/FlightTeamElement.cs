/*
 * Shows one slot of the player's flight team and handles its buttons. Refresh draws either the
 * assigned PlayerPlane, looked up in GameData's plane definitions, or an empty slot. Select opens
 * the plane picker with the current team, and deselect removes the plane from PlaneTeam and
 * restarts the game blank.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FlightTeamElement : PlaneSlotElement
{
	[SerializeField]
	private UISprite emptySlotSprite;
	[SerializeField]
	private UIButton buttonDeselect;

	[SerializeField]
	private LocalizationNode LCK_ButtonSelect;
	[SerializeField]
	private LocalizationNode LCK_LevelShort;

	[SerializeField, Header("Plane Details")]
	private UILabel planeName;
	[SerializeField]
	private UISprite planeSprite;
	[SerializeField]
	private UILabel planePixelPower;
	[SerializeField]
	private List<UISprite> planeMaxRank;
	[SerializeField]
	private List<UISprite> planeRank;

	public void Refresh()
	{
		UpdateLocalization();

		if (PlaneElement != null)
		{
			emptySlotSprite.gameObject.SetActive(false);
			buttonDeselect.gameObject.SetActive(true);
			LCK_ButtonSelect.Set("SYSTEM_CHANGE");

			// This expects a definition whose PlaneID matches, and the result is kept in the
			// inherited planeProperty field.
			planeProperty = GameData.Instance.planeData.PlaneList.Find(x => x.PlaneID == PlaneElement.PlaneID);
			planeName.text = planeProperty.PlaneNameKey;
			planeSprite.spriteName = planeProperty.PlaneName;
			LCK_LevelShort.text = LCK_LevelShort.ProcessLocalizedString(LCK_LevelShort.cacheText, PlaneElement.Level.ToString());
			planePixelPower.text = string.Format("X{0}", PlaneElement.PixelPower.ToString("N1"));

			// Index i drives both lists, so planeRank needs as many entries as planeMaxRank; with
			// MaxRank 3 and Rank 1, three max-rank icons and one rank icon are shown.
			for (int i = 0; i < planeMaxRank.Count; i++)
			{
				planeMaxRank[i].gameObject.SetActive(i < PlaneElement.MaxRank);
				planeRank[i].gameObject.SetActive(i < PlaneElement.Rank);
			}
		}
		else
		{
			emptySlotSprite.gameObject.SetActive(true);
			buttonDeselect.gameObject.SetActive(false);
			LCK_ButtonSelect.Set("PLANE_ISSELECT");
			// Only the name is reset; the sprite, power and rank icons keep their last values
			// behind the empty-slot sprite.
			planeName.text = "---";
		}
	}

	public void UpdateLocalization()
	{
		LCK_LevelShort.Set("PLANE_LV_SHORT");
	}

	public void OnButtonSelectPressed()
	{
		SoundManager.PlaySFX("Accept");
		PlayerSaveData playerData = PlayerDataManager.Instance.playerData;
		List<PlayerPlane> playerPlanes = new List<PlayerPlane>(playerData.PlaneList);
		List<PlayerPlane> planeSelect = playerData.PlaneList.FindAll(x => playerData.PlaneTeam.Contains(x.ID));
		List<PlayerPlane> planeOriginal = new List<PlayerPlane>() { PlaneElement };
		GameControl.Instance.ShowPlaneSelectionFromFlightTeam(
			this,
			playerPlanes,
			planeSelect,
			planeOriginal
			);
		GameUI<GameUIFlightTeam>.Instance.ClearPlaneSlots();
	}

	public void OnButtonDeselectPressed()
	{
		PlayerSaveData playerData = PlayerDataManager.Instance.playerData;
		// Counts the filled slots; the last plane cannot be removed, so this button never empties
		// the team.
		if (playerData.PlaneTeam.FindAll(item => item != null).Count == 1)
		{
			SoundManager.PlaySFX("AlarmSlow");
			return;
		}

		SoundManager.PlaySFX("Accept");

		// The team entry is set to null rather than removed, so the other slots keep their
		// indexes.
		playerData.PlaneTeam[playerData.PlaneTeam.IndexOf(PlaneElement.ID)] = null;
		PlaneElement = null;

		Refresh();
		GameUI<GameUIFlightTeam>.Instance.Refresh();
		GameData.Instance.SetDefaultData();
		GameManager.Instance.StartGameBlank();
	}

	public void OnButtonDetailsPressed()
	{
		if (PlaneElement == null)
			return;

		SoundManager.PlaySFX("Accept");
		GameControl.Instance.ShowDetailsFromFlightTeam(PlaneElement);
		GameAnalyticsManager.Instance.InventoryTapPlane();
	}
}
