/*
 * Collectible coin. Awake routes the EventTrigger2D enter event to Trigger, and Set copies
 * visibility and outline from a property object. A player touch hides the coin, marks the property
 * collected and adds one coin to the GameManager.
 */
using UnityEngine;

public class PatternCoin : JalnovexBehavior {

	public PatternBlock block;
	public EventTrigger2D coin;
	
	[SerializeField]
	private GameObject coinObject;
	[SerializeField]
	private GameObject coinOutline;
	
	private PatternPropertyCoin property;
	
	private void Awake() {
		coin.trigger2DEnter = Trigger;
	}
	
	public void Set(PatternPropertyCoin p) {
		property = p;
		SetState(property.state);
		SetOutline(property.outline);
	}
	
	public void SetState(bool active) {
		coinObject.SetActive(active);
	}
	
	public void SetOutline(bool active) {
		coinOutline.SetActive(active);
	}
	
	public void Trigger(Collider2D collider) {
		if (collider.gameObject.CompareTag("Player")) {
			// Trigger reads property, so Set must run before the player can reach the coin.
			property.state = false;
			SetState(false);
			SoundManager.PlaySFX("Coin");
			Singleton<GameManager>.Instance.CollectCoin(1);
		}
	}
}
