/*
 * Shows the plane being levelled, with a preview of the result. Set stores the plane and looks up
 * its properties only when it is not null. Refresh(expToGain) draws the current level, power, rank
 * stars and experience bar. For a positive gain it also shows the level, power and bar of a second
 * PlayerPlane built from the current one with the gain added.
 */
using UnityEngine;

public class PlaneLevelUpElement : PlaneSlotElement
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
	private UILabel experienceGain;

	[SerializeField]
	private GameObject newPixelPower;

	[SerializeField]
	private UILabel newPixelPowerLabel;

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

	[SerializeField]
	private LocalizationNode LCK_ExpGain;

	public void Set(PlayerPlane plane)
	{
		this.PlaneElement = plane;
		if (this.PlaneElement != null)
		{
			this.planeProperty = Singleton<GameData>.Instance.planeData.PlaneList.Find((NewPlaneProperty x) => x.PlaneID == this.PlaneElement.PlaneID);
		}
	}

	/// <summary>
	/// PlaneElement and planeProperty must come from a Set call with a non-null plane, since both
	/// are read here without checks.
	/// </summary>
	public void Refresh(int expToGain)
	{
		this.planeSprite.spriteName = this.planeProperty.PlaneName;
		this.planeLevel.text = this.PlaneElement.Level.ToString();
		// The bar fill is the current experience over the experience needed for the level, clamped
		// to 0..1; 30 of 120 gives 0.25.
		this.progressBar.value = Mathf.Clamp01((float)this.PlaneElement.Experience / (float)this.PlaneElement.ExperienceForLevel);
		this.planePixelPower.text = string.Format("X {0}", this.PlaneElement.PixelPower.ToString("N1"));
		this.LCK_ExpGain.text = this.LCK_ExpGain.ProcessLocalizedString(this.LCK_ExpGain.cacheText, new string[]
		{
			expToGain.ToString()
		});
		for (int i = 0; i < this.planeMaxRank.Count; i++)
		{
			this.planeMaxRank[i].gameObject.SetActive(i < this.PlaneElement.MaxRank);
			this.planeRank[i].gameObject.SetActive(i < this.PlaneElement.Rank);
		}
		if (expToGain > 0)
		{
			this.newLevel.SetActive(true);
			this.newPixelPower.SetActive(true);
			// The preview level, power and bar come from this new instance, not from PlaneElement.
			// The bar value set above is replaced by the preview fill.
			PlayerPlane playerPlane = new PlayerPlane(this.PlaneElement);
			playerPlane.AddEXP(expToGain, true);
			this.newLevelLabel.text = playerPlane.Level.ToString();
			this.newPixelPowerLabel.text = string.Format("X {0}", playerPlane.PixelPower.ToString("N1"));
			this.progressBar.value = Mathf.Clamp01((float)playerPlane.Experience / (float)playerPlane.ExperienceForLevel);
		}
		else
		{
			// A zero or negative gain hides both preview objects and leaves the bar at the current
			// fill.
			this.newLevel.SetActive(false);
			this.newPixelPower.SetActive(false);
		}
	}

	public void UpdateLocalization()
	{
		this.LCK_Rank.Set("PLANE_RANK", new string[0]);
		this.LCK_Level.Set("PLANE_LEVEL", new string[0]);
		this.LCK_PixelPower.Set("PLANE_PIXEL_POWER", new string[0]);
		this.LCK_ExpGain.Set("PLANE_XP_GAIN", new string[0]);
	}
}
