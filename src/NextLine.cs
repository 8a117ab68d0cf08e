/*
 * Survival checkpoint: on enable it forces its box collider to 8 units tall, reports a
 * Player-tagged trigger entry to the game manager, and spins the inner portal at 0.4 turns per
 * second.
 */
using UnityEngine;

public class NextLine : MonoBehaviour
{
	private const float SPEED = 0.4f;

	[SerializeField]
	private Transform portalInside;

	private float angle;

	private void OnEnable()
	{
		try
		{
			BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
			Vector2 vector = boxCollider.size;
			vector.Set(vector.x, 8f);
			boxCollider.size = vector;
		}
		catch (System.Exception)
		{
			UnityEngine.Debug.LogError("Collider not found");
		}
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag("Player"))
		{
			Singleton<GameManager>.Instance.OnPlayerTouchNextSurvival();
		}
	}

	private void Update()
	{
		angle = Time.deltaTime * SPEED * 360f;
		portalInside.localRotation *= Quaternion.Euler(Vector3.forward * angle);
	}
}
