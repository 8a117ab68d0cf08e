/*
 * Defines per-world gameplay hooks on a ScriptableObject asset, each an empty virtual method that
 * subclasses override as needed.
 */
using UnityEngine;

public abstract class WorldAbility : ScriptableObject
{
	public virtual void OnGameStart() { }
	public virtual void OnGameEnd() { }
	public virtual void OnPlaneCrash() { }
	public virtual void OnPlaneFallOff() { }
	public virtual void OnFinish() { }
	public virtual void OnNextWorld() { }
	public virtual void OnCoinCollect() { }
	public virtual void OnPointCollect() { }
	public virtual void OnFuelCollect(){ }
}
