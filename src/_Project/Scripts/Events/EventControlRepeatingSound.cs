/*
 * Event step that restarts a RepeatingSound, or stops it after it finishes or immediately, in
 * EventStart.
 */
using UnityEngine;

public class EventControlRepeatingSound : BaseEventLogic
{
	enum eControl
	{
		StartAgain,
		StopAfterFinish,
		StopImmediately
	}
	[SerializeField]
	private RepeatingSound		_sound;
	[SerializeField]
	private eControl			_control;
	[SerializeField]
	private bool				_waitTillSoundFinished = true;


	protected override void		EventStart()
	{
		base.EventStart();
		if (_control == eControl.StartAgain)
		{
			_sound.StartSoundAgain();
		}
		else if (_control == eControl.StopAfterFinish)
		{
			_sound.StopSoundAfterFinish();
		}
		else if (_control == eControl.StopImmediately)
		{
			_sound.StopSoundImmediately();
		}
	}
	protected override void		EventUpdate()
	{
		base.EventUpdate();
		// Only StopAfterFinish with waiting enabled holds the step until IsSoundPlaying is false;
		// every other case completes on the first update frame.
		if (_control == eControl.StopAfterFinish && _waitTillSoundFinished == true)
		{
			if (_sound.IsSoundPlaying() == false)
				eventManager.EventComplete();
		}
		else
			eventManager.EventComplete();
	}
}
