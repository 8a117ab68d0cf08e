/*
 * Serializable record, editable in the Unity inspector, holding one plane's id, names, unlock
 * amounts, PlaneControl, smoke, explosion and sound references, and state flags.
 */
using UnityEngine;

[System.Serializable]
public class PlaneProperty
{
	public int planeID;
	public string planeName;
	public string planeNameKey;
	public int unlockCoins;
	public int unlockStars;
	public PlaneControl plane;
	public PlaneParticles smoke;
	public GameObject explodeEffect;
	public AudioClip explodeSound;
	public AudioClip flyingSound;
	public bool isHidden;
	public bool isConditionUnlock;
	public string conditionUnlockKey;
	public bool isComingSoon;
}
