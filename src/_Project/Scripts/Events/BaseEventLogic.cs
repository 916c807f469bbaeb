/*
 * Base for event steps run one after another by an EventManager on the same GameObject. Enabling a
 * step restarts its delay countdown. Update counts the delay down, calls EventStart once, and then
 * calls EventUpdate every frame until the step is disabled, which marks it Played.
 */
using UnityEngine;

public abstract class BaseEventLogic : MonoBehaviour
{
	enum eState
	{
		Delay,
		Update
	}

	[SerializeField]
	protected string		description;
	[Tooltip("Used to delay this event script from starting.")]
	[SerializeField]
	private float			delay;
	private float			_delayTimer;
	protected EventManager	eventManager;
	private eState			_state;

	public bool				Played
	{
		get;
		private set;
	}


	protected virtual void	EventStart()
	{
	}
	protected virtual void	EventUpdate()
	{
	}
	/// <summary>
	/// Unity calls Reset when the component is added, so new steps start disabled and wait for the
	/// manager to enable them.
	/// </summary>
	void					Reset()
	{
		enabled = false;
	}
	void					OnEnable()
	{
		if (!eventManager)
		{
			eventManager = GetComponent<EventManager>();
			if (!eventManager)
				Debug.LogError(GetType() + " on " + name + ": Can't find event manager!");
		}
		_delayTimer = delay;
		_state = eState.Delay;
		Played = false;
	}
	void					OnDisable()
	{
		Played = true;
	}
	void					Update()
	{
		if (_state == eState.Delay)
		{
			_delayTimer -= Time.deltaTime;
			if (_delayTimer <= 0)
			{
				EventStart();
				_state = eState.Update;
			}
		}
		else if (_state == eState.Update)
		{
			EventUpdate();
		}
	}
}
