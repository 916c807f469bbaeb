/*
 * Event step that checks story-flag conditions when started and, if enough match, sets a target
 * object's active state, marks a has-played flag and sets its own active state. Unless the event
 * is repeatable, a set has-played flag skips the check entirely. Completion is reported to
 * eventManager on every path.
 */
using UnityEngine;

public class EventMultiFlagEnableOrDisableObject : BaseEventLogic {
	private bool hasPlayed;
	
	[Tooltip("Story Flag track if event has played before and prevent repeating")]
	[SerializeField]
	private StoryFlag _hasPlayedFlag;

	[Tooltip("Story Flag track if event has played before and prevent repeating")]
	[SerializeField]
	private bool _isRepeatable;

	[Tooltip("List of flags and their matching bool values")]
	[SerializeField]
	private Conditions[] _conditions;

	[Tooltip("Object that will either be enabled or disabled")]
	[SerializeField]
	private GameObject _objectToEnableOrDisable;

	[Tooltip("True to enable, false to disable")]
	[SerializeField]
	private bool _enableObject;

	[Tooltip("True to keep this object enabled, false to disable this object")]
	[SerializeField]
	private bool _keepThisObjectEnabled;

	[Tooltip("Number of conditions that need to pass to count as a PASS if 0 then all must match")]
	[SerializeField]
	public int numberOfConditionsToPass;

	protected override void EventStart() {
		// Prevent repetition
		if (!_isRepeatable) {
			if (!_hasPlayedFlag) {
				Debug.LogError("EventMultiFlagEnableOrDisableObject missing Has Played Flag");
			}
			// A missing flag is logged but treated as not played, so the check still runs.
			hasPlayed = _hasPlayedFlag && _hasPlayedFlag.Value;
		}
		else {
			hasPlayed = false;
		}

		// Was not marked as played
		if (!hasPlayed) {
			int flagsMatchTotal = 0;

			// Counts matching conditions; with numberOfConditionsToPass at 0 the first mismatch
			// ends the loop, since all must match.
			for(int i = 0; i < _conditions.Length; i++)	
			{
				if(_conditions[i].flagToCompare.Value != _conditions[i].flagCompareValue) {
					if(numberOfConditionsToPass == 0) {
						break;
					}
					else if (flagsMatchTotal + (_conditions.Length - i) < numberOfConditionsToPass) {
						break;
					}
				}
				else {
					flagsMatchTotal++;
				}
			}
			

			// An empty conditions array passes because 0 equals its length; a nonzero target
			// passes once reached even if others mismatch.
			if (flagsMatchTotal == _conditions.Length || (numberOfConditionsToPass != 0 && flagsMatchTotal >= numberOfConditionsToPass)) { // All Conditions match enable/disable objects
				// With no target object nothing changes, so the has-played flag is not set and the
				// event can trigger again.
				if (_objectToEnableOrDisable) {
					_objectToEnableOrDisable.SetActive(_enableObject);
					if (!_isRepeatable && _hasPlayedFlag) {
						_hasPlayedFlag.Value = true;
					}
					gameObject.SetActive(_keepThisObjectEnabled);
				}
			}
		}
		// Called whether or not the conditions passed or the event had already played.
		eventManager.EventComplete();
	}
}
