/*
 * Tags a transform with the audio position it represents.
 */
using UnityEngine;

public class RelativeAudioPosition : MonoBehaviour {
    public AudioRelativePositions positionID;
}
