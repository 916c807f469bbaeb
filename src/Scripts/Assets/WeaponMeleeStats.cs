/*
 * Abstract melee data adding a weapon type, draw, sheath, parry, charge and guard-broken sounds,
 * per-surface drop sounds and a guard-broken speed modifier; the item type is always MeleeWeapon.
 */
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public abstract class WeaponMeleeStats : WeaponStats
{
	public enum WeaponType
	{
		LightBlade,
		HeavyBlade,
		LightBlunt,
		HeavyBlunt,
		LightSlash,
		HeavySlash	//Or thrust
	}

	[Header("Melee Type")]
	public WeaponType weaponType;

	[Header("Sound Events")]
	public SoundEvent draw;
	public SoundEvent sheath;
	public SoundEvent parry;
	public SoundEvent heavyCharged;
	public SoundEvent guardBroken;
	[EnumArray(typeof(LocationType))]
	public SoundEvent[] drops;

	/// <summary>
	/// WeaponMelee.BrokeOpponentGuard uses this as the timer drain rate for the rest of the swing.
	/// </summary>
	[Range(0f, 1f)]
	public float guardBrokeSpeedModifier = 0.5f;

	public override ItemStats.eItemType ItemType { get { return ItemStats.eItemType.MeleeWeapon; } }
	/// <summary>
	/// HeavySlash counts as heavy; blunt and slash types are never blades.
	/// </summary>
	public bool HeavyWeapon { get { return weaponType == WeaponType.HeavyBlade || weaponType == WeaponType.HeavyBlunt || weaponType == WeaponType.HeavySlash; } }
	public bool BladeWeapon { get { return weaponType == WeaponType.HeavyBlade || weaponType == WeaponType.LightBlade; } }
}
