/*
 * Shows the endless stage node only after every stage of its world has a star count of zero or
 * more. Refresh writes 0 or -1 into GameData for this stage to match. Set must run before Refresh
 * because Refresh reads worldProperty.
 */
using UnityEngine;

// Endless Stage of Event World
public class WorldStageSurvival : MonoBehaviour {
	
	// ID
	[SerializeField]
	string levelID;
	[SerializeField] LocalizationKey LCK_Text;
	
	WorldProperty worldProperty;
	
	bool isContainBeforeWorld;
	bool isUnlock;
	
	// Set Stage
	public void Set (WorldProperty world)
	{
		GameData gameData = Singleton<GameData>.Instance;
		
		worldProperty = world;

		Refresh();
	}
	
	// Refresh
	public void Refresh ()
	{
		GameData gameData = Singleton<GameData>.Instance;
		
		isUnlock = true;
		
		// A star count below zero counts as not cleared. An empty stageLevelID list leaves the
		// node unlocked.
		foreach (int ID in worldProperty.stageLevelID)
		{
			if (gameData.GetPlayerStageStar(ID.ToString()) < 0)
			{
				isUnlock = false;
				break;
			}
		}
		
		if (isUnlock)
		{
			gameObject.SetActive (true);
			// Writes the same convention back for this stage: 0 when unlocked, -1 when locked.
			gameData.SetStage (levelID, 0);
		}
		else
		{
			gameObject.SetActive (false);
			gameData.SetStage (levelID, -1);
		}
	}
	
	// Localization
	public void UpdateLocalization ()
	{
		LCK_Text.Set("ENDLESS_STAGE");
	}
	
	// Stage Node Pressed
	public void OnButtonNodePressed ()
	{
		if (GameUIManager.IsAnimating)
		{
			return;
		}
		
		SoundManager.PlaySFX("Accept");
		
		Singleton<GameControl>.Instance.StartGameFromStage(levelID);
	}
}
