/*
 * Melee stats asset for enemies, adding swing and combo swing durations and one swing sound;
 * faction is Enemy.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "EnemyMeleeWeapon.asset", menuName = "Item/Weapon/Melee Enemy")]
public class WeaponMeleeStatsEnemy : WeaponMeleeStats
{
	[Header("Swing Durations")]
	public float swingDuration = 1.0f;
	public float comboSwingDuration = 1.0f;

	public SoundEvent normalSwing;

	public override eFaction Faction { get { return eFaction.Enemy; } }
}
