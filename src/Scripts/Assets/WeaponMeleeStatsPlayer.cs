/*
 * Melee stats asset for the player with a swing cooldown, a 0–1 stamina cost, and per-effort
 * stamina thresholds, swing sounds and swing durations; faction is Player.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PlayerMeleeWeapon.asset", menuName = "Item/Weapon/Melee Player")]
public class WeaponMeleeStatsPlayer : WeaponMeleeStats
{
	public float swingCooldown;

	[Range(0.0f, 1.0f)]
	public float staminaCost = 0.2f;
	[EnumArray(typeof(Player.eEffort))]
	public float[] staminaThresholds;

	[EnumArray(typeof(Player.eEffort))]
	public SoundEvent[] swing;
	[EnumArray(typeof(Player.eEffort))]
	public float[] swingDuration;

	public override eFaction Faction { get { return eFaction.Player; } }
}
