/*
 * A melee weapon subclass whose Faction property always returns the player faction.
 */
using UnityEngine;

public class WeaponMeleePlayer : WeaponMelee
{
	public override eFaction Faction { get { return eFaction.Player; } }
}
