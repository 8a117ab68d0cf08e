/// <summary>
/// Registers with the JalnovexUpdate loop while enabled, and on each tick passes parallaxPosition
/// to every ParallaxElement. ForceUpdate runs the same pass on demand.
/// </summary>
public class ParallaxControl : JalnovexBehavior, IJalnovexUpdate {

	public float parallaxPosition;
	[UnityEngine.SerializeField]
	private ParallaxElement[] parallaxList;

	private int index;

	private void OnEnable() {
		Singleton<JalnovexUpdate>.Instance.Add(this);
	}
	
	private void OnDisable() {
		// Removal is skipped when the update singleton no longer exists.
		if (Singleton<JalnovexUpdate>.Instance != null) {
			Singleton<JalnovexUpdate>.Instance.Remove(this);
		}
	}
	
	public void ForceUpdate() {
		JalnovexUpdate();
	}

	public void JalnovexUpdate() {
		for (index = 0; index < parallaxList.Length; index++) {
			parallaxList[index].UpdatePosition(parallaxPosition);
		}
	}
}
