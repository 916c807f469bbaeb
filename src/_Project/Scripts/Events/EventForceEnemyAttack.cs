/*
 * Event step that orders _enemy into a melee or ranged attack, then completes on the first update
 * frame in which GetAttacking reports false.
 */
using UnityEngine;

public class EventForceEnemyAttack : BaseEventLogic
{
	public enum AttackType
	{
		Melee,
		Ranged
	}

	[SerializeField]
	private BaseEnemy		_enemy;
	[SerializeField]
	private AttackType		_attackType;


	protected override void	EventStart()
	{
		if (_attackType == AttackType.Melee)
			_enemy.ActionAttack();
		else if (_attackType == AttackType.Ranged)
			_enemy.ActionRangedAttack();
	}
	protected override void	EventUpdate()
	{
		if (_enemy.GetAttacking() == false)
		{
			eventManager.EventComplete();
		}
	}
}
