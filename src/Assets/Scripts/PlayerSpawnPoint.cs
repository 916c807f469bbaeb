/*
 * Sets the game's location type in Awake, moves the player to this transform in Start, and applies
 * a level reflection snapshot while this object exists.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PlayerSpawnPoint : MonoBehaviour
{
    [SerializeField]
    private LocationType _locationType;

    [SerializeField]
    private AudioMixerSnapshot _reflectionSnapShot;
    
    private void Awake()
    {
        GameManager.LocationType = _locationType;
    }

    private void Start()
    {
        PlayerManager.Player.Teleport(transform.position, transform.rotation);

        // Zero transition time, so the level layer switches instantly and is cleared instantly in
        // OnDestroy.
        SoundManager.SetReflectionLayer(SoundManager.eReflectionLayer.level, _reflectionSnapShot, 0f);
    }

    private void OnDestroy()
    {
        SoundManager.ClearReflectionLayer(SoundManager.eReflectionLayer.level, 0f);
    }
}
