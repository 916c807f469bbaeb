/*
 * Event step that starts or stops the _forceFeedback rumble through InputManager and completes
 * immediately in EventStart.
 */
using UnityEngine;

public class EventControlForceFeedback : BaseEventLogic
{
	enum eControl
	{
		Play,
		Stop
	}

	[SerializeField]
	private ForceFeedback	_forceFeedback;
	[SerializeField]
	private eControl		_control;


	protected override void	EventStart()
	{
		base.EventStart();
		if (_control == eControl.Play)
		{
			InputManager.SetRumble(_forceFeedback);
		}
		else if (_control == eControl.Stop)
		{
			InputManager.StopRumble(_forceFeedback);
		}
		eventManager.EventComplete();
	}
}
