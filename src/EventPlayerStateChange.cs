/*
 * Copies three weapon-enable flags onto the player and completes at once; by default the bow is
 * off and the sword and shield are on.
 */
using UnityEngine;

public class EventPlayerStateChange : BaseEventLogic {
	public bool enableBow;
	public bool enableSword = true;
	public bool enableShield = true;

	protected override void EventStart() {
		base.EventStart();
		PlayerManager.Player.enableBow = enableBow;
		PlayerManager.Player.enableShield = enableShield;
		PlayerManager.Player.enableSword = enableSword;
		eventManager.EventComplete();
	}

	
}
