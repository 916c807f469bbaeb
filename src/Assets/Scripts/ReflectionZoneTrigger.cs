/*
 * Switches the sound manager's zone reflection layer to a snapshot while a Character is inside
 * this trigger, and clears it on exit, fading over the configured transition time.
 */
using UnityEngine;
using UnityEngine.Audio;

public class ReflectionZoneTrigger : MonoBehaviour
{
    [SerializeField]
    private AudioMixerSnapshot _reflectionSnapShot;

    [SerializeField]
    private float _transitionTime;

    private void OnTriggerEnter(Collider other)
    {
        // Colliders without a Character component are ignored on both enter and exit.
        Character character = other.GetComponent<Character>();

        if (character)
        {
            SoundManager.SetReflectionLayer(SoundManager.eReflectionLayer.zone, _reflectionSnapShot, _transitionTime);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Character character = other.GetComponent<Character>();

        if (character)
        {
            SoundManager.ClearReflectionLayer(SoundManager.eReflectionLayer.zone, _transitionTime);
        }
    }
}
