/*
 * Runs the player while hunting. Entering turns off sword and shield and turns on the bow. Each
 * frame the state moves the player and runs a draw-and-release cycle that is gated by a reload
 * cooldown.
 */
using UnityEngine;

public class HuntingPlayerState : PlayerState
{
	float _bowCooldown = 0;
	bool _drawingBow = false;

	public override void EnterState()
	{
		_player.PlayerWeapon.enabled = false;
		_player.Shield.enabled = false;

		_player.enableSword = false;
		_player.enableShield = false;
		_player.enableBow = true;

		_bowCooldown = 0;
	}

	public override void ExitState()
	{
	}

	public override void UpdateState()
	{
		base.UpdateState();
		_bowCooldown = Mathf.Max(0, _bowCooldown - Time.deltaTime);

        if (!_player.DisableMove)
        {
            _player.UpdateMovement(InputManager.GetTwoAxis("Move", InputPriority.Game));
        }
		if (_bowCooldown <= 0) CheckAttack();
	}

	void CheckAttack()
	{
		// The held check runs first, so a trigger above 0.8 keeps the draw going. Only a press of
		// release, or a trigger under the dead zone, fires a bow that was already drawn.
		if (InputManager.GetButton("RangedFireHeld", InputPriority.Game) ||
			InputManager.GetAxis("RangedFire", InputPriority.Game) > 0.8f)
		{
			if (!_drawingBow)
			{
				SoundManager.PlaySound(_player.WeaponRangedStats.Draw, GetInstanceID(), _player.Shield.transform);
				_drawingBow = true;
			}
		}
		else if (InputManager.GetButton("RangedFireRelease", InputPriority.Game) ||
			InputManager.GetAxis("RangedFire", InputPriority.Game) < InputManager.DeadZone)
		{
			if (_drawingBow)
			{
                Vector2 attackControl = InputManager.GetTwoAxis("Attack", InputPriority.Game);
                Quaternion projectileRotation = transform.rotation;
                SoundManager.StopSound(_player.WeaponRangedStats.Draw, GetInstanceID());

				// With a centered stick the arrow keeps the player's facing. Otherwise Atan2(x, y)
				// is the offset from forward, so stick (1, 0) adds 90 degrees to the current yaw.
				if (attackControl.x != 0 || attackControl.y != 0)
				{
					float angRad = Mathf.Atan2(attackControl.x, attackControl.y);
					float ang = Mathf.Rad2Deg * angRad;
					float oldY = transform.rotation.eulerAngles.y;
					projectileRotation.eulerAngles = new Vector3(
						0,
						oldY + ang,
						0f);
				}

				ProjectileManager.ShootProjectile(
					transform.position,
					projectileRotation,
					_player,
					_player.WeaponRangedStats);
				_bowCooldown = _player.WeaponRangedStats.ReloadTime;
				_drawingBow = false;
			}
		}
	}
}
