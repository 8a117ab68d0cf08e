/*
 * Shows one sacrifice slot on the level-up screen, either filled with a chosen plane or empty.
 * Refresh redraws it from PlaneElement and looks up the plane's static properties each time. The
 * add button empties a filled slot and has the level-up screen reconfigure. For an empty slot it
 * opens plane selection with this slot as the target.
 */
using UnityEngine;

public class PlaneLevelSacrificeElement : PlaneSlotElement
{
	[SerializeField]
	private UISprite emptySlotSprite;

	[SerializeField]
	private LocalizationNode LCK_LevelShort;

	[Header("Plane Details")]
	[SerializeField]
	private UISprite planeSprite;

	[SerializeField]
	private UILabel planePixelPower;

	[SerializeField]
	private System.Collections.Generic.List<UISprite> planeMaxRank;

	[SerializeField]
	private System.Collections.Generic.List<UISprite> planeRank;

	public void Refresh()
	{
		// Runs first so the level node has its key before its cached text is formatted with the
		// level.
		this.UpdateLocalization();
		if (this.PlaneElement != null)
		{
			this.emptySlotSprite.gameObject.SetActive(false);
			this.planeSprite.gameObject.SetActive(true);
			// Needs a property with this PlaneID. Find gives null otherwise, and the next line
			// reads it.
			this.planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find((NewPlaneProperty x) => x.PlaneID == this.PlaneElement.PlaneID);
			this.planeSprite.spriteName = this.planeProperty.PlaneName;
			this.LCK_LevelShort.text = this.LCK_LevelShort.ProcessLocalizedString(this.LCK_LevelShort.cacheText, new string[]
			{
				this.PlaneElement.Level.ToString()
			});
			this.planePixelPower.text = string.Format("X{0}", this.PlaneElement.PixelPower.ToString("N1"));
			for (int i = 0; i < this.planeMaxRank.Count; i++)
			{
				this.planeMaxRank[i].gameObject.SetActive(i < this.PlaneElement.MaxRank);
				this.planeRank[i].gameObject.SetActive(i < this.PlaneElement.Rank);
			}
		}
		else
		{
			// Emptying the slot hides the previous plane's sprite, level, power and stars.
			this.emptySlotSprite.gameObject.SetActive(true);
			this.planeSprite.gameObject.SetActive(false);
			this.LCK_LevelShort.text = string.Empty;
			this.planePixelPower.text = string.Empty;
			for (int i = 0; i < this.planeMaxRank.Count; i++)
			{
				this.planeMaxRank[i].gameObject.SetActive(false);
				this.planeRank[i].gameObject.SetActive(false);
			}
		}
	}

	public void UpdateLocalization()
	{
		this.LCK_LevelShort.Set("PLANE_LV_SHORT", new string[0]);
	}

	public void OnButtonAddClick()
	{
		SoundManager.PlaySFX("Accept");
		if (this.PlaneElement != null)
		{
			// Cleared and redrawn before ConfigurePlane, so the screen sees this slot as empty
			// when it recomputes.
			this.PlaneElement = null;
			this.Refresh();
			GameUI<GameUILevelUp>.Instance.ConfigurePlane();
		}
		else
		{
			GameUI<GameUILevelUp>.Instance.OpenPlaneSelection(this);
		}
	}
}
