/*
 * Plays or queries entries of soundEvents by index, keyed to this component's instance ID so that
 * both calls address the same sound.
 */
using UnityEngine;

public class EnemyVOController : MonoBehaviour
{
	private GameObject masterVolume;
	public SoundEvent[] soundEvents;

	void Start () 
	{
	}
	
	public void PlaySound(int s)
	{
		SoundManager.PlaySound(soundEvents[s], GetInstanceID(), transform, 0, true);
	}

	public bool IsSoundPlaying(int s)
	{
		return SoundManager.IsSoundPlaying(soundEvents[s], GetInstanceID());
	}
}
