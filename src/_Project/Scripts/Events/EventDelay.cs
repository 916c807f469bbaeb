/*
 * Step whose only effect is the inherited delay; it logs its description and completes.
 */
using UnityEngine;

public class EventDelay : BaseEventLogic
{
	protected override void EventStart()
	{
		Debug.Log("Event Delay - Description = " + description);
		eventManager.EventComplete();
	}
}
