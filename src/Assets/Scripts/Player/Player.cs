/*
 * Holds the player's hit points, equipment, sound anchors and locomotion, and passes each frame
 * and each opponent hit to the PlayerState picked by SetState. Awake gives every assigned state
 * this player. CharacterUpdate ticks the interrupt and hit-react timers, then updates the current
 * state unless the player is dead. Equipment getters prefer an override item over the given one,
 * so overrides can stand in and later be cleared together. Damage lowers hit points and can start
 * a death coroutine that sinks the head anchor, waits for the death music transition, then starts
 * the game's death sequence.
 */
using UnityEngine;
using System.Collections;

public class Player : Character
{
	// camera sound settings
	public enum eSoundSources
	{
		None = 0,
		/// <summary>
		/// Controller shares value 0 with None, so SoundSource(Controller) returns the same
		/// transform as None.
		/// </summary>
		Controller = None,	// play at the given source, not a player one
		Head = 1,
		Feet = 2,	// root of character
		LeftShoulder = 3,
		RightShoulder = 4,
		FrontCenter = 5,
		FrontLeft = 6,
		FrontRight = 7,
		Body = 8,
		HeadNoLook = 9		// not moving the head in order to look
	}

	public enum eEffort
	{
		EffortNone,
		EffortLow,
		EffortMedium,
		EffortHigh,
	}

	public enum eGender
	{
		Male,
		Female
	}

	public class CinemaMoveRequest
	{
		public bool Request = false;        // request player move cinematically
		public float MoveSpeed = 0.0f;
		public float RotateSpeed = 0.0f;
		public float StepDistance = 0.0f;
		public Character.eMoveType MoveType;
		public Transform Destination = null;        // destination position to move to
	}

	/// <summary>
	/// Indexed by ControlType, and slots may be empty, so every call checks the entry first.
	/// _stateIndex starts at 0, so slot 0 is the active state until SetState is called.
	/// </summary>
	[SerializeField, EnumArray(typeof(ControlType))]
	PlayerState[] _states = null;
	int _stateIndex;

	[SerializeField, Header("Player Settings")]
	int _startHitPoints = 5;

	public CinemaMoveRequest CinemaMove = new CinemaMoveRequest();

	int _hitPoints;

	bool Invincible { get; set; }

    #region Equipment
    public bool enableBow = false;

	[Header("Equipment")]
	WeaponMeleeStatsPlayer _overrideMeleeWeapon = null;
	WeaponMeleeStatsPlayer _weaponStats = null;
	public WeaponMeleeStatsPlayer WeaponStats
	{
		// Unity's object truthiness applies here: a null or destroyed override falls back to the
		// given weapon. The ranged, armour and shield getters below work the same way.
		get { return _overrideMeleeWeapon ? _overrideMeleeWeapon : _weaponStats; }
	}

	WeaponRangedStatsPlayer _overrideRangedWeapon = null;
	WeaponRangedStatsPlayer _weaponRangedStats = null;
	public WeaponRangedStatsPlayer WeaponRangedStats
	{
		get { return _overrideRangedWeapon ? _overrideRangedWeapon : _weaponRangedStats; }
	}

	Armour _overrideArmour = null;
	Armour _armourSet = null;
	public override Armour ArmourSet
	{
		get { return _overrideArmour ? _overrideArmour : _armourSet; }
	}

	ShieldStats _overrideShield = null;
	ShieldStats _shieldStats = null;
	public ShieldStats ShieldStats
	{
		get { return _overrideShield ? _overrideShield : _shieldStats; }
	}

	// used for things with more complex animations involved
	[SerializeField]
	Shield _shield = null;
	public Shield Shield { get { return _shield; } }

	[SerializeField]
	WeaponMeleePlayer _playerWeapon = null;
	public WeaponMeleePlayer PlayerWeapon { get { return _playerWeapon; } }

	[SerializeField]
	MovementSet _movementSet = null;
	public override MovementSet MovementSet { get { return _movementSet; } }

	[SerializeField]
	VoiceSet _voiceSet = null;
	public override VoiceSet VoiceSet { get { return _voiceSet; } }
	#endregion

	#region Sounds

	[SerializeField, EnumArray(typeof(eSoundSources))]
	Transform[] _soundSources = null;
	/// <summary>
	/// The array is indexed by the enum's integer value, so it needs an entry for every value up to
	/// HeadNoLook (9).
	/// </summary>
	public Transform SoundSource(eSoundSources source)
	{
		return _soundSources[(int)source];
	}
	public override Transform Head { get { return SoundSource(eSoundSources.Head); } }
	public override Transform Body { get { return SoundSource(eSoundSources.Body); } }
	public override Transform Feet { get { return SoundSource(eSoundSources.Feet); } }

    #endregion

    #region Player Settings

    [SerializeField]
	ForceFeedback _hitFeedback = null;

	[SerializeField]
	ForceFeedback _heartbeatFeedback = null;
	[SerializeField, Range(0.0f, 1.0f)]
	float _heartbeatPct = 0.3f;

	/// <summary>
	/// The product is truncated, e.g. 5 starting points times a modifier of 1.5 gives 7.5, which
	/// becomes 7.
	/// </summary>
	public int MaxHitPoints { get { return (int)(_startHitPoints * CombatManager.DifficultyModifierHitPoint); } }
	[SerializeField]
	float _hitReactTime = 0.5f;

	/// <summary>
	/// Set when damage arrives and counted down each frame. The combat state will not raise the
	/// shield or swing while it is above zero.
	/// </summary>
	public float HitReactTimer { get; private set; }

	// How long the player need to hold p to count down to death
	[SerializeField]
	float _countDownDeathTime = 2.3f;

	public int Coin { get; set; }

    #endregion

    public bool Exhausted { get; set; }
	public eGender Gender { get; set; }

	public override eFaction Faction { get { return eFaction.Player; } }

	public bool enableSword = true;
	public bool enableShield = true;

	public override float StepDistance
	{
		get { return CinemaMove.Request ? CinemaMove.StepDistance : base.StepDistance; }
	}

    public override Character.eMoveType MoveType
    {
        get { return CinemaMove.Request ? CinemaMove.MoveType : base.MoveType; }
    }

    public bool DisableMove { get; set; }

	[SerializeField, Header("Locomotion Settings")]
	float _locoMoveSpeed = 3.5f;
    [SerializeField]
    float _locoRotateSpeed = 70.0f;
	[SerializeField, Range(0, 90)]
	float _moveRotateAngle = 45f;

	[SerializeField, Range(0, 1)]
	float _sneakThreshold = 0.8f;

	[SerializeField]
	float _attackInterruptDuration = 1f;
	/// <summary>
	/// Started when an opponent blocks. AttackInterrupted stays true until it runs out, which stops
	/// sword input in the combat state.
	/// </summary>
	float _attackInterruptTimer = 0;

    [SerializeField]
    LayerMask _wallLayer = 0;
    /// <summary>
    /// Reused each frame for the three wall-probe rays, so no new array is allocated per move.
    /// </summary>
    Vector3[] _moveRaycheckDirection = new Vector3[3];
    float _moveRaycheckDistance = 0.85f;
    bool _pressingAgainstWall = false;

    void Awake()
	{
		Gender = eGender.Female;

		// initailize states
		for (int i = 0; i < _states.Length; i++)
		{
			if (_states[i])
			{
				_states[i].Initialize(this);
			}
		}
	}

	protected override void CharacterUpdate()
	{
		base.CharacterUpdate();
		// The head anchor copies the camera's head-look pose every frame, so head sounds follow
		// where the player looks.
		SoundSource(eSoundSources.Head).position = CameraManager.HeadLook.position;
		SoundSource(eSoundSources.Head).rotation = CameraManager.HeadLook.rotation;

		_attackInterruptTimer = Mathf.Max(0, _attackInterruptTimer - Time.deltaTime);
		HitReactTimer = Mathf.Max(0, HitReactTimer - Time.deltaTime);
		if (HitReactTimer > 0) { DebugExtension.DebugLocalCube(transform, Vector3.one * 0.5f, Color.magenta); }

		// Once Dead is set, no state updates run, so input has no effect during the death
		// sequence.
		if (!Dead && _states[_stateIndex])
		{
			_states[_stateIndex].UpdateState();
		}

		// TEMP DEBUG
		if (Application.isEditor)
		{
			if (Input.GetKeyDown(KeyCode.G))
			{
				if (Gender == eGender.Female)
				{
					Gender = eGender.Male;
				}
				else
				{
					Gender = eGender.Female;
				}
				Debug.Log("DebugKey G - Changing Gender to " + Gender);
			}

			if (Input.GetKeyDown(KeyCode.I))
			{
				Invincible = !Invincible;
				Debug.Log("DebugKey I - Changing Invincible to " + Invincible);
			}

			if (Input.GetKeyDown(KeyCode.C))
			{
				Coin += 10;
				Debug.Log("DebugKey C - Adding 10 coin so total is now " + Coin);
			}
		}
	}

	#region NotifyAction
	public override void NotifyHitOpponent()
	{
		base.NotifyHitOpponent();
		// Forwarded so the combat state can fill its hit meter.
		if (_states[_stateIndex]) { _states[_stateIndex].NotifyHitOpponent(); }
	}

	public override void NotifyBlockedOpponent()
    {
        base.NotifyBlockedOpponent();
        _attackInterruptTimer = _attackInterruptDuration;
    }

	protected override void NotifyHit(Weapon weapon)
	{
		base.NotifyHit(weapon);
		ProcessHit(weapon);
	}

	protected override void NotifyDamaged(int damage, bool heavyAttack = false)
	{
		base.NotifyDamaged(damage, heavyAttack);

		// The base notification has already run, so an invincible player still gets it but loses
		// no hit points, gets no hit react and feels no rumble.
		if (Invincible) { return; }
		// A hit react that is already running is not restarted by a further hit.
		if (HitReactTimer == 0) { HitReactTimer = _hitReactTime; }

		_hitPoints -= damage;
		InputManager.SetRumble(_hitFeedback);
		// The !Dead check stops a second death coroutine from starting. Otherwise a low ratio
		// gives a heartbeat rumble, e.g. 1 of 5 points is 0.2, which is below 0.3, while 2 of 5 is
		// 0.4 and gives none.
		if (_hitPoints <= 0 && !Dead)
		{
			StartCoroutine(ProcessPlayerDeath());
		}
		else if ((float)_hitPoints / (float)MaxHitPoints < _heartbeatPct)
		{
			InputManager.SetRumble(_heartbeatFeedback);
		}
	}
	#endregion

	#region Movement
	public bool AttackInterrupted
	{
		get { return _attackInterruptTimer > 0; }
	}

	public override float CriticialHitModifier
	{
		get { return CombatManager.DifficultyModifierEnemyCriticalHitDamage; }
	}

	public float RotateSpeed { get { return _locoRotateSpeed; } }

	public void UpdateMovement(Vector2 move)
	{
		// Force sneak caps forward input at the sneak threshold and keeps its sign, e.g. y = -1
		// becomes -0.8. That is not above 0.8, so the move type below becomes Sneak.
		if (InputManager.GetButton("ForceSneak", InputPriority.Game) && Mathf.Abs(move.y) > InputManager.DeadZone)
		{
			move.y = _sneakThreshold * Mathf.Sign(move.y);
		}

		float x = Mathf.Abs(move.x);
		float y = Mathf.Abs(move.y);

		// Using absolute values puts the angle between 0 and 90. Stick (0.5, 0.5) gives 45, which
		// moves forward under the default 45, while (0.8, 0.3) gives about 69, which turns the
		// player.
		float ang = Vector3.Angle(Vector3.forward, new Vector3(x, 0, y));

		if (ang <= _moveRotateAngle && y > InputManager.DeadZone)
		{
			/// stop if character about to hit wall
			RaycastHit hit;
			Boundary boundary = null;

			// use local forward of the character to do raycasts
			// sort of roughly based whatever direction you're pushing
			Vector3 pushDirection = new Vector3(0, 0, Mathf.Sign(move.y));
			// Three rays start 1 unit above the feet: one straight along the push direction, and
			// one at 45 degrees to each side. Whichever ray hits last sets boundary.
			_moveRaycheckDirection[0] = (transform.TransformDirection(pushDirection) * _moveRaycheckDistance);
			_moveRaycheckDirection[1] = (transform.TransformDirection((pushDirection + Vector3.left).normalized) * _moveRaycheckDistance);
			_moveRaycheckDirection[2] = (transform.TransformDirection((pushDirection + Vector3.right).normalized) * _moveRaycheckDistance);

			for (int i = 0; i < _moveRaycheckDirection.Length; i++)
			{
				if (Physics.Raycast(Vector3.up + transform.position, _moveRaycheckDirection[i], out hit, _moveRaycheckDistance, _wallLayer))
				{
                    Debug.DrawRay(Vector3.up + transform.position, _moveRaycheckDirection[i], Color.red);

					boundary = hit.collider.GetComponent<Boundary>();
				}
				else
				{
                    Debug.DrawRay(Vector3.up + transform.position, _moveRaycheckDirection[i], Color.green);
				}
			}

			if (boundary)
			{
				// The flag makes the wall and voice sounds play once per contact. It is cleared
				// when the player moves freely or input leaves both branches.
				if (!_pressingAgainstWall)
				{
					int id = GetInstanceID();
					if (!SoundManager.IsSoundPlaying(_movementSet.HitWalls[(int)boundary.Surface], id) &&
						!SoundManager.IsSoundPlaying(_voiceSet.boundaryHit, id))
					{
						SoundManager.PlaySound(_movementSet.HitWalls[(int)boundary.Surface], GetInstanceID(), SoundSource(eSoundSources.Feet));
						Talk(_voiceSet.boundaryHit);
					}

					_pressingAgainstWall = true;
				}
			}
			else
			{
				// With y = 0.9 the player walks; with y = 0.5 the player sneaks.
				if (y > _sneakThreshold)
				{
					_moveType = Character.eMoveType.Walk;
				}
				else
				{
					_moveType = Character.eMoveType.Sneak;
				}

				_pressingAgainstWall = false;

				// Forward is scaled by the signed y, so pulling back moves the player backward at
				// the same speed.
				transform.position += transform.forward * move.y * Time.deltaTime * _locoMoveSpeed;
			}
		}
		else if (ang > _moveRotateAngle && x > InputManager.DeadZone)
		{
			// Turns at move.x times _locoRotateSpeed degrees per second; full stick gives 70 by
			// default.
			transform.Rotate(new Vector3(0, move.x, 0) * Time.deltaTime * _locoRotateSpeed);

			// If not playing the general foley, play the default one. Or the loop will never trigger
			if (!SoundManager.IsSoundPlaying(ArmourSet.TurnBase, GetInstanceID()))
			{
				SoundManager.PlaySound(ArmourSet.TurnBase, GetInstanceID(), SoundSource(eSoundSources.Feet));
			}
			// If not playing the same sound, do it
			if (!SoundManager.IsSoundPlaying(MovementSet.Turns[LocationTypeIndex], GetInstanceID()))
			{
				SoundManager.PlaySound(MovementSet.Turns[LocationTypeIndex], GetInstanceID(), SoundSource(eSoundSources.Feet));
			}
		}
		else
		{
			_pressingAgainstWall = false;
		}
    }
	#endregion

	#region Sounds and Animations
	public void PlayHeavyBreathing()
	{
		Talk(_voiceSet.exhausted);
	}
	#endregion

	#region Player Death
	// when player death
	IEnumerator ProcessPlayerDeath()
	{
        Dead = true;
		InputManager.StopRumble(_heartbeatFeedback);

		Talk(_voiceSet.death);

		SoundManager.PlaySound(_weaponStats.drops[LocationTypeIndex], GetInstanceID(), SoundSource(eSoundSources.Feet));
		SoundManager.PlaySound(ArmourSet.death, GetInstanceID(), SoundSource(eSoundSources.Head));
		SoundManager.PlaySound(_movementSet.Deaths[LocationTypeIndex], GetInstanceID(), SoundSource(eSoundSources.Head));

		float timer = _countDownDeathTime;

		// We need to get the local y of the head to lower the camera
		float newY;
		Vector3 headPosition = SoundSource(eSoundSources.Head).position;

		// For _countDownDeathTime seconds, the head drops 1.5 units per second, clamped between
		// foot height and 2.
		while (timer >= 0)
		{
			newY = SoundSource(eSoundSources.Head).position.y;
			SoundSource(eSoundSources.Head).position = new Vector3(
				SoundSource(eSoundSources.Head).position.x,
				Mathf.Clamp(
					newY - (Time.deltaTime * 1.5f), // Factor is to make it more dramatic NOT SMOOTH
					SoundSource(eSoundSources.Feet).position.y,
					2),
				SoundSource(eSoundSources.Head).position.z);

			timer -= Time.deltaTime;
			yield return null;
		}

		MusicManager.StartTransition(MusicTransitionList.Death);
		while (!MusicManager.TransitionOutComplete)
		{
			yield return null;
		}

		// Puts back the head position captured before it started sinking.
		SoundSource(eSoundSources.Head).position = headPosition;

		GameManager.PlayDeathSequence();
	}

	public void ResurrectPlayer()
	{
		Dead = false;
		// Brings the player back at full hit points, using the current difficulty modifier.
		_hitPoints = MaxHitPoints;
	}
	#endregion

	#region Item
	public bool HasItem(ItemStats item)
	{
		bool contains = false;

		if (item != null)
		{
			if (item.ItemType == ItemStats.eItemType.MeleeWeapon)
			{
				// Only the given equipment is compared, not overrides. A null item or an unmatched
				// type returns false.
				contains = _weaponStats == (WeaponMeleeStatsPlayer)item;
			}
			else if (item.ItemType == ItemStats.eItemType.RangedWeapon)
			{
				contains = _weaponRangedStats == (WeaponRangedStatsPlayer)item;
			}
			else if (item.ItemType == ItemStats.eItemType.Armour)
			{
				contains = _armourSet == (Armour)item;
			}
			else if (item.ItemType == ItemStats.eItemType.Shield)
			{
				contains = _shieldStats == (ShieldStats)item;
			}
		}

		return contains;
	}

	public void GiveItem(ItemStats item)
	{
		if (item != null)
		{
			if (item.ItemType == ItemStats.eItemType.MeleeWeapon)
			{
				// Replaces the given slot, but an active override for that slot still wins in the
				// getters until it is cleared.
				_weaponStats = (WeaponMeleeStatsPlayer)item;
			}
			else if (item.ItemType == ItemStats.eItemType.RangedWeapon)
			{
				_weaponRangedStats = (WeaponRangedStatsPlayer)item;
			}
			else if (item.ItemType == ItemStats.eItemType.Armour)
			{
				_armourSet = (Armour)item;
			}
			else if (item.ItemType == ItemStats.eItemType.Shield)
			{
				_shieldStats = (ShieldStats)item;
			}
		}
	}

	public void OverrideItem(ItemStats item)
	{
		if (item != null)
		{
			if (item.ItemType == ItemStats.eItemType.MeleeWeapon)
			{
				_overrideMeleeWeapon = (WeaponMeleeStatsPlayer)item;
			}
			else if (item.ItemType == ItemStats.eItemType.RangedWeapon)
			{
				_overrideRangedWeapon = (WeaponRangedStatsPlayer)item;
			}
			else if (item.ItemType == ItemStats.eItemType.Armour)
			{
				_overrideArmour = (Armour)item;
			}
			else if (item.ItemType == ItemStats.eItemType.Shield)
			{
				_overrideShield = (ShieldStats)item;
			}
		}
		else
		{
			// Passing null clears every override at once rather than a single slot.
			ClearItemOverrides();
		}
	}

	public void ClearItemOverrides()
	{
		_overrideMeleeWeapon = null;
		_overrideRangedWeapon = null;
		_overrideArmour = null;
		_overrideShield = null;
	}
	#endregion

	public void SetState(ControlType type)
	{
		// The old state always exits before the new one enters. Passing the current type exits and
		// re-enters it, which resets that state.
		if (_states[_stateIndex])
		{
			_states[_stateIndex].ExitState();
		}

		_stateIndex = (int)type;

		// check if state is not null
		if (_states[_stateIndex])
		{
			_states[_stateIndex].EnterState();
		}
	}
}
