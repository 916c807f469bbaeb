/*
 * Event step that plays or stops the optional _sound and each entry of _sounds with _fadeTime,
 * then completes inside EventStart without waiting for the fades.
 */
using UnityEngine;

public class EventControlEnvironmentSound : BaseEventLogic
{
	enum eControl
	{
		Play,
		Stop
	}

	[SerializeField]
	private EnvironmentSound		_sound;
	[SerializeField]
	private EnvironmentSound[]		_sounds;
	[SerializeField]
	private eControl				_control;
	[SerializeField]
	private float					_fadeTime;


	protected override void			EventStart()
	{
		base.EventStart();
		if (_control == eControl.Play)
		{
			if (_sound)
				_sound.PlaySound(_fadeTime);
			// EnvironmentSound.PlaySound skips a sound that is already playing, so running this
			// step again does not stack copies.
			for (int i = 0; i < _sounds.Length; i++)
				_sounds[i].PlaySound(_fadeTime);
		}
		else if (_control == eControl.Stop)
		{
			if (_sound)
				_sound.StopSound(_fadeTime);
			for (int i = 0; i < _sounds.Length; i++)
				_sounds[i].StopSound(_fadeTime);
		}
		eventManager.EventComplete();
	}
}
