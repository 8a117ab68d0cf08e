using UnityEngine;

/// <summary>
/// Event collision.
/// </summary>
public class EventTrigger : MonoBehaviour
{
	#region Event

	/// <summary>
	/// Occurs when OnTriggerEnter event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collider> triggerEnter;
	
	/// <summary>
	/// Occurs when OnTriggerStay event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collider> triggerStay;

	/// <summary>
	/// Occurs when OnTriggerExit event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collider> triggerExit;
	#endregion
}
