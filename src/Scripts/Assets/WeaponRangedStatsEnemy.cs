/*
 * Ranged weapon stats asset whose only addition is reporting the Enemy faction.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "EnemyRangedWeapon.asset", menuName = "Item/Weapon/Ranged Enemy")]
public class WeaponRangedStatsEnemy : WeaponRangedStats
{
	public override eFaction Faction { get { return eFaction.Enemy; } }
}
