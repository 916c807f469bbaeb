using UnityEngine;
using UnityEngine.Serialization;

//---------------------------------------------
// Summary - This item plays a sound at set intervals while allow play sound is checked
//---------------------------------------------
public class RepeatingSound : MonoBehaviour
{
    //Property: _delay, the time between the end of one sound playing and a new sound start playing
    [SerializeField, FormerlySerializedAs("_delay")]
    private float _delayMin;             
    [SerializeField]
    private float _delayMax;

    //Component: The sound that should be played
    [SerializeField]
    private SoundEvent _sound;

    //Logic: The current timer that is ticked down before a new sound is played
    private float _timer = 0f;

    //Property: Allow Sound to play
    [SerializeField]
    private bool _allowPlaySound = true;

    void Awake()
    {
        //Logic: Warn the user that a sound event needs to be a one shot sfx in order to work
        if (_sound.loop)
        {
            // Needs _sound assigned, because the loop check reads it directly.
            Debug.LogError("EnvironmentSound: Sound Event " + _sound + " can't be set to looping!");
        }

        // A random first delay staggers instances so they do not all start together.
        _timer = Random.Range(_delayMin, _delayMax);	//The env sound hasn't played a sound yet
    }

    void Update()
    {
        if(_allowPlaySound)
        {
            //Logic:Play a sound when the timer reaches 0. The timer starts after a delay so not all the sounds start at once
			//Once the timer reaches 0, a sound is played using the desired sound event as a parameter. The timer is then reset
			//using the SoundEvent's LongestLength property plus a random number from a range. The timer will then again tick down
			//until it reaches 0 again and the sound plays again
            if (_timer <= 0)
            {
                SoundManager.PlaySound(_sound, gameObject.GetInstanceID(), transform, 0f, true);
                // The next play is measured from this one's start. Example: LongestLength 2 s with
                // a delay range of 1 to 3 gives 3 to 5 s, leaving 1 to 3 s of silence.
                _timer = _sound.LongestLength + Random.Range(_delayMin, _delayMax);
            }
            else
            {
                // The timer does not tick while play is disallowed, so it resumes where it stopped
                // unless StartSoundAgain resets it.
                _timer -= Time.deltaTime;
            }
        }
    }

    //Function: Allow sounds to repeat again 
    public void StartSoundAgain()
    {
        _allowPlaySound = true;
        // A zero timer plays on the very next Update.
        _timer = 0;
    }

    //Function: Once already are playing let sounds finish, just stop repeating sfx
    public void StopSoundAfterFinish()
    {
        // Only stops future repeats; a sound already playing finishes.
        _allowPlaySound = false;
    }

    //Function: Stop sound immediatly
    public void StopSoundImmediately()
    {
        // Stops by this object's instance ID, the same ID used when playing.
        SoundManager.StopSound(_sound, gameObject.GetInstanceID(), 0f);
        _allowPlaySound = false;
    }

    //Function: Return whether the repeating sound is currently playing
    public bool IsSoundPlaying()
    {
        return SoundManager.IsSoundPlaying(_sound, gameObject.GetInstanceID());
    }
}
