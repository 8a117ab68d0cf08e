/*
 * Teleports the player to destinationPortal and shifts the level's scenery by the x gap, less the
 * player's collider diameter, in the matching direction.
 */
using UnityEngine;

public class ObstraclePortal : MonoBehaviour 
{
	public Transform destinationPortal;
	
	bool isBackward;
	float distance;
	
	void Start () 
	{
		isBackward = false;
		
		// For example, a portal at x=10 with its destination at x=30 gives distance -20 and
		// isBackward true.
		distance = transform.position.x - destinationPortal.position.x;
		
		if (transform.position.x <= destinationPortal.position.x)
		{
			isBackward = true;
		}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			NewGameManager gameManager = Singleton<NewGameManager>.Instance;
			
			Vector2 position = destinationPortal.position;
			other.transform.position = position;
			
			// The player's diameter, taken from the radius of its CircleCollider2D.
			float width = gameManager.player.GetComponent<CircleCollider2D>().radius * 2;
			
			gameManager.levelManager.MoveSceneryLayer(distance - width, isBackward);
		}
	}
}
