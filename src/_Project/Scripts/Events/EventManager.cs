/*
 * Runs the BaseEventLogic components on this GameObject one at a time, in the order GetComponents
 * returns them. Start collects them, and Update waits for PlatformManager.SaveDataExists before
 * starting the run. Each step calls EventComplete to disable itself and enable the next. After the
 * last step the run restarts if _looping is set; otherwise the GameObject is deactivated.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
	[SerializeField]
	private bool			_looping;


	BaseEventLogic[]	_eventComponents;
	int					_eventStepper = 0;
	bool				_initialized;
	bool				_shouldStartManager;
	bool				_managerStarted;



	/// <summary>
	/// OnEnable runs before Start on first activation, so only a later re-enable schedules a
	/// restart here; Start schedules the first run.
	/// </summary>
	void				OnEnable()
	{
		_shouldStartManager = false;
		_managerStarted = false;
		if (_initialized)
		{
			_shouldStartManager = true;
		}
	}
	void				Start()
	{
		_eventComponents = GetComponents<BaseEventLogic>();
		_initialized = true;
		_shouldStartManager = true;
	}
	void				Update()
	{
		if (_managerStarted == false && _shouldStartManager == true && PlatformManager.SaveDataExists == true)
		{
			_managerStarted = true;
			StartEventManager();
		}
	}
	void				StartEventManager()
	{
		_eventStepper = 0;

		// First loop through to see if a start event has already been set
		for (int i = 0; i < _eventComponents.Length; i++)
		{
			// A step that is already enabled becomes the start, so the steps before it are
			// skipped; when none is enabled, index 0 is enabled below.
			if (_eventComponents[i].enabled == true)
			{
				_eventStepper = i;
				break;
			}
		}
		if (_eventStepper > 0)
		{
			Debug.LogWarning("EventManager: Overriding Start Event! (type: " + _eventComponents[_eventStepper].GetType() + " index: " + _eventStepper + ")");
		}
		else
		{
			if (_eventComponents.Length > 0)
				_eventComponents[_eventStepper].enabled = true;
		}
	}
	/// <summary>
	/// For example, with three steps, completing index 2 makes _eventStepper 3, which equals the
	/// length and so ends or restarts the run.
	/// </summary>
	public void			EventComplete()
	{
		_eventComponents[_eventStepper].enabled = false;

		// Prepare next event
		_eventStepper++;
		if (_eventStepper == _eventComponents.Length)
		{
			if (_looping == true)
			{
				StartEventManager();
			}
			else
			{
				// All events complete
				gameObject.SetActive(false);
			}
		}
		else
		{
			_eventComponents[_eventStepper].enabled = true;
		}
	}
}
