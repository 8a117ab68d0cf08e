using UnityEngine;

/// <summary>
/// Event collision.
/// </summary>
public class EventTrigger2D : MonoBehaviour
{
	#region Event
	
	/// <summary>
	/// Occurs when OnTrigger2DEnter event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collider2D> trigger2DEnter;
	
	/// <summary>
	/// Occurs when OnTrigger2DStay event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collider2D> trigger2DStay;
	
	/// <summary>
	/// Occurs when OnTrigger2DExit event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collider2D> trigger2DExit;
	#endregion
}
