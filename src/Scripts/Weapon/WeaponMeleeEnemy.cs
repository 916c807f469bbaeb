/*
 * A melee weapon subclass whose Faction property always returns the enemy faction.
 */
using UnityEngine;

public class WeaponMeleeEnemy : WeaponMelee
{ 
	public override eFaction Faction { get { return eFaction.Enemy; } }
}
