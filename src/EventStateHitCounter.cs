/*
 * Seeds Uncle's tutorial hit count at start, then, once that count is at or below zero, runs down
 * a delay before completing the event.
 */
using UnityEngine;

public class EventStateHitCounter : BaseEventLogic {
	[Tooltip("Input how many times the enemy needs to be hit before this event is finished")]
	public int hitCounter;

	[Tooltip("Before moving to next event this timer must reach 0")]
	public float waitBeforeMovingToNextEvent;


	[SerializeField]
	private Uncle _uncle;

	protected override void EventStart() {
		base.EventStart();
		// The update only reads TutorialHitCount back; this class never lowers it.
		_uncle.TutorialHitCount = hitCounter;
	}

	protected override void EventUpdate() {
		if(_uncle.TutorialHitCount <= 0 && waitBeforeMovingToNextEvent <= 0f) {
			eventManager.EventComplete();
		}
		else if(_uncle.TutorialHitCount <= 0 && waitBeforeMovingToNextEvent > 0f) {
			// The delay field itself is decremented; example: 0.5 seconds at 60 frames per second
			// finishes about 30 updates after the hits reach zero.
			waitBeforeMovingToNextEvent -= Time.deltaTime;
		}
	}
}
