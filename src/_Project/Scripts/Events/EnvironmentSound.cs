/*
 * Sound emitter keyed to its own instance ID: it can start _sound on Start, and event steps call
 * PlaySound to start it only when it is not already playing, or StopSound to stop it with a fade.
 */
using UnityEngine;

public class EnvironmentSound : MonoBehaviour
{
	[SerializeField] SoundEvent			_sound;
	[SerializeField] private bool		_playOnStart = true;


	void								Start()
	{
		if (_playOnStart == true)
			SoundManager.PlaySound(_sound, GetInstanceID(), transform, 0, true);
	}
	public void							PlaySound(float fadeTime = 0)
	{
		if (SoundManager.IsSoundPlaying(_sound, GetInstanceID()) == false)
			SoundManager.PlaySound(_sound, GetInstanceID(), transform, fadeTime, true);
	}
	public void							StopSound(float fadeTime = 0)
	{
		SoundManager.StopSound(_sound, GetInstanceID(), fadeTime);
	}
}
