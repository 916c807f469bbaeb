using UnityEngine;

//-----------------------------------------------------------
//
// Summary - Handles the shields block and helps determine if the player blocked or not
//
//-----------------------------------------------------------
public class Shield : MonoBehaviour
{
	[SerializeField]
	private Transform _rigTransform;

	//Properyt: Colider enabled when player blocks
	[SerializeField]
	private Collider _collider;
	
	//Logic: Blocking is determined if colider is enabled when attack collider overlaps it
	//Property: True when the shield is up (Push down on L2)
	private bool _shieldRaised = false;
	public bool ShieldRaised { get { return _shieldRaised; } }

	[SerializeField]
	private Renderer _mesh;
	/// <summary>
	/// Renderer.material returns a per-renderer copy, which is why OnDestroy destroys it.
	/// </summary>
	private Material _mat;	// debug code yo ID that blocks!

	// debug code use with stats: used to ID guard break for debug color change of shield
	private ShieldStats _stats;

	void Start ()
	{
		_mat = _mesh.material;
	}

	void OnDestroy()
	{
		//Logic: Destroy the material we created
		if(_mat)
		{
			Destroy(_mat);
		}
	}

	void Update()
	{
		if(_shieldRaised)
		{
			// The colour mirrors the raised state every frame.
			_mat.color = Color.green;
		}
		else
		{
			_mat.color = Color.gray;
		}
	}

	void OnTriggerEnter( Collider col )
	{
		WeaponMeleeEnemy weapon = col.GetComponent<WeaponMeleeEnemy>();
		if(weapon)
		{
			// Only heavy attacks can break the guard. A guardBreakChance of 0 never does.
			float seed = Random.Range(0f, 1f);

			// determine if guard break occurs
			if (weapon.HeavyAttack && seed < weapon.Stats.guardBreakChance)
			{
				weapon.BrokeOpponentGuard();
                // Relies on RaiseShield having set _stats.
                SoundManager.PlaySound(_stats.GuardBreak, GetInstanceID(), transform, 0f, true);	// SFX: shield hit noise
			}
			else		//Logic: Enemy weapon can hit the colider on the shield
			{
				PlayerManager.Player.NotifyBlocked();
				BlockWeapon(weapon);
			}
		}

		WeaponProjectile projectile = col.GetComponent<WeaponProjectile>();
		// Only enemy projectiles are blocked. A collider with both weapon components goes through
		// both branches.
		if( projectile && projectile.Stats.Faction == eFaction.Enemy)
		{
			PlayerManager.Player.NotifyBlocked();
            SoundManager.PlaySound(_stats.RangedImpact, GetInstanceID(), transform, 0f, true);	// SFX: arrow impact hard wood. No flesh/blood sfx bec enemies don't have that
			projectile.ResetProjectile();
		}
	}

	// player shield blocks enemy melee weapon
	public void BlockWeapon(WeaponMeleeEnemy weapon)
	{
		// The cast expects enemy melee stats to be WeaponMeleeStats. Its weaponType indexes
		// MeleeImpact, so that array needs an entry for every type value. A null entry is skipped.
		WeaponMeleeStats stats = (WeaponMeleeStats)weapon.Stats;

		// play different sound based on enemy melee type
		if (_stats.MeleeImpact[(int)stats.weaponType])
		{
			// SFX: hardwood impact sound differs based on enemy melee weapon weight type
			SoundManager.PlaySound(_stats.MeleeImpact[(int)stats.weaponType], GetInstanceID(), transform, 0f, true);
		}

        weapon.Owner.NotifyBlockedOpponent();
        weapon.ResetWeapon();
	}

	//Function: Switch the shield collider to on, used when you want the player to have to block with good timing
	public void RaiseShield(ShieldStats stats, bool autoBlock = false)
	{
		// Replaced on every raise so the sounds follow the shield stats passed in.
		_stats = stats;

		// The sound plays only on the lowered-to-raised change; repeated raises are silent.
		if (!_shieldRaised)
		{
			SoundManager.PlaySound(_stats.RaiseShield, GetInstanceID(), transform, 0f, true);	// SFX raise shield noise
		}

		// With autoBlock the collider is left in whatever state it already has.
		if (!autoBlock)
		{
			//Logic: Shield collider is manually switched on when player raises the shield
			_collider.enabled = true;
		}

		_shieldRaised = true;
	}

	//Function: Make sure the shield is off when you want the player to have to time the block
	public void LowerShield(bool autoBlock = false)
	{
		if (_shieldRaised)
		{
			SoundManager.PlaySound(_stats.LowerShield, GetInstanceID(), transform, 0f, true);
		}

		if (!autoBlock)
		{
			//Logic: We turn off the collider when the player removes blocking
			_collider.enabled = false;
		}

		_shieldRaised = false;
	}

	//Function: We can rotate the shield to match whatever movement the sword is making
	public void RotateShield(float angle)
	{
		// Sets an absolute world rotation about Y, ignoring any parent rotation.
		_rigTransform.rotation = Quaternion.Euler(new Vector3(0f, angle, 0f));
	}
}
