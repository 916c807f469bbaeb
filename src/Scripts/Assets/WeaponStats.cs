/*
 * Abstract damage data for weapon stat assets: base and heavy damage, crit multipliers and chance
 * modifiers, guard break chance, and a faction each subclass supplies.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public abstract class WeaponStats : ItemStats
{
	[Header("Damage")]
	public int baseDamage = 1;
	public int critMultiplier = 3;
	[Range(0f, 1f)]
	public float critChanceModifier = 0f;
	public int heavyBaseDamage = 1;
	public int heavyCritMultiplier = 3;
	public float heavyStaminaDrainRate = 0.5f;

	[Header("Heavy")]
	[Range(0f, 1f)]
	public float guardBreakChance = 0f;
	[Range(0f, 1f)]
	public float heavyCritChanceModifier = 0f;

	public abstract eFaction Faction { get; }
}
