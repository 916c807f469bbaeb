/*
 * Sends the NPC to the player and completes the event during update, optionally after the NPC
 * stops moving.
 */
using UnityEngine;

public class EventMoveNPCToPlayer : BaseEventLogic {
	[SerializeField]
	private NPC _npc;

	[SerializeField]
	private Character.eMoveType _moveType;

	[SerializeField]
	private bool _waitTillDestinationReached;

	[SerializeField]
	private bool _useSmoothStep = true;

	protected override void EventStart() {
		base.EventStart();
		// The player's position is captured once here, so the NPC heads to where the player stood
		// at event start.
		_npc.MoveToPostion(PlayerManager.Player.transform.position, _moveType, _useSmoothStep);
	}

	protected override void EventUpdate() {
		if (!_waitTillDestinationReached
			|| (_waitTillDestinationReached && !_npc.Moving)) {
			eventManager.EventComplete();
		}
	}
}
