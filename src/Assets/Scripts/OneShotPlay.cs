using UnityEngine;

/// <summary>
/// One shot. Plays the sound immediately and on the
/// components gameobject
/// </summary>
public class OneShotPlay : MonoBehaviour
{
	public SoundEvent soundEvent;
	public void Start()
	{
		SoundManager.PlaySound(soundEvent, GetInstanceID(), transform);
	}
}
