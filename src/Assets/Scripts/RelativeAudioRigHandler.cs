/*
 * On Start, registers itself as the shared instance and maps each child's RelativeAudioPosition ID
 * to that child's transform. Instance stays null until Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelativeAudioRigHandler : MonoBehaviour {
    static RelativeAudioRigHandler instance;
    Dictionary<AudioRelativePositions, Transform> positions = new Dictionary<AudioRelativePositions, Transform>();
    public static RelativeAudioRigHandler Instance {
        get {
            return instance;
        }
    }




    // Use this for initialization
    void Start () {
        instance = this;
        RelativeAudioPosition[] positionList = GetComponentsInChildren<RelativeAudioPosition>();
        for (int i = 0; i < positionList.Length; i++) {
            // Dictionary.Add throws if two children share an ID.
            positions.Add(positionList[i].positionID, positionList[i].transform);
        }
    }

	public Transform getTransform(AudioRelativePositions position) {
        // The indexer throws KeyNotFoundException for a position with no registered child.
        return positions[position];
    }
}
