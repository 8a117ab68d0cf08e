/*
 * Shows one sacrifice slot on the rank-up screen. When the slot holds a plane, Refresh returns
 * true and draws it with the normal atlas and color. When the slot is empty, it returns false and
 * draws defaultPlane's sprite from the ash atlas with the empty color and defaultPlane's rank
 * stars, hiding the level and power.
 */
using UnityEngine;

public class PlaneRankSacrificeElement : PlaneSlotElement
{
	[SerializeField]
	private UISprite emptySlotSprite;

	[SerializeField]
	private UISprite backgroundSprite;

	[SerializeField]
	private Color normalColor;

	[SerializeField]
	private Color emptyColor;

	[SerializeField]
	private UIAtlas atlasNormal;

	[SerializeField]
	private UIAtlas atlasAsh;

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

	/// <summary>
	/// defaultPlane is read only when the slot is empty. In that case it must not be null, and its
	/// PlaneID must have a property entry.
	/// </summary>
	public bool Refresh(PlayerPlane defaultPlane)
	{
		this.UpdateLocalization();
		if (this.PlaneElement != null)
		{
			this.emptySlotSprite.gameObject.SetActive(false);
			// The level and power objects are reactivated here because the empty branch hides
			// them.
			this.LCK_LevelShort.gameObject.SetActive(true);
			this.planePixelPower.gameObject.SetActive(true);
			this.backgroundSprite.color = this.normalColor;
			this.planeSprite.atlas = this.atlasNormal;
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
			return true;
		}
		// Empty slot: the sprite and rank stars come from defaultPlane instead of the slot's
		// plane.
		this.emptySlotSprite.gameObject.SetActive(true);
		this.LCK_LevelShort.gameObject.SetActive(false);
		this.planePixelPower.gameObject.SetActive(false);
		this.backgroundSprite.color = this.emptyColor;
		this.planeSprite.atlas = this.atlasAsh;
		this.planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find((NewPlaneProperty x) => x.PlaneID == defaultPlane.PlaneID);
		this.planeSprite.spriteName = this.planeProperty.PlaneName;
		// Only planeRank is updated here; the max-rank sprites keep the state they had.
		for (int j = 0; j < this.planeRank.Count; j++)
		{
			this.planeRank[j].gameObject.SetActive(j < defaultPlane.Rank);
		}
		return false;
	}

	public void UpdateLocalization()
	{
		this.LCK_LevelShort.Set("PLANE_LV_SHORT", new string[0]);
	}

	/// <summary>
	/// Tapping a filled slot empties it without refreshing it here and asks the rank-up screen to
	/// recompute. Tapping an empty slot opens rank-up plane selection.
	/// </summary>
	public void OnButtonAddClick()
	{
		SoundManager.PlaySFX("Accept");
		if (this.PlaneElement != null)
		{
			this.PlaneElement = null;
			GameUI<GameUIRankUp>.Instance.ConfigurePlane();
		}
		else
		{
			GameUI<GameUIRankUp>.Instance.OpenPlaneSelection(this);
		}
	}
}
