/*
 * Shows its own game object and fills two localized labels, the attempt count and a level-start
 * message; Hide only deactivates the object.
 */
using UnityEngine;

/// <summary>
/// Manage UI of in-game.
/// </summary>
public class InGameText : MonoBehaviour
{
	[SerializeField]
	LocalizationNode LCK_Attemp;
	[SerializeField]
	LocalizationNode LCK_LevelStart;
	
	public void Show(int attempcount)
	{
		gameObject.SetActive (true);
		this.LCK_Attemp.Set("GAMEPLAY_ATTEMP", attempcount.ToString());
        this.LCK_LevelStart.Set("LEVEL_START");
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}
}
