/*
 * Serializable base stats for ranged weapons: sound events for draw, fire and flight, a projectile
 * speed, and the ranged-weapon item type.
 */
using UnityEngine;

[System.Serializable]
public abstract class WeaponRangedStats : WeaponStats
{
	[Header("Sound Events")]
	public SoundEvent Draw;
	public SoundEvent Fire;
	public SoundEvent Flight;

	[Header("Projectile Speed")]
	public float Speed = 10f;

	public override ItemStats.eItemType ItemType { get { return ItemStats.eItemType.RangedWeapon; } }
}
