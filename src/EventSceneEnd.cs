/*
 * Starts the music transition and a save naming the next scene, then waits in update before
 * loading that scene.
 */
using UnityEngine;

public class EventSceneEnd : BaseEventLogic {
	[Tooltip("Type the name of the scene you wish to load")]
	public string newSceneToLoad;

	[SerializeField]
	private MusicTransitionList _transitionMusic;

	protected override void EventStart() {
		base.EventStart();
		MusicManager.StartTransition(_transitionMusic);

		PlatformManager.SaveGame(newSceneToLoad);
	}

	protected override void EventUpdate() {
		// The scene is loaded only once the music has transitioned out and the save is no longer
		// running.
		if (MusicManager.TransitionOutComplete && !PlatformManager.Saving) {
			SceneController.LoadScene(newSceneToLoad);
		}
	}
}
