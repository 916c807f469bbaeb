/*
 * Polls the assigned reinforcements each update and completes the event once they report complete.
 */
using UnityEngine;

public class EventReinformentsComplete : BaseEventLogic {
	[SerializeField]
	private Reinforcements _reinforcements;

	protected override void EventUpdate() {
		if (_reinforcements.Complete()) {
			eventManager.EventComplete();
		}
	}
}
