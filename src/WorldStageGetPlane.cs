using UnityEngine;

// 2 state UI element which displays the info that this world has a plane
public class WorldStageGetPlane : MonoBehaviour 
{
	[SerializeField] private LocalizationNode LCK_Text;

	private NewWorldProperty worldProperty;
	private bool isStageLocked;
	private bool isHaveWorldPlane;
	
	// First init of element
	public void Set(NewWorldProperty world)
	{
		this.worldProperty = world;

		this.Refresh();
	}

	// Refresh element
	public void Refresh()
	{
		// Both flags start true, so the node stays hidden when the player data has no stage or no
		// world entry.
		this.isStageLocked = true;
		this.isHaveWorldPlane = true;

		// Stage level 1 of this world stars
		PlayerStage stage = null;
		if (Singleton<GameData>.Instance.GetPlayerStage(ref stage, this.worldProperty.StageLevelID[0]))
		{
			// Check lock status
			this.isStageLocked = stage.Stars < 0;
		}

		// Check if the world plane was already obtained
		PlayerWorld world = null;
		if (Singleton<GameData>.Instance.GetPlayerWorld(ref world, this.worldProperty.WorldID))
		{
			this.isHaveWorldPlane = world.IsObtainWorldPlane;
		}

		// Disable Check
		if (this.isStageLocked || this.isHaveWorldPlane)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);
		}
	}
	
    public void UpdateLocalization()
    {
        LCK_Text.Set("WORLD_GETPLANE");
    }

	// On Node Button Function
	public void OnButtonNodePressed()
	{
		if(GameUIManager.IsAnimating)
		{
			return;
		}

		// Play SFX
		SoundManager.PlaySFX("Accept");

		// The plane is chosen by the world's WorldPlaneID; a missing match yields whatever
		// FindPlaneProperty returns for no result.
		NewPlaneProperty newPlane = Singleton<GameData>.Instance.FindPlaneProperty(x => x.PlaneID == this.worldProperty.WorldPlaneID);

		// Give player this plane
		Singleton<GameControl>.Instance.WorldGivePlane(newPlane, this.worldProperty);

		// Analytics
		Singleton<GameAnalyticsManager>.Instance.MapTapReceiveFreePlane(newPlane);
	}
}
