/*
 * Resets melee positions through CombatManager and completes immediately.
 */
using UnityEngine;

public class EventResetMeleePositions : BaseEventLogic {
	protected override void EventStart() {
		base.EventStart();
		CombatManager.ResetMeleePositions();
		eventManager.EventComplete();
	}
}
