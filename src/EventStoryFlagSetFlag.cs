/*
 * Writes the configured value to the story flag and completes; with no flag assigned it logs a
 * warning tied to this object and still completes.
 */
using UnityEngine;

public class EventStoryFlagSetFlag : BaseEventLogic {
	[SerializeField]
	private StoryFlag _storyFlag;

	[SerializeField]
	private bool _SetValue = true;

	protected override void EventStart() {
		if (_storyFlag) {
			_storyFlag.Value = _SetValue;
		}
		else {
			Debug.LogWarning("EventStoryFlagSetFlag: You need to assign a story flag ", gameObject);
		}
		eventManager.EventComplete();
	}
}
