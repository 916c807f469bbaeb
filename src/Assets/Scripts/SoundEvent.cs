using UnityEngine;
using System;
using UnityEngine.Audio;
using UnityEngine.Serialization;

//----------------------------------------------
//
// Summary - Sound events are groups of sounds combined together to create a single sound event 
//
//	e.g. a sword slash could contain a hit, a whoosh, and the characters grunts, this would be a single sound event
//
//----------------------------------------------
[Serializable]
public class SoundEvent : ScriptableObject
{
	//Property: True when the sound event is a narration
	[SerializeField]
	private bool _isNarrator;

	[Header("Settings")]
	[SerializeField, FormerlySerializedAs("mixer")]
	private AudioMixerGroup _mixer;

	//Component: Used to get a sound that is associated with either the player Male or Female
	[SerializeField]
	private AudioMixerGroup _femaleMixer;

	//Property: Any property that affects each sound made from the sound event are present here
	public bool randomizePitch;

	//Property: Sound Event looping
	public bool loop;

	//Property: Will add a delay to the length of the sound used in RepeatingSound for ambient sounds
	[Tooltip("Play sound after this much time has passed")]
	public float delaySound;

	//Property: Sound Event caused by reflections
	public bool reflections;

	[Header("Audio Clips")]
	//Component: Audio Clip that is played when the return type audio clip is called
	[SerializeField]
	private AudioClip[] _audioClips = new AudioClip[1];

	//Component: Used to get a sound that is associated with either the player Male or Female
	[SerializeField]
	private AudioClip[] _audioClipsFemale = new AudioClip[1];

	//We shuffle a copy of the Audio Clips array
	[NonSerialized]
	private AudioClip[] _shuffledAudioClips;

	//We shuffle a copy of the Audio Clips array but for female clips this time around
	[NonSerialized]
	private AudioClip[] _shuffledFemaleAudioClips;

	//Logic: We keep track of the index we are currently at for the male clips
	[NonSerialized]
	private int _shuffledIndex = -1;

	//Logic: We keep track of the index we are currently at for the female clips
	[NonSerialized]
	private int _shuffledFemaleIndex = -1;


	//Property: Volume level of the sound
	[Range(0.0f, 1.0f)]
	public float volume = 1.0f;
	
	//Property: We can also adjust the pitch level if the sound is playing too high or low
	public float minPitch = 1.0f;
	public float maxPitch = 1.0f;
	
	//Property: Some sounds don't have to be in 3D space and can be played without taking position into account
	public bool play3DSound = true;
	
	//Property: How close does the sound have to be before it sounds "loud")
	public float minDistance = 0.5f;

	//Property: How far does the sound have to be to be the quietest the sound can be
	public float maxDistance = 35.0f;

	//Property: What is the longest sound clip within this sound event
	public float LongestLength
	{
		get
		{
			// The result depends on the male/female choice, so it can change when the gender or
			// keyboard state changes. It is 0 when no clip is set.
			float longestLength = 0.0f;

			if(UseFemaleAudioClip())
			{
				longestLength = GetLongestLength(_audioClipsFemale);
			}
			else
			{
				longestLength = GetLongestLength(_audioClips);
			}

			return longestLength;
		}
	}

	//Function: Return the length of the audio clip with the longest length
	private float GetLongestLength(AudioClip[] audioClips)
	{
		float longestLength = 0.0f;

		for(int i = 0; i < audioClips.Length; i++)
		{
			// Empty slots are skipped and do not count as length.
			if(audioClips[i] && audioClips[i].length > longestLength)
			{
				longestLength = audioClips[i].length;
			}
		}

		return longestLength;
	}

	//Property: Get the mixer component properly depending on whether the SoundEvent has a male or female exposed parameter
	public AudioMixerGroup Mixer
	{
		get
		{
			AudioMixerGroup mixer = _mixer;

			//Logic: If the mixer running the sound event has a female audio group as well (for frmale sfx and narrations), 
			//then we use that one instead
			if(UseFemaleAudioClip() && _femaleMixer)
			{
				// The female mixer is used only when female clips were chosen and a female mixer
				// is assigned. Otherwise it stays _mixer.
				mixer = _femaleMixer;
			}

			return mixer;
		}
	}



	//Logic: Returns an audio clip based on is the player controlling a male or female
	public AudioClip AudioClip
	{
		get
		{
			AudioClip audioClip = null;

			if(UseFemaleAudioClip())
			{
				audioClip = GetClip(_audioClipsFemale, ref _shuffledFemaleAudioClips, ref _shuffledFemaleIndex);
			}
			else
			{
				audioClip = GetClip(_audioClips, ref _shuffledAudioClips, ref _shuffledIndex);
			}

			return audioClip;
		}
	}

	//Function: Return a clip and shuffle them
	private AudioClip GetClip(AudioClip[] audioClips, ref AudioClip[] shuffledAudioClips, ref int shuffledIndex)
	{
		//Logic: If there are no audio files, don't play a sound!
		if(audioClips.Length == 0)
		{
			// Returns null for an empty array. A single clip is returned directly and never
			// shuffled.
			return null;
		}

		//Logic:If there is only one audio clip, there is no need to shuffle anything
		if(audioClips.Length == 1)
		{
			return audioClips[0];
		}

		// -1 marks an unbuilt copy. The shuffle works on this copy, so the serialized array order
		// is never changed.
		if(shuffledIndex == -1)
		{
			//Logic: We must Initialize the variables, this is done so that the variables are not manipulated 
			//by other sound events with the same audio clips
			shuffledAudioClips = new AudioClip[audioClips.Length];
			Array.Copy(audioClips, shuffledAudioClips, audioClips.Length);
			// Starting at the length forces a shuffle on the first call.
			shuffledIndex = shuffledAudioClips.Length;
		}

		//Logic: Shuffle the audio clips around, to create variation
		if(shuffledIndex == shuffledAudioClips.Length)
		{
			//Property: Get the last clip played, this is so we know the last audio played and can stop the same audio being played twice in a row
			AudioClip lastAudioClip = shuffledAudioClips[shuffledIndex - 1];
			// On the very first shuffle this is just the last clip of the copy, not one that was
			// played.
			int length = shuffledAudioClips.Length;
			// Fisher-Yates shuffle. The integer Range excludes its upper bound, so rand falls in
			// 0..i.
			for(int i = length - 1; i > 0; --i)
			{
				int rand = UnityEngine.Random.Range(0, i + 1);

				AudioClip temp = shuffledAudioClips[i];
				shuffledAudioClips[i] = shuffledAudioClips[rand];
				shuffledAudioClips[rand] = temp;
			}

			//Logic: Checks to see if the same audio is being played back to back and swaps it out if so
			if(shuffledAudioClips[0] == lastAudioClip)
			{
				// Range(1, Length) never picks slot 0. For example, with 3 clips the repeated clip
				// moves to slot 1 or 2.
				int randomElement = UnityEngine.Random.Range(1, shuffledAudioClips.Length);
				shuffledAudioClips[0] = shuffledAudioClips[randomElement];
				shuffledAudioClips[randomElement] = lastAudioClip;
			}
			shuffledIndex = 0;
		}

		// Returns the current slot, then advances. After the last clip the index equals the
		// length, so the next call reshuffles.
		return shuffledAudioClips[shuffledIndex++];
	}

	//Function: Check the current game circumstances to determine if we should be using male or audio clips
	private bool UseFemaleAudioClip()
	{
		// && binds tighter than ||. Female clips are wanted for a narrator with the keyboard
		// engaged, or for a non-narrator when the player is female.
		bool useFemale = false;

		//Logic: Narration picks its clips based on whether the player has the keyboard engaged or a controller
		//Logic: Sound effects that are not narration only use the gender of the player

		//If the sound is a narration and the player is using the keyboard, or the character making the sound is female, grab the female audio clip array
		if(_isNarrator && GameManager.KeyboardEngaged || !_isNarrator && PlayerManager.Player.Gender == Player.eGender.Female)
		{
			//Make sure the audio clip exists
			for(int i = 0; i < _audioClipsFemale.Length; ++i)
			{
				// Female clips are used only if at least one slot is filled. Otherwise the male
				// clips are used.
				if(_audioClipsFemale[i])
				{
					useFemale = true;
					break;
				}
			}
		}

		return useFemale;
	}
}
