/*
 * Fuel pickup. Awake routes the EventTrigger2D enter event to Trigger, and Set shows or hides the
 * fuel from its property. A player touch hides it, plays the coin sound and calls CollectFuel.
 */
using UnityEngine;

public class PatternFuel : JalnovexBehavior {

	public PatternBlock block;
	public EventTrigger2D coin;
	
	[SerializeField]
	private GameObject fuelObject;
	
	private PatternPropertyFuel property;
	
	private void Awake() {
		coin.trigger2DEnter = Trigger;
	}
	
	public void Set(PatternPropertyFuel p) {
		property = p;
		SetState(property.state);
	}
	
	public void SetState(bool active) {
		fuelObject.SetActive(active);
	}
	
	public void Trigger(Collider2D collider) {
		if (collider.gameObject.CompareTag("Player")) {
			// Only the object is hidden; property.state is left unchanged.
			SetState(false);
			SoundManager.PlaySFX("Coin");
			Singleton<GameManager>.Instance.CollectFuel();
		}
	}
}
