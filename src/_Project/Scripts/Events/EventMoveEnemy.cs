/*
 * Event step that sends _enemy to customLocation if one is set, or otherwise to _moveMeleeSlot
 * when that slot is open. It completes at once, or, when waiting is enabled, once GetMoving
 * reports false.
 */
using UnityEngine;

public class EventMoveEnemy : BaseEventLogic
{
	[SerializeField]
	BaseEnemy						_enemy;
	[SerializeField]
	private Character.eMoveType		_moveType;
	[SerializeField]
	private CombatManager.eSlot		_moveMeleeSlot;
	public GameObject				customLocation;
	[SerializeField]
	private bool					_waitTillDestinationReached = true;


	protected override void EventStart()
	{
		base.EventStart();

		// customLocation takes priority over the melee slot; with no location and a slot of None,
		// the step only logs an error.
		if (customLocation != null)
			_enemy.ActionMoveToPos(customLocation.transform.position, _moveType);
		else if (_moveMeleeSlot != CombatManager.eSlot.None)
		{
			if (CombatManager.CheckMeleeSlotOpen(_moveMeleeSlot) == true)
				_enemy.ActionMoveToPos(_moveMeleeSlot, _moveType);
			else
				Debug.LogError("Slot " + _moveMeleeSlot + " is not open for " + _enemy.name);
		}
		else
			Debug.LogError("EventMoveEnemy - No custom location or valid melee slot!");
	}
	protected override void EventUpdate()
	{
		if (_waitTillDestinationReached == false || (_waitTillDestinationReached == true && _enemy.GetMoving() == false))
			eventManager.EventComplete();
	}
}
