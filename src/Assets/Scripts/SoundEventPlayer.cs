/*
 * Plays its sound event once after delayBeforePlay seconds, counting down every frame; the flag
 * stops it from playing again.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    bool soundPlayed = false;

    public SoundEvent soundEvent;
    public float delayBeforePlay = 1f;

    private void Update()
    {
        delayBeforePlay -= Time.deltaTime;

        if (delayBeforePlay <= 0 & soundPlayed == false)
        {
            soundPlayed = true;

            SoundManager.PlaySound(soundEvent, GetInstanceID(), transform, 0f, true);
        }
    }
}
