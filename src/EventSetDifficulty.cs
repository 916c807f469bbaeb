/*
 * Sets the combat difficulty on the CombatManager instance and completes immediately.
 */
using UnityEngine;

public class EventSetDifficulty : BaseEventLogic {
	[SerializeField]
	private CombatManager.Difficulties _difficulty;

	protected override void EventStart() {
		CombatManager.Instance.Difficulty = _difficulty;
		eventManager.EventComplete();
	}
}
