/*
 * Base behaviour for game characters. Unity's Awake, Start, Update and LateUpdate forward to
 * virtual Character* hooks that subclasses override, and subclasses supply the transforms, voice,
 * armour, movement sets and faction. By default, each Update checks the player's ground-plane
 * distance, reduced by the player's noise, against near and far radii and fires enter and exit
 * hooks when a radius is crossed. Each LateUpdate adds up the distance moved and plays footstep
 * sounds. Trigger contacts from weapons of another faction reach NotifyHit, and ProcessHit turns a
 * hit into a critical roll, impact sounds, a voice reaction and a damage value passed to
 * NotifyDamaged.
 */
using System.ComponentModel.Design;
using UnityEngine;

public abstract class Character : MonoBehaviour
{
	#region Fields
	
	// Awareness

	[Header("Awareness")]
	[SerializeField] private float _awareNearRadius;
	/// <summary>
	/// A value of zero or less skips the far checks; if both radii are zero or less, UseAwareness
	/// turns awareness off entirely.
	/// </summary>
	[SerializeField] private float _awareFarRadius;

	// How long the player can walk around near an awareNear enemy before it notices him.
	[SerializeField] private float _awarePlayerWalkedTooLongTime = 2.0f;
	/// <summary>
	/// Counts up while the player stays inside the far radius and moves without sneaking; it resets
	/// when the player leaves, stops, sneaks, or after AwarePlayerWalkedTooLong fires.
	/// </summary>
	private float _awarePlayerWalkTimer;

	// Footsteps

	[Header("Footsteps")]
	[SerializeField, EnumArray(typeof(eMoveType))] private float[] _stepDistance = new float[3];
	/// <summary>
	/// Distance travelled since the last footstep sound; it is compared against StepDistance in
	/// CharacterLateUpdate.
	/// </summary>
	private float _stepAccumulateDistance;
	private Vector3 _lastPosition;
	protected eMoveType _moveType = eMoveType.Walk;

	// Voices

	[SerializeField] private float _voiceInterruptFadeTime = 0.3f;
	private SoundEvent _currentTalk;
    
    /// <summary>
    /// This is a counter, not a flag: each Set adds one and each Clear subtracts one, so nested set
    /// and clear pairs balance out. The override stays active while the count is above zero and
    /// uses the last type that was set.
    /// </summary>
    private int _useLocationTypeOverride;
    private LocationType _locationTypeOverride;

    #endregion

    #region Properties

    public abstract Transform Head { get; }
	public abstract Transform Body { get; }
	public abstract Transform Feet { get; }
	public abstract VoiceSet VoiceSet { get; }
	public abstract Armour ArmourSet { get; }
	public abstract MovementSet MovementSet { get; }

	public abstract eFaction Faction { get; }
	public bool Untouchable { get; protected set; }

	public float AwareNearRadius { get { return _awareNearRadius; } }
	protected bool AwarePlayerNear { get; private set; }

	public float AwareFarRadius { get { return _awareFarRadius; } }
	protected bool AwarePlayerFar { get; private set; }

	public bool DisableAwareness { get; set; }

	/// <summary>
	/// For example, while running this reads _stepDistance[1].
	/// </summary>
	public virtual float StepDistance { get { return _stepDistance[(int)MoveType]; } }
	public virtual eMoveType MoveType { get { return _moveType; } }
	public bool Moving { get; private set; }

	public bool CurrentlyTalking
	{
		get
		{
			if (_currentTalk && SoundManager.IsSoundPlaying(_currentTalk, GetInstanceID()))
			{
				return true;
			}
			return false;
		}
	}
    
	public bool Dead { get; protected set; }

	public float Noise
	{
		get
		{
            // The player's Noise is subtracted from its distance in UpdateAwarenessForPlayer, so
            // louder armour is noticed from further away.
            return ArmourSet ? ArmourSet.NoiseRadius : 0.0f;
        }
	}
    
    public virtual float CriticialHitModifier
    {
        get { return 1.0f; }
    }

    /// <summary>
    /// Indexes the per-location footstep arrays in MovementSet.
    /// </summary>
    protected int LocationTypeIndex 
    {
        get 
        {
            if (_useLocationTypeOverride > 0)
            {
                return (int)_locationTypeOverride;
            }

            return (int)GameManager.LocationType;
        }
    }

	#endregion

	#region Enumerations

	public enum eMoveType
	{
		Walk,
		Run,
		Sneak,
        Silent
	}

	#endregion

    #region Interface

    public void SetLocationTypeOverride(LocationType locationType)
    {
        _useLocationTypeOverride++;
        _locationTypeOverride = locationType;
    }

    public void ClearLocationTypeOverride()
    {
        _useLocationTypeOverride--;
    }

    /// <summary>
    /// Resetting _lastPosition stops the next LateUpdate from counting the jump as walked distance,
    /// which would otherwise trigger a footstep and set Moving.
    /// </summary>
    public void Teleport(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;

        // Reset footstep accumulate
        _stepAccumulateDistance = 0.0f;
        _lastPosition = position;
    }

    #endregion

	#region Implementation

	/// <summary>
	/// Seeds _lastPosition so the first LateUpdate does not measure from a stale position;
	/// overrides need to call the base version.
	/// </summary>
	protected virtual void CharacterAwake()
	{
		_lastPosition = transform.position;
	}

	protected virtual void CharacterStart()
	{
	}

	protected virtual void CharacterUpdate()
	{
		if (UseAwareness())
		{
			UpdateAwarenessForPlayer();
			ProjectileManager.UpdateAwareness(this);
		}
	}

	/// <summary>
	/// The counter is only incremented here, and the matching exit hook does not decrement it.
	/// </summary>
	protected virtual void AwarePlayerEnterNear()
	{
		PlayerManager.AwareNear++;
	}

	protected virtual void AwarePlayerExitNear()
	{
	}

	protected virtual void AwarePlayerEnterFar()
	{
		PlayerManager.AwareFar++;
	}

	protected virtual void AwarePlayerExitFar()
	{
	}

	protected virtual void AwarePlayerWalkedTooLong()
	{
	}

	public virtual void AwareArrowEnterNear()
	{
		PlayerManager.AwareArrowNear++;
	}

	public virtual void AwareArrowExitNear()
	{
	}

	public virtual void AwareArrowEnterFar()
	{
		PlayerManager.AwareArrowFar++;
	}

	public virtual void AwareArrowExitFar()
	{
		PlayerManager.AwareArrowExitFar++;
	}

	protected virtual void CharacterLateUpdate()
	{
		Vector3 position = transform.position;

		// When StepDistance is zero or less, accumulation is skipped, but Moving is still updated
		// below.
		if (position != _lastPosition && StepDistance > 0.0f)
		{
			_stepAccumulateDistance += Vector3.Distance(position, _lastPosition);

			if (_stepAccumulateDistance >= StepDistance)
			{
				// Any overshoot is discarded: with a step of 1.0, moves of 0.6 and then 0.6 reach
				// 1.2, play one step and restart from 0 rather than from 0.2.
				_stepAccumulateDistance = 0.0f;

				SoundEvent baseStep = null;
				SoundEvent locationStep = null;

				// Silent has no branch, so it plays no footstep sound even when its distance is
				// reached.
				if (MoveType == eMoveType.Walk)
				{
					if (ArmourSet)
					{
						baseStep = ArmourSet.WalkBase;
					}

					// The length check skips the location sound when the current location index
					// has no entry in the array.
					if (MovementSet.Walks.Length > LocationTypeIndex)
					{
						locationStep = MovementSet.Walks[LocationTypeIndex];
					}
				}
				else if (MoveType == eMoveType.Run)
				{
					if (ArmourSet)
					{
						baseStep = ArmourSet.RunBase;
					}

					if (MovementSet.Runs.Length > LocationTypeIndex)
					{
						locationStep = MovementSet.Runs[LocationTypeIndex];
					}
				}
				else if (MoveType == eMoveType.Sneak)
				{
					if (ArmourSet)
					{
						baseStep = ArmourSet.lightWalkBase;
					}

					if (MovementSet.lightWalks.Length > LocationTypeIndex)
					{
						locationStep = MovementSet.lightWalks[LocationTypeIndex];
					}
				}

				// Make sounds
				if (baseStep)
				{
					SoundManager.PlaySound(baseStep, GetInstanceID(), Feet, 0.0f, true);
				}
				if (locationStep)
				{
					SoundManager.PlaySound(locationStep, GetInstanceID(), Feet, 0.0f, true);
				}

			}
		}

		if (position != _lastPosition)
		{
			Moving = true;
		}
		else
		{
			Moving = false;
		}

		_lastPosition = position;
	}


	void Awake()
	{
		CharacterAwake();
	}

	void Start()
	{
		CharacterStart();
	}

	void Update()
	{
		CharacterUpdate();
	}

	void LateUpdate()
	{
		CharacterLateUpdate();
	}

    void OnTriggerEnter(Collider other)
    {
        // Dead or untouchable characters ignore triggers, and same-faction weapons are filtered
        // out below.
        if (!Dead && !Untouchable)
        {
            WeaponMelee weaponMelee = other.GetComponent<WeaponMelee>();
            if (weaponMelee && weaponMelee.Faction != Faction)
            {
                weaponMelee.ResetWeapon();
                NotifyHit(weaponMelee);
            }

            WeaponProjectile weaponProjectile = other.GetComponent<WeaponProjectile>();
            if (weaponProjectile && weaponProjectile.Stats.Faction != Faction)
            {
                // Projectiles are handled slightly differently
                // Projectile hit determined in weapon projectile script
                // Because projectiles might not collide, have to forcibly reset.
                weaponProjectile.ResetProjectile();
                NotifyHit(weaponProjectile);
            }
        }
    }

	protected virtual void NotifyHit(Weapon weapon)
	{
	}

	protected virtual void NotifyDamaged(int damage, bool heavyAttack = false)
	{
	}

	public virtual void NotifyBlocked()
	{
	}

	public virtual void NotifyHitOpponent()
	{
	}

	public virtual void NotifyBlockedOpponent()
	{
	}

	/// <summary>
	/// Bypasses armour, critical hits and impact sounds; only the hit voice plays, and the damage
	/// is passed through unchanged as a light attack.
	/// </summary>
	public virtual void ForceDamage(int damage)
	{
		if (!Dead)
		{
			if (VoiceSet.hitReact)
			{
				Talk(VoiceSet.hitReact);
			}
			
			NotifyDamaged(damage, false);
		}
	}

	protected virtual void ProcessHit(Weapon weapon)
	{
		int damageReduction = 0;
		weapon.Owner.NotifyHitOpponent();
		// The roll is uniform in 0..1 and crits when it falls below the armour's chance plus the
		// weapon modifier; for example, 0.1 + 0.05 gives a 15% chance.
		float critRand = Random.Range(0f,1f);

		bool critAttack = false;
		// A guard-breaking hit never rolls a critical.
		if (!weapon.GuardBroke)
		{
			//Set critical hit status
			if (weapon.HeavyAttack && (critRand < ArmourSet.takeCriticalChance + weapon.Stats.heavyCritChanceModifier))
			{
				critAttack = true;
			}
			else if (!weapon.HeavyAttack && (critRand < ArmourSet.takeCriticalChance + weapon.Stats.critChanceModifier))
			{
				critAttack = true;
			}
		}


		// Only melee weapons apply armour damage reduction; ranged hits keep a reduction of 0.
		if (weapon.Stats.ItemType == ItemStats.eItemType.MeleeWeapon)
		{
			// The cast depends on ItemType matching the actual stats class.
			WeaponMeleeStats meleeStats = (WeaponMeleeStats)weapon.Stats;
			
			// Play weapon clang effect & crit hit effect based on status
			if (meleeStats.BladeWeapon)
			{
				if (critAttack)
				{
					SoundManager.PlaySound(ArmourSet.critModifierBlade, GetInstanceID(), Body, 0.0f, true);
				}
				damageReduction = ArmourSet.damReductionBlade;

				if (weapon.HeavyAttack)
				{
					SoundManager.PlaySound(ArmourSet.heavyBladeImpact, GetInstanceID(), Body, 0.0f, true);
				}
				else
				{
					SoundManager.PlaySound(ArmourSet.lightBladeImpact, GetInstanceID(), Body, 0.0f, true);
				}
			}
			else
			{
				if (critAttack)
				{
					SoundManager.PlaySound(ArmourSet.critModifierBlunt, GetInstanceID(), Body, 0.0f, true);
				}
				damageReduction = ArmourSet.damReductionBlunt;

				if (weapon.HeavyAttack)
				{
					SoundManager.PlaySound(ArmourSet.heavyBluntImpact, GetInstanceID(), Body, 0.0f, true);
				}
				else
				{
					SoundManager.PlaySound(ArmourSet.lightBluntImpact, GetInstanceID(), Body, 0.0f, true);
				}
			}
			
		}
		else if (weapon.Stats.ItemType == ItemStats.eItemType.RangedWeapon)
		{
			// Play ranged sound
			SoundManager.PlaySound(ArmourSet.rangedImpact, GetInstanceID(), Body, 0.0f, true);
		}


		// Play damage event
		if ((weapon.Stats.ItemType == ItemStats.eItemType.RangedWeapon) && VoiceSet.rangedReact != null)
		{
			Talk(VoiceSet.rangedReact);
		}
		else if (critAttack && VoiceSet.critReact != null)
		{
			Talk(VoiceSet.critReact);
		}
		else if (VoiceSet.hitReact)
		{
			Talk(VoiceSet.hitReact);
		}

		// Calculate damage amount to inflict on the enemy
		int damage = 0;
		if (weapon.HeavyAttack)
		{
			// For example, heavy base 20 plus boost 5 minus reduction 10 gives 15; a critical with
			// multiplier 2 and modifier 1 gives 30. The int cast truncates fractions.
			damage = (weapon.Stats.heavyBaseDamage + weapon.BoostAmount) - damageReduction;
			if (critAttack)
			{
				damage = (int)(damage * weapon.Stats.heavyCritMultiplier * CriticialHitModifier);
			}
		}
		else
		{
			damage = (weapon.Stats.baseDamage + weapon.BoostAmount) - damageReduction;
			if (critAttack)
			{
				damage = (int)(damage * weapon.Stats.critMultiplier * CriticialHitModifier);
			}
		}

		// Warns only when a weapon that has base damage ends up dealing exactly zero.
		if (damage == 0 && weapon.Stats.baseDamage != 0)
		{
			Debug.LogWarning(weapon.name + " - " + weapon.Stats + " caused zero damage on character " + name);
		}


		NotifyDamaged(damage, weapon.HeavyAttack);
	}

	void OnDrawGizmos()
	{
		if (UseAwareness())
		{
			// Circles are drawn at height zero to match the ground-plane distance used by
			// awareness.
			Vector3 pos = new Vector3(transform.position.x, 0.0f, transform.position.z);

			if (_awareNearRadius > 0.0f)
			{
				DebugExtension.DrawCircle(pos, Color.red, _awareNearRadius);
			}

			if (_awareFarRadius > 0.0f)
			{
				DebugExtension.DrawCircle(pos, Color.green, _awareFarRadius);
			}
		}

		if (Noise > 0.0f)
		{
			DebugExtension.DrawCircle(new Vector3(transform.position.x, 0.0f, transform.position.z), Color.blue, Noise);
		}
	}

	protected bool IsTalking(SoundEvent line)
	{
		if (_currentTalk && _currentTalk == line && SoundManager.IsSoundPlaying(_currentTalk, GetInstanceID()))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stopping the current line first, with a fade, keeps at most one tracked voice line per
	/// character.
	/// </summary>
	protected void Talk(SoundEvent se)
	{
		// stop any previously playing lines
		StopTalk();

		_currentTalk = se;
		
		SoundManager.PlaySound(_currentTalk, GetInstanceID(), Head, 0.0f, true);
	}

	protected void StopTalk()
	{
		if (_currentTalk)
		{
			// stop any previously playing lines
			SoundManager.StopSound(_currentTalk, GetInstanceID(), _voiceInterruptFadeTime);
			_currentTalk = null;
		}
	}

	protected virtual bool UseAwareness()
	{
		if (!DisableAwareness)
		{
			if (_awareFarRadius > 0.0f || _awareNearRadius > 0.0f)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateAwarenessForPlayer()
	{
		Vector2 pos1 = new Vector2(transform.position.x, transform.position.z);
		Vector2 pos2 = new Vector2(PlayerManager.Player.transform.position.x, PlayerManager.Player.transform.position.z);
		// Height is ignored. For example, a player 10 units away with noise 3 counts as 7, which
		// is inside a near radius of 8.
		float distance = Vector2.Distance(pos1, pos2) - PlayerManager.Player.Noise;

		// Near awareness
		if (_awareNearRadius > 0.0f)
		{
			if (distance < _awareNearRadius)
			{
				// The hooks fire only on transitions, so staying inside a radius does not call
				// them again.
				if (!AwarePlayerNear)
				{
					AwarePlayerEnterNear();
				}

				AwarePlayerNear = true;
			}
			else
			{
				if (AwarePlayerNear)
				{
					AwarePlayerExitNear();
				}

				AwarePlayerNear = false;
			}
		}

		// Far awareness
		if (_awareFarRadius > 0.0f)
		{
			if (distance < _awareFarRadius)
			{
				if (!AwarePlayerFar)
				{
					AwarePlayerEnterFar();
				}

				AwarePlayerFar = true;
			}
			else
			{
				if (AwarePlayerFar)
				{
					AwarePlayerExitFar();
				}

				AwarePlayerFar = false;
			}
		}

		// Is player walking around me?
		if (AwarePlayerFar)
		{
			if (PlayerManager.Player.MoveType != eMoveType.Sneak && PlayerManager.Player.Moving)
			{
				_awarePlayerWalkTimer += Time.deltaTime;
				if (_awarePlayerWalkTimer > _awarePlayerWalkedTooLongTime)
				{
					AwarePlayerWalkedTooLong();
					_awarePlayerWalkTimer = 0.0f;
				}
			}
			else
			{
				_awarePlayerWalkTimer = 0.0f;
			}
		}
		else
		{
			_awarePlayerWalkTimer = 0.0f;
		}
	}

	#endregion

}
