// The game's own helper base class for behaviours: caches the components its subclasses reach for.
using UnityEngine;

public class JalnovexBehavior : LuviBehavior
{
	private Rigidbody2D cachedRigidbody2D;

	public Rigidbody2D rigidbody2D
	{
		get
		{
			if (cachedRigidbody2D == null)
			{
				cachedRigidbody2D = GetComponent<Rigidbody2D>();
			}
			return cachedRigidbody2D;
		}
	}
}
