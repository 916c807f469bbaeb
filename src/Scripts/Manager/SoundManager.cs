/*
 * Plays sounds through a fixed pool of AudioWrapper objects and switches mixer snapshots across
 * three nested reflection layers. Playing a sound takes the first wrapper whose GameObject is
 * inactive and not playing. Stopping and querying act on the first active wrapper that matches
 * both the sound event and goID. When the zone layer is cleared, the mixer falls back to the level
 * snapshot if one is set, otherwise to global. Awake subscribes to level loading so that wrappers
 * flagged StopOnLoad are halted.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : Manager<SoundManager>
{
    public enum eReflectionLayer
    {
        global,
        level,
        zone
    }

    [SerializeField] private AudioMixerGroup _defaultMixer;
    /// <summary>
    /// Indexed by eReflectionLayer cast to int, so the entries must follow the enum order global,
    /// level, zone.
    /// </summary>
    [SerializeField][EnumArray(typeof(eReflectionLayer))] private AudioMixerSnapshot[] _reflectionLayers;
    [SerializeField] private AudioWrapper[] _soundWrappers;
    
    private void Awake()
    {
        SceneController.OnLevelLoading += OnLevelLoading;
        // Applies the serialized global snapshot instantly; if that slot is empty,
        // SetReflectionLayer stores null and skips the transition.
        SetReflectionLayer(eReflectionLayer.global, _reflectionLayers[(int)eReflectionLayer.global], 0);
    }

    public static void SetReflectionLayer(eReflectionLayer layer, AudioMixerSnapshot snapShot, float transTime = 0f)
    {
        // The slot is overwritten even with null, which empties it without moving the mixer,
        // unlike ClearReflectionLayer, which falls back to another layer.
        Instance._reflectionLayers[(int)layer] = snapShot;
        
        if(snapShot)
        {
            Instance._reflectionLayers[(int)layer].TransitionTo(transTime);
        }
    }

    public static void ClearReflectionLayer(eReflectionLayer layer, float transTime = 0f)
    {
        Instance._reflectionLayers[(int)layer] = null;

        // Clearing global only empties its slot and starts no transition.
        if(layer == eReflectionLayer.level)
        {
            Instance._reflectionLayers[(int)eReflectionLayer.global].TransitionTo(transTime);
        }
        else if(layer == eReflectionLayer.zone && Instance._reflectionLayers[(int)eReflectionLayer.level])
        {
            Instance._reflectionLayers[(int)eReflectionLayer.level].TransitionTo(transTime);
        }
        else if(layer == eReflectionLayer.zone)
        {
            Instance._reflectionLayers[(int)eReflectionLayer.global].TransitionTo(transTime);
        }
    }
    
	public static void PlaySound(SoundEvent se, int goID, Transform t, float fadeInTime = 0f,  bool stopOnLoad = true)
    {
        bool success = false;
        for(int i = 0; i < Instance._soundWrappers.Length; i++)
        {
            AudioWrapper sw = Instance._soundWrappers[i];
            // Wrappers are scanned in array order, and a wrapper counts as free only when it is
            // both inactive and silent.
            if(!sw.gameObject.activeSelf && !sw.IsSoundPlaying())
            {
                sw.PlaySound(se, t, goID, Instance._defaultMixer, fadeInTime, stopOnLoad);
                success = true;
                break;
            }
        }

        // When every wrapper is busy, the sound is dropped rather than queued.
        if(!success)
        {
            Debug.LogWarning("Could not play sound " + se.AudioClip + " because pool is full! " + Time.frameCount);
        }
    }

    public static bool IsSoundPlaying(SoundEvent se, int goID)
    {
        bool playing = false;
        for(int i = 0; i < Instance._soundWrappers.Length; i++)
        {
            AudioWrapper sw = Instance._soundWrappers[i];
            // Only the first matching active wrapper is checked; if none matches, the result stays
            // false.
            if(sw.gameObject.activeSelf && sw.goID == goID && se == sw.SoundEvent)
            {
                playing = sw.IsSoundPlaying();
                break;
            }
        }
        return playing;
    }

    public static void StopSound(SoundEvent se, int goID, float fadeOutTime = 0f)
    {
        if(IsQuitting)
        {
            return;
        }

        for(int i = 0; i < Instance._soundWrappers.Length; i++)
        {
            AudioWrapper sw = Instance._soundWrappers[i];
            if(sw.gameObject.activeSelf && sw.goID == goID && sw.SoundEvent == se)
            {
                sw.StopSound(fadeOutTime);
                break;
            }
        }
    }

    public static void PauseAllSounds(bool pause)
    {
        for(int i = 0; i < Instance._soundWrappers.Length; i++)
        {
            if(Instance._soundWrappers[i].IsSoundPlaying())
            {
                if(pause)
                {
                    Instance._soundWrappers[i].PauseSound();
                }
                else
                {
                    Instance._soundWrappers[i].ResumeSound();
                }
            }
        }
    }

    private void OnLevelLoading()
    {
        for(int i = 0; i < Instance._soundWrappers.Length; i++)
        {
            // Stops immediately with zero fade, whether or not the wrapper's GameObject is active.
            if(Instance._soundWrappers[i].StopOnLoad)
            {
                Instance._soundWrappers[i].StopSound(0);
            }
        }
    }
}
