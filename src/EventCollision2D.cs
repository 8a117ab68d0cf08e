using UnityEngine;

/// <summary>
/// Event collision.
/// </summary>
public class EventCollision2D : MonoBehaviour
{
	#region Event
	
	/// <summary>
	/// Occurs when OnCollision2DEnter event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collision2D> collision2DEnter;
	
	/// <summary>
	/// Occurs when OnCollision2DStay event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collision2D> collision2DStay;
	
	/// <summary>
	/// Occurs when OnCollision2DExit event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collision2D> collision2DExit;
	#endregion
}
