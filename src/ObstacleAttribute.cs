/*
 * Base for special obstacles; ResetObstacle is an empty hook that subclasses override.
 */
using UnityEngine;

public abstract class ObstacleAttribute : JalnovexBehavior
{
	public virtual void ResetObstacle()
	{
	}
}
