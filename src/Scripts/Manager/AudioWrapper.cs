using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// One voice of the SoundManager's pool: plays one SoundEvent at a time through its AudioSource.
/// Its GameObject is inactive while the voice is free. Fades run on unscaled time so they go on while the game is paused.
/// </summary>
public class AudioWrapper : MonoBehaviour
{
    [SerializeField] private AudioSource _audioSource;

    private Transform _followTarget;
    private float _targetVolume;
    private float _fadeStartVolume;
    private float _fadeTime;
    private float _fadeTimer;
    private bool _fadingIn;
    private bool _fadingOut;
    private bool _paused;

    /// <summary>
    /// Instance ID of the object that played the sound
    /// </summary>
    public int goID { get; private set; }

    /// <summary>
    /// The sound event being played
    /// </summary>
    public SoundEvent SoundEvent { get; private set; }

    /// <summary>
    /// True when the sound is stopped as a level starts loading
    /// </summary>
    public bool StopOnLoad { get; private set; }

    private AudioSource Source
    {
        get
        {
            if(_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }
            return _audioSource;
        }
    }

    /// <summary>
    /// Take the voice and play the sound event at the given transform, fading it in.
    /// </summary>
    public void PlaySound(SoundEvent se, Transform t, int goID, AudioMixerGroup mixer, float fadeInTime, bool stopOnLoad)
    {
        SoundEvent = se;
        this.goID = goID;
        StopOnLoad = stopOnLoad;
        _followTarget = t;
        _paused = false;
        _fadingOut = false;

        gameObject.SetActive(true);
        FollowTarget();

        AudioSource source = Source;
        AudioMixerGroup group = se.Mixer;
        if(group == null)
        {
            group = mixer;
        }

        source.clip = se.AudioClip;
        source.outputAudioMixerGroup = group;
        source.loop = se.loop;
        source.pitch = se.randomizePitch ? Random.Range(se.minPitch, se.maxPitch) : 1.0f;
        source.spatialBlend = se.play3DSound ? 1.0f : 0.0f;
        source.minDistance = se.minDistance;
        source.maxDistance = se.maxDistance;

        _targetVolume = se.volume;
        _fadingIn = fadeInTime > 0;
        if(_fadingIn)
        {
            _fadeTime = fadeInTime;
            _fadeTimer = 0;
            source.volume = 0;
        }
        else
        {
            source.volume = _targetVolume;
        }

        source.Play();
    }

    /// <summary>
    /// True while the sound plays or is paused
    /// </summary>
    public bool IsSoundPlaying()
    {
        return _paused || Source.isPlaying;
    }

    /// <summary>
    /// Fade the sound out, then free the voice. A paused sound is silent already and stops at once.
    /// </summary>
    public void StopSound(float fadeOutTime)
    {
        if(!gameObject.activeSelf)
        {
            return;
        }

        if(fadeOutTime <= 0 || _paused)
        {
            FreeVoice();
            return;
        }

        _fadingIn = false;
        _fadingOut = true;
        _fadeTime = fadeOutTime;
        _fadeTimer = 0;
        _fadeStartVolume = Source.volume;
    }

    public void PauseSound()
    {
        if(!_paused && Source.isPlaying)
        {
            Source.Pause();
            _paused = true;
        }
    }

    public void ResumeSound()
    {
        if(_paused)
        {
            _paused = false;
            Source.UnPause();
        }
    }

    private void Update()
    {
        if(_paused)
        {
            return;
        }

        // The clip has ended
        if(!Source.isPlaying)
        {
            FreeVoice();
            return;
        }

        if(_fadingIn)
        {
            _fadeTimer += Time.unscaledDeltaTime;
            Source.volume = Mathf.Lerp(0, _targetVolume, _fadeTimer / _fadeTime);
            _fadingIn = _fadeTimer < _fadeTime;
        }
        else if(_fadingOut)
        {
            _fadeTimer += Time.unscaledDeltaTime;
            Source.volume = Mathf.Lerp(_fadeStartVolume, 0, _fadeTimer / _fadeTime);
            if(_fadeTimer >= _fadeTime)
            {
                FreeVoice();
            }
        }
    }

    private void LateUpdate()
    {
        FollowTarget();
    }

    private void FollowTarget()
    {
        if(_followTarget != null)
        {
            transform.position = _followTarget.position;
        }
    }

    private void FreeVoice()
    {
        Source.Stop();
        _paused = false;
        _fadingIn = false;
        _fadingOut = false;
        _followTarget = null;
        gameObject.SetActive(false);
    }
}
