/*
 * Enables the zone's collider at start and completes once the zone reports the player inside.
 */
using UnityEngine;

public class EventTriggerCheck : BaseEventLogic {

	[SerializeField]
	private Zone _zoneToCheck;

	protected override void EventStart()
	{
		if(_zoneToCheck != null)
		{
			_zoneToCheck.Collider.enabled = true;
		}
	}

	protected override void EventUpdate() {
		// With no zone assigned this condition is always false, so the event never completes.
		if (_zoneToCheck && _zoneToCheck.PlayerInside) {
			Debug.Log("EventTriggerCheck is DONE! Disabling itself!");
			eventManager.EventComplete();
		}
	}
}
