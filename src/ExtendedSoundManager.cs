/*
 * Plays or returns clips from the sfx array by index, using the AudioSource on this object.
 */
using UnityEngine;

public class ExtendedSoundManager : MonoBehaviour {
	public AudioClip[] sfx;

	public void PlaySound (int n) {
		GetComponent<AudioSource>().PlayOneShot(sfx[n]);
	}

	public AudioClip GetAudioClip(int n) {
		return sfx[n];
	}
}
