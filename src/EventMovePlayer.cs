/*
 * Drives the player through a scripted move by filling in the player's CinemaMove request rather
 * than moving the player directly.
 */
using UnityEngine;

public class EventMovePlayer : BaseEventLogic {
	[SerializeField]
	private Character.eMoveType _moveType;

	[SerializeField]
	private Transform _destination;

	[SerializeField]
	private bool _waitTillDestinationReached;

	[SerializeField]
	private float _moveSpeed = 2f;

	[SerializeField]
	private float _rotateSpeed = 70;

	[SerializeField]
	private float _stepDistance = 0.7f;

	protected override void EventStart() {
		base.EventStart();
		// Unlike the NPC events, the destination goes over as a Transform, not a captured
		// position.
		PlayerManager.Player.CinemaMove.Request = true;
		PlayerManager.Player.CinemaMove.MoveSpeed = _moveSpeed;
		PlayerManager.Player.CinemaMove.RotateSpeed = _rotateSpeed;
		PlayerManager.Player.CinemaMove.StepDistance = _stepDistance;
		PlayerManager.Player.CinemaMove.MoveType = _moveType;
		PlayerManager.Player.CinemaMove.Destination = _destination;
	}

	protected override void EventUpdate() {
		if (!_waitTillDestinationReached
			|| (_waitTillDestinationReached && !PlayerManager.Player.CinemaMove.Request)) {
			eventManager.EventComplete();
		}
	}
}
