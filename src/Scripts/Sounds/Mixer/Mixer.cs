/*
 * Music transition names and a struct pairing an AudioMixerSnapshot with its fade time.
 */
using UnityEngine;
using UnityEngine.Audio;

public enum MusicTransitionList
{
	None,
	Death,
	Victory,
	Combat01,
	Combat02,
	Adventure01,
	Adventure02,
	Flashback01,
	Flashback02,
	Time01,
	Time02,
	Unused01,
	Unused02,
	Unused03,
	Unused04,
	Unused05,
}

public struct ReflectionSnapshot
{
	public AudioMixerSnapshot mixerSnapshot;
	public float fadeTime;
}
