/*
 * Point pickup. Awake routes the EventTrigger2D enter event to Trigger, and Set shows or hides it
 * from its property. A player touch hides it, clears property.state, plays the coin sound and
 * calls CollectPoint.
 */
using UnityEngine;

public class PatternPoint : JalnovexBehavior {
	public PatternBlock block;
	public EventTrigger2D point;
	
	[SerializeField]
	private GameObject pointObject;
	
	private PatternPropertyPoint property;
	
	private void Awake() {
		point.trigger2DEnter = Trigger;
	}
	
	public void Set(PatternPropertyPoint p) {
		property = p;
		SetState(property.state);
	}
	
	public void SetState(bool active) {
		pointObject.SetActive(active);
	}
	
	public void Trigger(Collider2D collider) {
		if (collider.gameObject.CompareTag("Player")) {
			// Clearing the stored state records the pickup as taken for the next Set.
			property.state = false;
			SetState(false);
			SoundManager.PlaySFX("Coin");
			Singleton<GameManager>.Instance.CollectPoint();
		}
	}
}
