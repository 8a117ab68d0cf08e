/*
 * Shows the plane being ranked up, with a preview of its level cap. Set stores the plane and looks
 * up its properties. Refresh draws the sprite, level cap, power, rank stars and experience bar.
 * When a sacrifice is selected, it also shows the LevelCap of a second PlayerPlane built from the
 * current one with Rank raised by one.
 */
using UnityEngine;

public class PlaneRankUpElement : PlaneSlotElement
{
	[SerializeField]
	private UISprite planeSprite;

	[SerializeField]
	private UILabel planeLevel;

	[SerializeField]
	private UILabel planePixelPower;

	[SerializeField]
	private System.Collections.Generic.List<UISprite> planeMaxRank;

	[SerializeField]
	private System.Collections.Generic.List<UISprite> planeRank;

	[SerializeField]
	private UIProgressBar progressBar;

	[SerializeField]
	private GameObject newLevel;

	[SerializeField]
	private UILabel newLevelLabel;

	[SerializeField]
	private LocalizationNode LCK_Rank;

	[SerializeField]
	private LocalizationNode LCK_Level;

	[SerializeField]
	private LocalizationNode LCK_PixelPower;

	public void Set(PlayerPlane plane)
	{
		this.PlaneElement = plane;
		// There is no null check here, so plane must not be null.
		this.planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find((NewPlaneProperty x) => x.PlaneID == this.PlaneElement.PlaneID);
	}

	public void Refresh(bool isSacrificeSelected)
	{
		this.planeSprite.spriteName = this.planeProperty.PlaneName;
		// The level label shows LevelCap here, not the current Level.
		this.planeLevel.text = this.PlaneElement.LevelCap.ToString();
		this.progressBar.value = Mathf.Clamp01((float)this.PlaneElement.Experience / (float)this.PlaneElement.ExperienceForLevel);
		this.planePixelPower.text = string.Format("X {0}", this.PlaneElement.PixelPower.ToString("N1"));
		for (int i = 0; i < this.planeMaxRank.Count; i++)
		{
			this.planeMaxRank[i].gameObject.SetActive(i < this.PlaneElement.MaxRank);
			this.planeRank[i].gameObject.SetActive(i < this.PlaneElement.Rank);
		}
		if (isSacrificeSelected)
		{
			this.newLevel.SetActive(true);
			PlayerPlane playerPlane = new PlayerPlane(this.PlaneElement);
			// For the preview only: a plane at rank 2 shows the LevelCap that the new instance
			// reports at rank 3.
			playerPlane.Rank++;
			this.newLevelLabel.text = playerPlane.LevelCap.ToString();
		}
		else
		{
			this.newLevel.SetActive(false);
		}
	}

	public void UpdateLocalization()
	{
		this.LCK_Rank.Set("PLANE_RANK", new string[0]);
		this.LCK_Level.Set("PLANE_LEVEL", new string[0]);
		this.LCK_PixelPower.Set("PLANE_PIXEL_POWER", new string[0]);
	}
}
