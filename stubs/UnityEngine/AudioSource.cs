// Stand-in for Unity's AudioSource: the game's output device; each sound it starts is written as one line.
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioMixerGroup outputAudioMixerGroup;
		public bool playOnAwake = true;

		// Play state, kept on the source's own clock: unscaled time that stands still while paused.
		private bool _voicePlaying;
		private float _voiceStart;
		private float _oneShotEnd = float.NegativeInfinity;
		private bool _paused;
		private float _pausedAt;
		private float _pausedTotal;

		private float Clock()
		{
			return (_paused ? _pausedAt : Time.unscaledTime) - _pausedTotal;
		}

		private float PlayLength(AudioClip playing)
		{
			return playing.length / Mathf.Abs(pitch);
		}

		public bool isPlaying
		{
			get
			{
				if (_paused)
				{
					return false;
				}
				bool voice = _voicePlaying && clip != null && (loop || Clock() - _voiceStart < PlayLength(clip));
				return voice || Clock() < _oneShotEnd;
			}
		}

		public void Play()
		{
			if (_paused)
			{
				UnPause();
				return;
			}
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			_voicePlaying = true;
			_voiceStart = Clock();
			Announce(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null || !isActiveAndEnabled)
			{
				return;
			}
			_oneShotEnd = Mathf.Max(_oneShotEnd, Clock() + PlayLength(clip));
			Announce(clip);
		}

		public void Stop()
		{
			_voicePlaying = false;
			_oneShotEnd = float.NegativeInfinity;
			_paused = false;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				_pausedAt = Time.unscaledTime;
				_paused = true;
			}
		}

		public void UnPause()
		{
			if (_paused)
			{
				_pausedTotal += Time.unscaledTime - _pausedAt;
				_paused = false;
			}
		}

		// As in Unity, a source set to play on awake starts its clip each time it is enabled.
		private void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		private void Announce(AudioClip played)
		{
			Host.Write("Sound: " + played.name + "  (from \"" + gameObject.name + "\" at " + transform.position + ")");
		}
	}
}
