using UnityEngine;

//----------------------------------------------
//
// Summary - Component used in the animation event editor.
//
//----------------------------------------------
public class SFXHolder : MonoBehaviour
{
    // Description: Sound event to play when this encounters an animator event
    public SoundEvent soundEvent;
}
