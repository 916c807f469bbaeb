/*
 * Waits until one chosen player-reaction counter kept by PlayerManager has risen by a set amount
 * since this event started. EventStart snapshots the counter and each update compares the live
 * value against that snapshot, so counts reached before the event began are ignored.
 */
using UnityEngine;

public class EventReactToPlayer : BaseEventLogic {
	public enum eReactEvent {
		FarAware,
		NearAware,
		KilledEnemy,
		KilledAnimal,
		ArrowAwareNear,
		ArrowAwareFar,
		InjuredEnemy,
		InjuredAnimal,
		EscapedAnimal,
		ArrowAwareExitFar,
	}

	[SerializeField]
	private eReactEvent _event;

	/// <summary>
	/// Counter value at event start, used as the baseline the increase is measured from.
	/// </summary>
	private int _cachedEventCount;

	/// <summary>
	/// Required increase; a value of 0 or less completes on the first update.
	/// </summary>
	[SerializeField]
	private int _eventCount = 1;

	protected override void EventStart() {
		base.EventStart();
		_cachedEventCount = CurrentEventCount;
	}

	protected override void EventUpdate() {
		// Example: the counter is 4 at start and _eventCount is 2, so the event completes once the
		// counter reaches 6.
		if (CurrentEventCount - _cachedEventCount >= _eventCount) {
			eventManager.EventComplete();
		}
	}

	/// <summary>
	/// Each of the ten enum values maps to its own PlayerManager counter through the branch chain
	/// below.
	/// </summary>
	private int CurrentEventCount {
		get {
			int count = 0;
			if (_event == eReactEvent.FarAware) {
				count = PlayerManager.AwareFar;
			}
			else if (_event == eReactEvent.NearAware) {
				count = PlayerManager.AwareNear;
			}
			else if (_event == eReactEvent.KilledEnemy) {
				count = PlayerManager.KilledEnemy;
			}
			else if (_event == eReactEvent.KilledAnimal) {
				count = PlayerManager.KilledAnimal;
			}
			else if (_event == eReactEvent.ArrowAwareNear) {
				count = PlayerManager.AwareArrowNear;
			}
			else if (_event == eReactEvent.ArrowAwareFar) {
				count = PlayerManager.AwareArrowFar;
			}
			else if (_event == eReactEvent.InjuredEnemy) {
				count = PlayerManager.InjuredEnemy;
			}
			else if (_event == eReactEvent.InjuredAnimal) {
				count = PlayerManager.InjuredAnimal;
			}
			else if (_event == eReactEvent.EscapedAnimal) {
				count = PlayerManager.EscapedAnimal;
			}
			else if (_event == eReactEvent.ArrowAwareExitFar) {
				count = PlayerManager.AwareArrowExitFar;
			}
			return count;
		}
	}
}
