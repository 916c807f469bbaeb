/*
 * Trigger on an enemy's block area: while the enemy is alive, a WeaponMelee from another faction
 * that enters it is passed to NotifyBlock.
 */
using UnityEngine;

public class EnemyBlock : MonoBehaviour
{
	[SerializeField]
	private BaseEnemy		_enemy;


	void					Awake()
	{
		if (_enemy == null)
			Debug.LogError("Block has no enemy assigned for " + name);
	}
	void					OnTriggerEnter(Collider other)
	{
		if (_enemy.Dead == false)
		{
			WeaponMelee melee = other.GetComponent<WeaponMelee>();
			if (melee != null && melee.Faction != _enemy.Faction)
				_enemy.NotifyBlock(melee);
		}
	}
}
