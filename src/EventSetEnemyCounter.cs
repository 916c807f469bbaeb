/*
 * Sets the enemy's counter chance, limited to 0 to 1 in the inspector, then completes.
 */
using UnityEngine;

public class EventSetEnemyCounter : BaseEventLogic {
	[SerializeField]
	private BaseEnemy _enemy;

	[SerializeField]
	[Range(0.0f, 1.0f)]
	private float _counterChance = 1;

	protected override void EventUpdate() {
		_enemy.EnemyCounterChance = _counterChance;
		eventManager.EventComplete();
	}
}
