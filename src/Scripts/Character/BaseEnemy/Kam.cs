/*
 * Tutorial opponent on BaseEnemy that voices feedback on the player's swings and blocks and
 * decrements TutorialHitCount when the current Behaviour's goal is met. Notifications set
 * per-swing flags and pick a reaction by Behaviour; CharacterUpdate watches the player weapon's
 * Swinging value to catch swings that ended with neither a hit nor a block.
 */
using UnityEngine;

public class Uncle : BaseEnemy
{
	/// <summary>
	/// Hit or blocked state of the player's current swing, cleared when a new swing starts.
	/// </summary>
	private bool _uncleHit = false;
	private bool _uncleBlocked = false;

	private bool _playerSwinging = false;

	#region React Clips

	[Header("React Audio")]

	[SerializeField]
	private SoundEvent _reactPraise;

	[SerializeField]
	private SoundEvent _reactMissed;

	[SerializeField]
	private SoundEvent _reactTooEarly;
	[SerializeField]
	private SoundEvent _reactTooLate;

	[SerializeField]
	private SoundEvent _reactRaiseShield;
	[SerializeField]
	private SoundEvent _reactRaiseShieldNarrator;

	#endregion

	/// <summary>
	/// Decremented once per successful tutorial action; this class never increments or resets it.
	/// </summary>
	public int TutorialHitCount { get; set; }
	
	public bool AllowPraise { get; set; }
	public bool AllowMissReact { get; set; }
	public bool AllowTooEarly { get; set; }
	public bool AllowTooLate { get; set; }

	protected override void CharacterStart()
	{
		base.CharacterStart();

		AllowPraise = true;
		AllowMissReact = true;
		AllowTooEarly = true;
		AllowTooLate = true;
	}

	protected override void CharacterUpdate()
	{
		base.CharacterUpdate();

		//Check to see whether the Player has attacked yet
		bool playerSwing = PlayerManager.Player.PlayerWeapon.Swinging;

		// On the rising edge the per-swing flags reset; on the falling edge in PracticeSwing, a
		// swing with neither flag set plays the miss line.
		if(!_playerSwinging && playerSwing)
		{
			_uncleHit = false;
			_uncleBlocked = false;
		}
		else if(_playerSwinging && !playerSwing)
		{
			//Check to see whether player just missed swing during practice swing tutorial
			if(Behaviour == eBehaviour.PracticeSwing && !_uncleHit && !_uncleBlocked)
				PlayMissReact();
		}

		// Stored after the edge checks so the next update compares against this frame's value.
		_playerSwinging = playerSwing;
	}

	protected override void NotifyDamaged(int damage, bool heavyAttack = false)
	{
		base.NotifyDamaged(damage, heavyAttack);

		// Set before the Behaviour checks so the end of this swing is not treated as a miss.
		_uncleHit = true;

		if (Behaviour == eBehaviour.PracticeSwing)
		{
			PlayPraise();
			TutorialHitCount--;
		}

		//Player is hit during timing and block tutorials
		if (Behaviour == eBehaviour.PracticeTiming)
		{
			// These are two separate checks, so if both getters return true the player gets both
			// praise and the too-late line.
			if (GetPreAttack())
			{
				TutorialHitCount--;
				PlayPraise();
			}

			if (GetSwinging())
			{
				PlayTooLateHit();
			}
		}

		if (Behaviour == eBehaviour.PracticeBlock || Behaviour == eBehaviour.PracticeCounter)
		{
			// A hit during the pre-attack only prompts the shield; a hit while GetBlocked is true
			// counts.
			if(GetPreAttack())
			{
				PlayRaiseShield();
			}
			else if(GetBlocked())
			{
				TutorialHitCount--;
				PlayPraise();
			}
		}

		if (Behaviour == eBehaviour.PracticeHeavyAttackStanding ||
			Behaviour == eBehaviour.PracticeHeavyAttackMoving)
		{
			if(heavyAttack)
			{
				TutorialHitCount--;
				PlayPraise();
			}
		}

		if(Behaviour == eBehaviour.PracticeGuardBreak)
        {
			//If hit and guard broken, then remove count
			if(HitTimer != HitReactTime)
            {
				TutorialHitCount--;
            }
        }

		if(Behaviour == eBehaviour.Combat)
		{
			if (GetSwinging())
			{
				PlayTooLateHit();
			}
			else
			{
				TutorialHitCount--;
				PlayPraise();
			}
		}
	}

	public override void NotifyBlocked()
	{
		base.NotifyBlocked();

		_uncleBlocked = true;

		if (Behaviour == eBehaviour.PracticeSwing)
		{
			PlayPraise();
			TutorialHitCount--;
		}
		if (Behaviour == eBehaviour.PracticeTiming || Behaviour == eBehaviour.Combat)
		{
			PlayTooEarlyHit();
		}
	}

	public override void NotifyBlockedOpponent()
	{
		base.NotifyBlockedOpponent();

		if (Behaviour == eBehaviour.PracticeBlock  || Behaviour == eBehaviour.PracticeGuardBreakBlock)
		{
			TutorialHitCount--;
			PlayPraise();
		}
	}

	public override void NotifyHitOpponent()
	{
		base.NotifyHitOpponent();

		if (Behaviour == eBehaviour.PracticeBlock || Behaviour == eBehaviour.PracticeGuardBreak)
		{
			PlayRaiseShield();
		}
	}

	/// <summary>
	/// Each helper keys the sound to this instance's ID, so IsSoundPlaying keeps one line from
	/// stacking on itself.
	/// </summary>
	private void PlayTooLateHit()
	{
		if (AllowTooLate && !SoundManager.IsSoundPlaying(_reactTooLate, GetInstanceID()))
			SoundManager.PlaySound(_reactTooLate, GetInstanceID(), Head);
	}
	private void PlayTooEarlyHit()
	{
		if (AllowTooEarly && !SoundManager.IsSoundPlaying(_reactTooEarly, GetInstanceID()))
			SoundManager.PlaySound(_reactTooEarly, GetInstanceID(), Head);
	}

	private void PlayPraise()
	{
		if(AllowPraise && !SoundManager.IsSoundPlaying(_reactPraise, GetInstanceID()))
			SoundManager.PlaySound(_reactPraise, GetInstanceID(), Head);
	}

	/// <summary>
	/// Plays the enemy and narrator lines together, from this Head and the player's Head, only when
	/// neither is playing; no Allow flag gates them.
	/// </summary>
	private void PlayRaiseShield()
	{
		if(!SoundManager.IsSoundPlaying(_reactRaiseShield, GetInstanceID()) && !SoundManager.IsSoundPlaying(_reactRaiseShieldNarrator, GetInstanceID()))
		{
			SoundManager.PlaySound(_reactRaiseShield, GetInstanceID(), Head);
			SoundManager.PlaySound(_reactRaiseShieldNarrator, GetInstanceID(), PlayerManager.Player.Head);
		}
	}

	private void PlayMissReact()
	{
        if (AllowMissReact)
        {
			if (!SoundManager.IsSoundPlaying(_reactMissed, GetInstanceID()))
				SoundManager.PlaySound(_reactMissed, GetInstanceID(), Head);
		}
	}
}
