using UnityEngine;

/// <summary>
/// Event collision.
/// </summary>
public class EventCollision : MonoBehaviour
{
	#region Event

	/// <summary>
	/// Occurs when OnCollisionEnter event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collision> collisionEnter;
	
	/// <summary>
	/// Occurs when OnCollisionStay event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collision> collisionStay;

	/// <summary>
	/// Occurs when OnCollisionExit event and collision layer id as same as setted collision layer.
	/// </summary>
	public System.Action<Collision> collisionExit;
	#endregion
}
