/*
 * Stops the assigned reinforcements at event start and completes in the same call.
 */
using UnityEngine;

public class EventReinformentsStop : BaseEventLogic {
	[SerializeField]
	private Reinforcements _reinforcements;

	protected override void EventStart() {
		base.EventStart();
		_reinforcements.Stop();
		eventManager.EventComplete();
	}
}
