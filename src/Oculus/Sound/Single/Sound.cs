/*
 * Sound playback option enums; SoundPriority is centred on Default at zero, and EmitterChannel
 * uses -1 for None.
 */
using System;
using UnityEngine;

namespace OVR
{
	public enum FreqHint
	{
		None = 0,
		Wide,
		Narrow,
	}

	public enum SoundFXNext
	{
		Random,
		Sequential
	}

	public enum SoundPriority
	{
		VeryLow = -2,
		Low = -1,
		Default = 0,
		High = 1,
		VeryHigh = 2
	}

	public enum PreloadSounds
	{
		Default,
		Preload,
		ManualPreload
	}

	public enum Fade
	{
		In,
		Out,
	}

	public enum EmitterChannel
	{
		None = -1,
		Reserved = 0,
		Any = 1
	}
}
