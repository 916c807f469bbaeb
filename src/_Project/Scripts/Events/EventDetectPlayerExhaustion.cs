/*
 * Event step that plays a prompt at _promptLocation every _promptTime seconds until the player is
 * exhausted. It picks the keep-swinging prompt when the player swung within the last
 * _swingCooldownTime seconds.
 */
using UnityEngine;

public class EventDetectPlayerExhaustion : BaseEventLogic
{
	float		_promptTimer;
	/// <summary>
	/// EventStart does not reset this timer, so its value carries over if the step runs again.
	/// </summary>
	float		_swingCooldownTimer;

	[Header("Prompts")]
	[SerializeField]
	SoundEvent	_swingPrompt;
	[SerializeField]
	SoundEvent	_keepSwingingPrompt;
	[SerializeField]
	Transform	_promptLocation;
	[Header("Timers")]
	[SerializeField]
	float		_promptTime = 4.0f;
	[SerializeField]
	float		_swingCooldownTime = 5.0f;

	protected override void EventStart()
	{
		base.EventStart();

		_promptTimer = 0.0f;
	}

	protected override void EventUpdate()
	{
		_promptTimer += Time.deltaTime;
		if (PlayerManager.Player.PlayerWeapon.Swinging == true)
			_swingCooldownTimer = _swingCooldownTime;
		else
			_swingCooldownTimer = Mathf.Max(0, _swingCooldownTimer - Time.deltaTime);

		// If we're supposed to prompt
		if (_promptTimer >= _promptTime)
		{
			// With the default 4 and 5 seconds, a swing that ends at 2 s leaves 3 s of cooldown at
			// the 4 s prompt (keep swinging) and none at the 8 s prompt (swing).
			if (_swingCooldownTimer > 0)
				SoundManager.PlaySound(_keepSwingingPrompt, GetInstanceID(), _promptLocation, 0, true);
			else
				SoundManager.PlaySound(_swingPrompt, GetInstanceID(), _promptLocation, 0, true);

			_promptTimer = 0.0f;
		}
		if (PlayerManager.Player.Exhausted == true)
			eventManager.EventComplete();
	}
}
