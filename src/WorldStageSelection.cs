using UnityEngine;
using System.Linq;

// UI element of each stage selection button
// This is the main call function when user click on stages
// Displays informations to the user
public class WorldStageSelection : MonoBehaviour 
{	
	[SerializeField] private int stageID;
	[SerializeField] private GameObject starClear1; // star of clear
	[SerializeField] private GameObject starClear2;
	[SerializeField] private GameObject starClear3;

	[SerializeField] private GameObject starTemp1; 	// star display for UI
	[SerializeField] private GameObject starTemp2;
	[SerializeField] private GameObject starTemp3;
	
	[SerializeField] private GameObject lvEnable; 	// level of text only
	[SerializeField] private GameObject lvNextStage;// level of clickable button
	
	[SerializeField] private GameObject lvlock; 	// level of text only
	[SerializeField] private GameObject lockIcon; 	// level of clickable button
	
	[SerializeField] private GameObject number;	// number of stage in the world
	
	bool isLocked = false;

	int star;

	NewWorldProperty worldProperty;

	// First initialization
	public void Set(NewWorldProperty world)
	{
		this.worldProperty = world;
		this.Refresh();
	}

	// Refresh the stage
	public void Refresh()
	{
		PlayerStage stage = null;
		star = -1;

		// Data check if there is a new stage without star
		// Add stage at runtime is this is new update (stage)
		if (!Singleton<GameData>.Instance.GetPlayerStage(ref stage, stageID))
		{
			// Add newly
			PlayerStage elem = new PlayerStage();
			elem.StageID = stageID;
			elem.Stars = -1;
			elem.BestDistance = 0;
			elem.IsNew = false;
			stage = elem;
			if (!Singleton<GameData>.Instance.AddPlayerStage(stage))
			{
				throw new System.InvalidOperationException("Already have a stage while trying to add new one");
			}
		}

		// Stages in a world the player has not reached show as locked whatever star count is
		// stored.
		if (Singleton<PlayerDataManager>.Instance.playerData.WorldList.Any(x => x.WorldID == worldProperty.WorldID))
		{
			star = stage.Stars;
		}
		else
		{
			star = -1;	// locked
		}

		// Only -1 through 3 are handled; any other value leaves the display and isLocked as they
		// were.
		switch (star)
		{
			case -1: // this stage is locked
					 // Status
				isLocked = true;
				
				// Display part
				lvEnable.SetActive(false);
				lvNextStage.SetActive(false);
				
				lvlock.SetActive(true);
				lockIcon.SetActive(true);
				
				number.SetActive(false);

				// Star part
				starClear1.SetActive(false);
				starClear2.SetActive(false);
				starClear3.SetActive(false);

				starTemp1.SetActive(false);
				starTemp2.SetActive(false);
				starTemp3.SetActive(false);

				break;

			case 0: // this stage is unlocked but no star for this stage
					// Status
				isLocked = false;
				
				// Display part
				if (stage.IsNew)
				{
					lvEnable.SetActive(false);
					lvNextStage.SetActive(true);
				}
				else
				{
					lvEnable.SetActive(true);
					lvNextStage.SetActive(false);
				}
				
				lvlock.SetActive(false);
				lockIcon.SetActive(false);

				number.SetActive(true);

				// Star part
				starClear1.SetActive(false);
				starClear2.SetActive(false);
				starClear3.SetActive(false);

				// The placeholder stars fill the slots not yet earned, so clear stars plus
				// placeholders always make three.
				starTemp1.SetActive(true);
				starTemp2.SetActive(true);
				starTemp3.SetActive(true);

				break;

			case 1: // this stage has been cleared and 1 star has been earned
					// Status
				isLocked = false;

				//Display part
				if (stage.IsNew)
				{
					lvEnable.SetActive(false);
					lvNextStage.SetActive(true);
				}
				else
				{
					lvEnable.SetActive(true);
					lvNextStage.SetActive(false);
				}
				
				lvlock.SetActive(false);
				lockIcon.SetActive(false);

				number.SetActive(true);

				// Star part
				starClear1.SetActive(true);
				starClear2.SetActive(false);
				starClear3.SetActive(false);

				starTemp1.SetActive(false);
				starTemp2.SetActive(true);
				starTemp3.SetActive(true);

				break;

			case 2: // this stage has been cleared and 2 star has been earned
					// Status
				isLocked = false;
				
				// Display part
				if (stage.IsNew)
				{
					lvEnable.SetActive(false);
					lvNextStage.SetActive(true);
				}
				else
				{
					lvEnable.SetActive(true);
					lvNextStage.SetActive(false);
				}
				
				lvlock.SetActive(false);
				lockIcon.SetActive(false);
				
				number.SetActive(true);

				// Star part
				starClear1.SetActive(true);
				starClear2.SetActive(true);
				starClear3.SetActive(false);

				starTemp1.SetActive(false);
				starTemp2.SetActive(false);
				starTemp3.SetActive(true);
				break;

			case 3: // this stage has been cleared and 3 star has been earned
					// Status
				isLocked = false;

				// Display part
				if (stage.IsNew)
				{
					lvEnable.SetActive(false);
					lvNextStage.SetActive(true);
				}
				else
				{
					lvEnable.SetActive(true);
					lvNextStage.SetActive(false);
				}
				
				lvlock.SetActive(false);
				lockIcon.SetActive(false);
				
				number.SetActive(true);

				// Star part
				starClear1.SetActive(true);
				starClear2.SetActive(true);
				starClear3.SetActive(true);

				starTemp1.SetActive(false);
				starTemp2.SetActive(false);
				starTemp3.SetActive(false);
				break;
		}
	}

	// On Button function
	public void OnButtonNodePressed()
	{
		if(GameUIManager.IsAnimating)
		{
			return;
		}

		if (isLocked)
		{
			// Play SFX only
			SoundManager.PlaySFX("Buzzer");
		}
		else
		{
			// Play SFX
			SoundManager.PlaySFX("Accept");

			// Control part
			Singleton<GameControl>.Instance.StartGameFromStage(stageID);

			// Analytics
			Singleton<GameAnalyticsManager>.Instance.MapTapPlayLevel(Singleton<GameManager>.Instance.planeProperty, 
				                                                     Singleton<GameManager>.Instance.worldProperty, 
				                                                     Singleton<GameManager>.Instance.stageProperty,
				                                                     star);
		}
	}
}
