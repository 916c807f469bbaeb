/*
 * Sends the assigned mover toward the destination's position at event start, then completes the
 * event during update.
 */
using UnityEngine;

public class EventMoveMover : BaseEventLogic {
	[SerializeField]
	private Mover _mover;

	[SerializeField]
	private Transform _destination;

	[SerializeField]
	private float _fadeTime;

	[SerializeField]
	private bool _waitTillDestinationReached;

	[SerializeField]
	private float _moveSpeed = 3;

	protected override void EventStart() {
		base.EventStart();
		_mover.MoveToPostion(_destination.position, _moveSpeed, _fadeTime);
	}

	protected override void EventUpdate() {
		// With waiting off, completion does not depend on the mover at all; with it on, completion
		// waits until Moving is false.
		if (!_waitTillDestinationReached
			|| (_waitTillDestinationReached && !_mover.Moving)) {
			eventManager.EventComplete();
		}
	}
}
