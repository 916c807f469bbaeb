/*
 * Ranged weapon stats asset for the player, adding a reload time and reporting the Player faction.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PlayerRangedWeapon.asset", menuName = "Item/Weapon/Ranged Player")]
public class WeaponRangedStatsPlayer : WeaponRangedStats
{
	[Header("Reload")]
	public float ReloadTime;

	public override eFaction Faction { get { return eFaction.Player; } }
}
