/*
 * Serializable voice line that plays its sound event under a caller-supplied id, from soundSource,
 * or from the player's matching sound source when soundOverride is not None; StopLine stops it by
 * the same id.
 */
using System;
using UnityEngine;

[Serializable]
public struct DialogueLine {
	public SoundEvent soundEvent;
	public Player.eSoundSources soundOverride;
	public Transform soundSource;

	public void PlayLine(int id) {
		if (soundOverride == Player.eSoundSources.None) {
			SoundManager.PlaySound(soundEvent, id, soundSource, 0.0f, true);
		}
		else {
			SoundManager.PlaySound(soundEvent, id, PlayerManager.Player.SoundSource(soundOverride), 0.0f, true);
		}
	}

	public void StopLine(int id) {
		SoundManager.StopSound(soundEvent, id, 0.0f);
	}
}
