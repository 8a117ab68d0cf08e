/*
 * Overrides nothing, so every world hook stays an inherited no-op.
 */
using UnityEngine;

public class WorldAbilityNormal : WorldAbility
{

}
