/*
 * Event step that plays Sequence entries at precomputed times. EventStart turns each entry's delay
 * and the previous sound's LongestLength into an absolute start time in times. EventUpdate
 * advances timeCounter, fires at most one due entry per frame through SoundManager, and completes
 * once timeCounter reaches endTimer.
 */
using System;
using UnityEngine;

public class EventAudioSequencer : BaseEventLogic
{
    [SerializeField]
    private Sequence[] size;

    [SerializeField]
    private float finishSequenceEarlyBySeconds = 0;

    bool playedSound = false;

    float endTimer = 0;
    
    [ReadOnly]
    public float timeCounter;

    protected override void EventStart()
    {
        timeCounter = 0;
		stepper = 0;
        times = new float[size.Length];
        playedSound = false;

        float lastDuration = 0;

        // Each start is the previous start plus the previous sound's length plus this entry's
        // delay; e.g. delays 0, 1, 0 with lengths 2, 3, 4 give times 0, 3, 6.
        for (int i = 0; i < size.Length; i++)
        {
            if (i == 0 & size[i].delayBeforeCurrent == 0)
            {
                times[i] = lastDuration;
            }
            else if (i == 0 & size[i].delayBeforeCurrent != 0)
            {
                lastDuration = size[i].delayBeforeCurrent;

                times[i] = lastDuration;
            }
            else if (size[i].delayBeforeCurrent != 0)
            {
                lastDuration = lastDuration + size[i].delayBeforeCurrent + size[i - 1].soundEvent.LongestLength;

                times[i] = lastDuration;
            }
            else if (size[i].delayBeforeCurrent == 0)
            {
                lastDuration += size[i-1].soundEvent.LongestLength;
                times[i] = lastDuration;
            }

        }
        // Finishes after the last sound's length minus the early-finish setting: 6 + 4 - 0 = 10 in
        // the example above; the array must hold at least one entry.
        endTimer = lastDuration + size[size.Length-1].soundEvent.LongestLength;

        endTimer = endTimer - finishSequenceEarlyBySeconds;
    }

    int stepper;          

    float[] times;

    protected override void EventUpdate()
    {
        timeCounter += Time.deltaTime;

        if (stepper == size.Length)
        {
        }
        else if (timeCounter >= times[stepper] && playedSound == false)
        {
            Transform position = gameObject.transform;
            int id = gameObject.GetInstanceID();

            // Controller plays from the entry's own sourceOfEvent, or from this object when that
            // is unassigned; any other value takes a transform from the player and uses that
            // transform's ID.
            if (size[stepper].sourceOverride == Player.eSoundSources.Controller)
            {
                if (size[stepper].sourceOfEvent == null)
                {
                    Debug.Log("Source of Event is missing. Using default position!");
                }
                else
                {
                    position = size[stepper].sourceOfEvent.transform;
                    id = size[stepper].sourceOfEvent.GetInstanceID();
                }
            }
            else
            {
                position = PlayerManager.Player.SoundSource(size[stepper].sourceOverride);
                id = position.GetInstanceID();
            }
            SoundManager.PlaySound(size[stepper].soundEvent, id, position, 0, true);

            playedSound = false;

            stepper++;
        }
        // Completion depends only on elapsed time, so an entry that starts after endTimer never
        // plays.
        if (timeCounter >= endTimer)
        {
            eventManager.EventComplete();
        }
    }


}

/// <summary>
/// One step of the sequence: which sound plays, where it plays from, and the extra delay before it.
/// </summary>
[Serializable]
public class Sequence
{
    public SoundEvent soundEvent;
    public GameObject sourceOfEvent;

    public Player.eSoundSources sourceOverride = Player.eSoundSources.Controller;

    public float delayBeforeCurrent;
}
