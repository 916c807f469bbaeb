/*
 * Polls the assigned squad each update and completes once it reports complete.
 */
using UnityEngine;

public class EventSquadComplete : BaseEventLogic {
	[SerializeField]
	private Squad _squad;

	protected override void EventUpdate() {
		if (_squad.Complete()) {
			eventManager.EventComplete();
		}
	}
}
