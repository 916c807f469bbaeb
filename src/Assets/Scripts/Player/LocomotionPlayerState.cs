/*
 * Entry switches off sword and shield, then each frame sends the Move stick input to the player's
 * movement.
 */
using UnityEngine;

public class LocomotionPlayerState : PlayerState
{
	public override void EnterState()
	{
		_player.enableSword = false;
		_player.enableShield = false;

		_player.Shield.enabled = false;
	}

	public override void UpdateState()
	{
		base.UpdateState();

        _player.UpdateMovement(InputManager.GetTwoAxis("Move", InputPriority.Game));
	}
}
