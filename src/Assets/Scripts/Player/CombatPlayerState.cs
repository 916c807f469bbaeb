using UnityEngine;

public class CombatPlayerState : PlayerState
{
	[Header("Hit Meter")]
	[SerializeField]
	int _hitMeterFull = 3;

	[SerializeField]
	SoundEvent _hitMeterFullAudio = null;

	bool _attackReset = false;

	int _hitCount = 0;

	[Header("Stamina")]
	[SerializeField, Tooltip("value * deltaTime")]
	float _staminaRecovery = 0.5f;

	[SerializeField]
	float _exhaustionDuration = 4.0f;

	float _stamina = 0;
	float _exhuastionTimer = 0;
    float _swingCooldownTimer = 0;

	[Header("Heavy Attack")]
	[SerializeField]
	float _heavyChargeTime = 1.5f;

	[SerializeField]
	float _heavySwingWindow = 0.5f;

	float _heavyChargingTimer = 0;
	float _heavyNotChargingTimer = 0;

	bool _heavyChargeReady = false;

	[Header("Flaming Sword")]
	[SerializeField]
	float _flamingSwordTime = 5.0f;

	[SerializeField]
	int _flamingSoundBoostDamage = 1;

	bool _useMagic = false;

	[SerializeField, Range(0, 180)]
	float _shieldClampAngle = 90.0f;

	[Header("Fire Burst")]
	[SerializeField]
	int _fireBurstDamage = 3;
	[SerializeField]
	SoundEvent _fireBurstAudio = null;

	float _flamingSwordTimer = 0;

	public override void EnterState()
	{
		_player.enableSword = true;
		_player.enableShield = true;
		_player.PlayerWeapon.enabled = true;
		_player.Shield.enabled = true;
		_player.enableBow = false;

		_hitCount = 0;
		_stamina = 0;
		_exhuastionTimer = 0;
		_swingCooldownTimer = 0;
		_heavyChargingTimer = 0;
	}

	public override void ExitState()
	{
		_stamina = 0;
	}

	public override void NotifyHitOpponent()
	{
		if (_useMagic)
		{
			if ((_hitCount + 1) == _hitMeterFull)
			{
				SoundManager.PlaySound(_hitMeterFullAudio, GetInstanceID(), transform);
			}
			_hitCount = Mathf.Min(_hitCount + 1, _hitMeterFull);
		}
	}

	public override void UpdateState()
	{
		bool heavyCharge = false;

		// if the player's not attacking, have the stamina recover
		if (!_player.PlayerWeapon.Swinging)
		{
			_stamina = Mathf.Clamp01(_stamina - (_staminaRecovery * Time.deltaTime));
		}
		// stamina is clamped at 1 so it can't go over, but the _exhuastionTimer is clamped at 0 to prevent negative countdown
		_exhuastionTimer = Mathf.Clamp(_exhuastionTimer - Time.deltaTime, 0, _exhaustionDuration);

        _swingCooldownTimer = Mathf.Max(_swingCooldownTimer - Time.deltaTime, 0);

		// making the player look exhausted
		if (_exhuastionTimer > 0) { _player.Exhausted = true; }
		else { _player.Exhausted = false; }

		if (_player.enableBow)
		{
			ControlBow();
		}
		else
		{
			if (!_player.ShieldStats.Unusable)
			{
				if (_player.enableShield)
				{
					// shield functions, can't do while melee attacking to prevent knock-back abuse
					if (_swingCooldownTimer == 0) ControlShield();
				}
				else
				{
					_player.Shield.LowerShield(false);
				}
			}

			// sword functions, can't do while exhausted
			if (_exhuastionTimer == 0 && _player.enableSword && !_player.AttackInterrupted)
			{
				ControlSword(ref heavyCharge);
			}

			///HEAVY CHARGING
			if (heavyCharge)
			{
				// a specific heavy windup is only played by the heavy windup script (ATM only Player), 
				// because we want still have a general foley (that is one sound)
				// but allow heavy windup and foley to be different
				if (_heavyChargingTimer == 0 && _player.VoiceSet.heavyWindup)
				{
					SoundManager.StopSound(_player.VoiceSet.heavyWindup, GetInstanceID());
					SoundManager.StopSound(_player.ArmourSet.fastPreAttack, GetInstanceID());

					SoundManager.PlaySound(_player.VoiceSet.heavyWindup, GetInstanceID(), _player.SoundSource(Player.eSoundSources.Head));
					SoundManager.PlaySound(_player.ArmourSet.fastPreAttack, GetInstanceID(), _player.SoundSource(Player.eSoundSources.Body));
				}

				_heavyNotChargingTimer = 0;
				_heavyChargingTimer += Time.deltaTime;
				if (_heavyChargingTimer >= _heavyChargeTime)
				{
					if (!_heavyChargeReady)
					{
						SoundManager.PlaySound(_player.WeaponStats.heavyCharged, GetInstanceID(),_player.SoundSource(Player.eSoundSources.Body));
					}
					_heavyChargeReady = true;
				}
				_stamina += Time.deltaTime * _player.WeaponStats.heavyStaminaDrainRate;
			}
			else
			{
				_heavyChargingTimer = 0;
				_heavyNotChargingTimer += Time.deltaTime;
				if (_heavyNotChargingTimer >= _heavySwingWindow)
				{
					_heavyChargeReady = false;
				}
			}

			// exhaust check, applies stamina drain from heavy attacks
			if (_stamina >= 1.0f)
			{
				if (_exhuastionTimer == 0) 
				{ 
					_exhuastionTimer = _exhaustionDuration;
					_player.PlayHeavyBreathing();
				}
			}

			// Flaming sword, debug toggle (press M)
			if (Input.GetKeyDown(KeyCode.M))
			{
				_useMagic = !_useMagic;
				Debug.Log("Set Use Magic to " + _useMagic + " frame " + Time.frameCount);
			}


			if (_useMagic)
			{
				ControlFlamingSword();
				ControlFireBurst();
			}
		}
	}

	void ControlFlamingSword()
	{
		if (_flamingSwordTimer > 0)
		{
			_player.PlayerWeapon.BoostAmount = _flamingSoundBoostDamage;
			_flamingSwordTimer = Mathf.Max(0, _flamingSwordTimer - Time.deltaTime);
		}
		else
		{
			_player.PlayerWeapon.BoostAmount = 0;
			if (!_player.Shield.ShieldRaised && InputManager.GetButton("Magic", InputPriority.Game) && _hitCount == _hitMeterFull)
			{
				_flamingSwordTimer = _flamingSwordTime;
				_hitCount = 0;
			}
		}
	}

	void ControlFireBurst()
	{
		if (_player.Shield.ShieldRaised && InputManager.GetButton("Magic", InputPriority.Game) && _hitCount == _hitMeterFull)
		{
			SoundManager.PlaySound(_fireBurstAudio, GetInstanceID(), _player.transform);
			CombatManager.DamageAllMelee(_fireBurstDamage);
			_hitCount = 0;
		}
	}

	void ControlShield()
	{
        Vector2 move = InputManager.GetTwoAxis("Move", InputPriority.Game);

        // get shield angle from the move input
        float shieldAngle = 0.0f;
		if (move.magnitude > InputManager.DeadZone && _player.HitReactTimer == 0)
		{
			_player.Shield.RaiseShield(_player.ShieldStats);
			shieldAngle = Vector3.SignedAngle(Vector3.forward, new Vector3(move.x, 0, move.y), Vector3.up);
			shieldAngle = Mathf.Clamp(shieldAngle, -_shieldClampAngle, _shieldClampAngle);
		}
		else
		{
			_player.Shield.LowerShield(false);
		}
        // add player's rotation to angle
        shieldAngle += _player.transform.rotation.eulerAngles.y;

		_player.Shield.RotateShield(shieldAngle);
	}

	void ControlBow()
	{
		Debug.LogWarning("Bow Combat not implemented!");
	}

	void ControlSword(ref bool heavyCharge)
	{
        Vector2 attackControl = InputManager.GetTwoAxis("Attack", InputPriority.Game);
        if (attackControl.magnitude > InputManager.DeadZone)
        {
            // distance is positive number from center of attack angle, but attack can go clockwise or counterclockwise when pressed
            // so they can use the full 360 range when using the stick, need to clamp it in the player script in generic terms
            if (!_player.Shield.ShieldRaised && !_attackReset && _swingCooldownTimer == 0 && _player.HitReactTimer == 0)
            {
                float attackAngle = Vector3.SignedAngle(Vector3.forward, new Vector3(attackControl.x, 0, attackControl.y), Vector3.up);
                // dont do attacks between 135 - 180 or -135 - -180
                if (Mathf.Abs(attackAngle) <= 135.0f)
                {
					_attackReset = true;

					Player.eEffort currentEffort;
					WeaponMeleeStatsPlayer weapon = _player.WeaponStats;
					_stamina += weapon.staminaCost;
					if (_stamina > weapon.staminaThresholds[3])
					{
						currentEffort = Player.eEffort.EffortHigh;
					}
					else if (_stamina > weapon.staminaThresholds[2])
                    {
                        currentEffort = Player.eEffort.EffortMedium;
                    }
                    else if (_stamina > weapon.staminaThresholds[1])
                    {
                        currentEffort = Player.eEffort.EffortLow;
                    }
                    else
                    {
                        currentEffort = Player.eEffort.EffortNone;
                    }

                    // clamp the combat angle in the direction we want to prevent swings past straight left/right
                    attackAngle = Mathf.Clamp(attackAngle, -90f, 90f);
                    attackAngle += _player.transform.rotation.eulerAngles.y;

                    // do the attack, I know the code looks gross but it makes it easier to edit the values in the inspector
                    _player.PlayerWeapon.SwingWeapon(
						weapon.swingDuration[(int)currentEffort], 
						weapon.swing[(int)currentEffort], 
						attackAngle, 
						_player,
						weapon, 
						_heavyChargeReady);

                    _swingCooldownTimer = weapon.swingCooldown + weapon.swingDuration[(int)currentEffort];

                    // stop all effort sounds
                    for (int i = 0; i < System.Enum.GetNames(typeof(Player.eEffort)).Length; i++)
                    {
                        if (_player.VoiceSet.effort[i])
                        {
                            SoundManager.StopSound(_player.VoiceSet.effort[i], GetInstanceID());
                        }
                    }
                    if (_heavyChargeReady)
                    {
                        SoundManager.PlaySound(_player.VoiceSet.heavyAttack, GetInstanceID(), _player.SoundSource(Player.eSoundSources.Head));
                    }
                    else if (_player.VoiceSet.effort[(int)currentEffort])
                    {
                        SoundManager.PlaySound(_player.VoiceSet.effort[(int)currentEffort], GetInstanceID(), _player.SoundSource(Player.eSoundSources.Head));
                    }
                }
                else
				{
					heavyCharge = true;
				}
            }
        }
        else
		{
			_attackReset = false;
		}
	}
}
