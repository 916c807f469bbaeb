/*
 * Activates the replay object when GameManager reports premonition use, otherwise the play object,
 * skipping whichever is unassigned, then completes immediately.
 */
using UnityEngine;

public class EventPremonition : BaseEventLogic {
	[Header("Enable Game Objects")]
	[SerializeField]
	private GameObject _playGameObject;

	[SerializeField]
	private GameObject _replayGameObject;

	protected override void EventStart() {
		if (GameManager.UsePremonition) {
			if (_replayGameObject) {
				_replayGameObject.SetActive(true);
			}
		}
		else {
			if (_playGameObject) {
				_playGameObject.SetActive(true);
			}
		}
		eventManager.EventComplete();
	}
}
