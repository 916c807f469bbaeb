using UnityEngine;

public class Horse : MonoBehaviour {
	public SoundEvent soundEvent;

	// Use this for initialization
	void Start() {
		SoundManager.PlaySound(soundEvent, GetInstanceID(), transform);
	}
}
