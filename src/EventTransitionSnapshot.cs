/*
 * Starts an audio mixer blend to the snapshot over the given seconds and completes at once,
 * without waiting for the blend to finish.
 */
using UnityEngine;
using UnityEngine.Audio;

public class EventTransitionSnapshot : BaseEventLogic {
	[SerializeField]
	private AudioMixerSnapshot _snapShot;

	[SerializeField]
	private float _duration = 1.0f;

	protected override void EventStart() {
		_snapShot.TransitionTo(_duration);
		eventManager.EventComplete();
	}
}
