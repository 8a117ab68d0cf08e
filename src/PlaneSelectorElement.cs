/*
 * One card in the plane-selection list. Set stores the plane and the caller's in-use and selected
 * flags, looks up the plane's properties, points its drag areas at the selection screen's list,
 * then refreshes and localizes. Refresh colors the background by the in-use flag, swaps the select
 * and selected buttons, draws the plane details and rebuilds inUsePlanes from the player's team.
 * UpdateLocalization uses that list to choose the select button's label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaneSelectorElement : PlaneSlotElement
{
	[SerializeField]
	private GameObject notification;

	[SerializeField]
	private UISprite backgroundSprite;

	[SerializeField]
	private Color backgroundAvailable;

	[SerializeField]
	private Color backgroundInUse;

	[SerializeField]
	private GameObject buttonSelect;

	[SerializeField]
	private GameObject buttonSelected;

	[SerializeField]
	[Header("Plane Details")]
	private UILabel planeName;

	[SerializeField]
	private UISprite planeSprite;

	[SerializeField]
	private UILabel planePixelPower;

	[SerializeField]
	private List<UISprite> planeMaxRank;

	[SerializeField]
	private List<UISprite> planeRank;

	[SerializeField]
	private LocalizationNode LCK_planeSelect;

	[SerializeField]
	private LocalizationNode LCK_planeSelected;

	[SerializeField]
	private LocalizationNode LCK_LevelShort;

	[SerializeField]
	private UIDragScrollView[] scrollview;

	/// <summary>
	/// Set by the caller, this flag decides only which of the select and selected buttons is shown.
	/// </summary>
	private bool isSelected;

	/// <summary>
	/// Set by the caller, this flag decides only the background color; the button label uses
	/// inUsePlanes instead.
	/// </summary>
	private bool isInUse;

	/// <summary>
	/// Rebuilt at every Refresh from the player's PlaneList and PlaneTeam, so it follows saved team
	/// data rather than the caller's flag.
	/// </summary>
	[SerializeField]
	private List<PlayerPlane> inUsePlanes = new List<PlayerPlane>();

	public void Set(PlayerPlane plane, bool inUse, bool selected)
	{
		base.PlaneElement = plane;
		this.isInUse = inUse;
		this.isSelected = selected;
		this.planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find((NewPlaneProperty x) => x.PlaneID == base.PlaneElement.PlaneID);
		UIDragScrollView[] array = this.scrollview;
		for (int i = 0; i < array.Length; i++)
		{
			UIDragScrollView uIDragScrollView = array[i];
			uIDragScrollView.scrollView = GameUI<GameUIPlaneSelection>.Instance.planeList.scrollview;
		}
		// Refresh runs first because it fills inUsePlanes, which UpdateLocalization reads.
		this.Refresh();
		this.UpdateLocalization();
	}

	public void Refresh()
	{
		if (this.isInUse)
		{
			this.backgroundSprite.color = this.backgroundInUse;
		}
		else
		{
			this.backgroundSprite.color = this.backgroundAvailable;
		}
		if (this.isSelected)
		{
			this.buttonSelect.SetActive(false);
			this.buttonSelected.SetActive(true);
		}
		else
		{
			this.buttonSelect.SetActive(true);
			this.buttonSelected.SetActive(false);
		}
		this.planeName.text = this.planeProperty.PlaneNameKey;
		this.planeSprite.spriteName = this.planeProperty.PlaneName;
		this.LCK_LevelShort.text = this.LCK_LevelShort.ProcessLocalizedString(this.LCK_LevelShort.cacheText, new string[]
		{
			base.PlaneElement.Level.ToString()
		});
		this.planePixelPower.text = string.Format("X{0}", base.PlaneElement.PixelPower.ToString("N1"));
		for (int i = 0; i < this.planeMaxRank.Count; i++)
		{
			this.planeMaxRank[i].gameObject.SetActive(i < base.PlaneElement.MaxRank);
			this.planeRank[i].gameObject.SetActive(i < base.PlaneElement.Rank);
		}
		this.notification.SetActive(base.PlaneElement.IsNew);
		PlayerSaveData playerData = Singleton<PlayerDataManager>.Instance.playerData;
		// A plane counts as in use when its ID appears in PlaneTeam.
		this.inUsePlanes = playerData.PlaneList.FindAll((PlayerPlane x) => playerData.PlaneTeam.Contains(x.ID));
	}

	public void UpdateLocalization()
	{
		if (this.inUsePlanes.Contains(base.PlaneElement))
		{
			this.LCK_planeSelect.Set("PLANE_ISINUSE", new string[0]);
		}
		else
		{
			this.LCK_planeSelect.Set("PLANE_ISSELECT", new string[0]);
		}
		this.LCK_planeSelected.Set("PLANE_SELECTED", new string[0]);
		this.LCK_LevelShort.Set("PLANE_LV_SHORT", new string[0]);
	}

	public void OnButtonSelectClick()
	{
		SoundManager.PlaySFX("Accept");
		// Hands the plane to the selection screen to select and close. Analytics then receive the
		// plane's static properties.
		GameUI<GameUIPlaneSelection>.Instance.SelectPlaneAndClose(base.PlaneElement);
		Singleton<GameAnalyticsManager>.Instance.PlaneSelectionTapSelectPlane(this.planeProperty);
	}
}
