using UnityEngine;

// Stage locker of each world
// Checks star count of the player
public class WorldStageLock : MonoBehaviour 
{
	[SerializeField] private UILabel number;
	
	private NewWorldProperty worldProperty;
	private NewWorldProperty nextWorldProperty;
	private PlayerDataManager player;
	
	// Refresh the counter initially
	public void Set(NewWorldProperty world)
	{		
		player = Singleton<PlayerDataManager>.Instance;
		worldProperty = world;
		
		// Get required world property
		nextWorldProperty = Singleton<GameData>.Instance.FindWorldProperty(x => x.WorldID == worldProperty.NextWorldIDUnlock);
		Refresh();
	}

	// Element refresh part
	public void Refresh()
	{
		player = Singleton<PlayerDataManager>.Instance;
		
		// If there is no next world... then no need to lock it
		if (this.worldProperty.IsNoNextWorld)
		{
			return;
		}
		
		// Unlock if the next world is already unlocked 
		if (player.playerData.WorldList.Exists(x => x.WorldID == worldProperty.NextWorldIDUnlock))
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);
			// Shows the player's total stars against the star count the next world needs, such as
			// "12 / 30".
			number.text = player.playerData.Stars + " / " + nextWorldProperty.StarsUnlocked;
		}
	}
}
