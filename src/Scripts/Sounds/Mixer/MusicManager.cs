using UnityEngine;

/// <summary>
/// Plays the game's music: one music sound event per MusicTransitionList value.
/// A transition fades the playing music out, then starts the chosen one. Music goes on through level loads.
/// </summary>
public class MusicManager : Manager<MusicManager>
{
	#region Fields

	[SerializeField]
	[EnumArray(typeof(MusicTransitionList))]
	private SoundEvent[] _music;

	[SerializeField]
	private float _fadeOutTime = 1.0f;

	[SerializeField]
	private float _fadeInTime = 0.0f;

	// Music playing now, null for silence
	private SoundEvent _currentMusic;

	// Music to play once the fade out is over
	private MusicTransitionList _nextMusic;

	// Time left in the fade out
	private float _fadeOutTimer;

	private bool _transitionOutComplete = true;

	#endregion

	#region Properties

	/// <summary>
	/// False from the start of a transition until the old music has faded out.
	/// </summary>
	public static bool TransitionOutComplete
	{
		get
		{
			return Instance._transitionOutComplete;
		}
	}

	#endregion

	#region Interface

	/// <summary>
	/// Fade out the playing music, then play the music of the transition (None: silence).
	/// </summary>
	/// <param name="transition">Music to play next</param>
	public static void StartTransition(MusicTransitionList transition)
	{
		Instance.Transition(transition);
	}

	#endregion

	#region Implementation

	void Update()
	{
		if (_transitionOutComplete)
		{
			return;
		}

		// Unscaled: the music fades out even while the game is paused
		_fadeOutTimer -= Time.unscaledDeltaTime;
		if (_fadeOutTimer <= 0)
		{
			PlayNextMusic();
		}
	}

	void Transition(MusicTransitionList transition)
	{
		_nextMusic = transition;

		// Already fading out: the new music is played when the fade out is over
		if (!_transitionOutComplete)
		{
			return;
		}

		if (_currentMusic != null && SoundManager.IsSoundPlaying(_currentMusic, GetInstanceID()))
		{
			SoundManager.StopSound(_currentMusic, GetInstanceID(), _fadeOutTime);

			if (_fadeOutTime > 0)
			{
				_fadeOutTimer = _fadeOutTime;
				_transitionOutComplete = false;
				return;
			}
		}

		PlayNextMusic();
	}

	void PlayNextMusic()
	{
		int index = (int)_nextMusic;
		_currentMusic = _nextMusic != MusicTransitionList.None && _music != null && index < _music.Length ? _music[index] : null;
		_transitionOutComplete = true;

		if (_currentMusic != null)
		{
			SoundManager.PlaySound(_currentMusic, GetInstanceID(), transform, _fadeInTime, false);
		}
	}

	#endregion
}
