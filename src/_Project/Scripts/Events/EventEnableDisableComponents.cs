/*
 * Event step that sets enabled to _enable on every listed component, then completes immediately.
 */
using UnityEngine;

public class EventEnableDisableComponents : BaseEventLogic
{
	[SerializeField]
	private MonoBehaviour[]		_components;
	[Tooltip("True to enable, false to disable")]
	[SerializeField]
	private bool				_enable = true;

	protected override void	EventStart()
	{
		for (int i = 0; i < _components.Length; i++)
			_components[i].enabled = _enable;
		eventManager.EventComplete();
	}
}
