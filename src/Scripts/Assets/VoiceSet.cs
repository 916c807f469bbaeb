/*
 * Asset grouping one character voice's sound events: shared reactions, then enemy-only and
 * player-only sounds under Inspector headers.
 */
using UnityEngine;

public class VoiceSet : ScriptableObject
{
	public SoundEvent hitReact;
	public SoundEvent critReact;
	public SoundEvent rangedReact;
	public SoundEvent death;

	[Header("Enemy")]
	public SoundEvent unawareIdle;
	public SoundEvent noise;
	public SoundEvent search;
	public SoundEvent found;
	public SoundEvent discover;
	public SoundEvent breathingIdle;
	public SoundEvent injuredBreathingIdle;
	public SoundEvent preAttack;
	public SoundEvent preComboAttack;
	public SoundEvent taunt;
	public SoundEvent charge;

	[Header("Player")]
	public SoundEvent boundaryHit;
	public SoundEvent exhausted;
	/// <summary>
	/// The EnumArray attribute names Player.eEffort as the enum for these slots.
	/// </summary>
	[EnumArray(typeof(Player.eEffort))]
	public SoundEvent[] effort;
	public SoundEvent heavyWindup;
	public SoundEvent heavyAttack;
}
