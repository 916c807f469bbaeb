/*
 * Drives a melee swing: SwingWeapon enables the hit collider, tints the material red, sets the
 * rig's yaw and starts the swing sound; Update moves the weapon from rest out to the swing end as
 * a timer runs down; ResetWeapon stops the sound and restores the idle state, and runs after Start
 * and when the timer drops below zero.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public abstract class WeaponMelee : Weapon
{
	private WeaponMeleeStats _stats;
	
	[SerializeField]
	private Transform _rigTransform;

	[SerializeField]
	private Transform _soundSource;

	[SerializeField]
	private Collider _collider;

	[SerializeField]
	private Renderer _mesh;
	/// <summary>
	/// Renderer.material returns a per-renderer copy, which is why OnDestroy destroys it.
	/// </summary>
	private Material _mat;

	//The weapon starts at a local position in a resting idle animation
	//The swingEndPos is where the weapon will end up at the end of the swing
	private Vector3 _swingStartPos, _swingEndPos;
	private float _swingLength = 1.25f;

	private SoundEvent _swingSound;
	private float _swingDuration;
	private float _swingTimer;
	private float _speedModifier = 1f;

	private bool _swinging;

	public abstract eFaction Faction { get; }

    public override WeaponStats Stats { get { return _stats; } }
    public Transform SoundSource
	{
		get
        {
			if (_soundSource)
			{
				return _soundSource;
			}
			else
			{
				return _rigTransform;
			}
		}
	}

	public bool Swinging { get { return _swinging; } }

	void Start()
	{
		_mat = _mesh.material;

		//No matter where the item starts in the prefab, the weapon will always fall into position relative to the shoulder
		//at 0,0,0
		_swingStartPos = transform.localPosition;
		_swingEndPos = _swingStartPos + new Vector3(0f, 0f, _swingLength);
        
		ResetWeapon();
    }

	void OnDestroy()
	{
		if(_mat)
			Destroy(_mat);
	}

	void Update ()
	{
		if (_swinging)
		{
			// t falls from 1 to 0, so the weapon moves from rest out to the end; e.g. timer 0.25
			// of 0.5 puts it 0.625 along z.
			transform.localPosition = Vector3.Lerp(_swingEndPos, _swingStartPos, _swingTimer / _swingDuration);

			// A guard-break modifier of 0.5 drains the timer at half speed, doubling the rest of
			// the swing.
			_swingTimer -= _speedModifier * Time.deltaTime;
			if (_swingTimer < 0f)
			{
				ResetWeapon();
			}
		}
	}

	public override void BrokeOpponentGuard()
	{
		base.BrokeOpponentGuard();

		// _stats comes from SwingWeapon, so this needs a swing to have started; the modifier lasts
		// until the next swing or reset.
		_speedModifier = _stats.guardBrokeSpeedModifier;
	}

    #region Weapon Functions

	public override void ResetWeapon()
	{
		if (_swingSound)
		{
			SoundManager.StopSound(_swingSound, GetInstanceID());
			_swingSound = null;
		}

		_swinging = false;
		_collider.enabled = false;
		_mat.color = Color.white;

		_swingDuration = 0;
		_rigTransform.rotation = Quaternion.identity;
		_speedModifier = 1f;
		transform.localPosition = _swingStartPos;
	}

	public void SwingWeapon(float duration, SoundEvent swingSound, float angle, Character owner, WeaponMeleeStats stats, bool heavyAttack = false)
	{
		Owner = owner;
        HeavyAttack = heavyAttack;

		GuardBroke = false;

		_stats = stats;
		_collider.enabled = true;
		_mat.color = Color.red;

		_swinging = true;
		_swingDuration = duration;
		_swingTimer = _swingDuration;
		_speedModifier = 1f;

		_rigTransform.rotation = Quaternion.Euler(new Vector3(0f, angle, 0f));
		transform.localPosition = _swingStartPos;

		_swingSound = swingSound;
		SoundManager.PlaySound(_swingSound, GetInstanceID(), SoundSource);
	}

    #endregion
}
