/*
 * Starts the assigned NPC walking to a destination and completes the event during update,
 * optionally only after the NPC stops moving.
 */
using UnityEngine;

public class EventMoveNPC : BaseEventLogic {
	[SerializeField]
	private NPC _npc;

	[SerializeField]
	private Transform _destination;

	[SerializeField]
	private Character.eMoveType _moveType;

	[SerializeField]
	private bool _waitTillDestinationReached;

	[SerializeField]
	private bool _useSmoothStep = true;

	protected override void EventStart() {
		base.EventStart();
		// Only the destination's position at this moment is passed, so later movement of that
		// transform is not followed.
		_npc.MoveToPostion(_destination.position, _moveType, _useSmoothStep);
	}

	protected override void EventUpdate() {
		if (!_waitTillDestinationReached
			|| (_waitTillDestinationReached && !_npc.Moving)) {
			eventManager.EventComplete();
		}
	}
}
