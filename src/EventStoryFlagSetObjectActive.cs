/*
 * Activates one of two objects depending on the story flag's value, skipping an unassigned object.
 */
using UnityEngine;

public class EventStoryFlagSetObjectActive : BaseEventLogic {
	[SerializeField]
	private StoryFlag _storyFlag;

	[Header("Active Objects")]
	[SerializeField]
	private GameObject _trueObject;

	[SerializeField]
	private GameObject _falseObject;

	protected override void EventStart() {
		if (_storyFlag) {
			if (_storyFlag.Value) {
				if (_trueObject) {
					_trueObject.SetActive(true);
				}
			}
			else {
				if (_falseObject) {
					_falseObject.SetActive(true);
				}
			}
		}
		else {
			// A missing flag activates neither object.
			Debug.LogWarning("EventStoryFlagSetObjectActive: You need to assign a story flag", gameObject);
		}
		// Completion happens in every branch, so a missing flag or object never stalls the
		// sequence.
		eventManager.EventComplete();
	}
}
