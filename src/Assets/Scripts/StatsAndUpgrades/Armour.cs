using UnityEngine;

[System.Serializable]
public class Armour : ItemStats
{
	/// <summary>
	/// Header only groups fields in the Inspector; it does not affect serialization.
	/// </summary>
	[Header("Critical Hit")]
	//Property: Chance that the player takes a critical hit, that is added to the players guard modifier when an enemy hits them
	[Range(0f, 1f)]
	public float takeCriticalChance;

	[Header("Damage")]
	//Property: Value taken from the damage dealt from an incoming attack 
	public int damReductionBlunt;
	public int damReductionBlade;

	[Header("Noise")]
	//Property: Determines how far away the guards can hear the player using the armours noise radius value
	public float NoiseRadius;

	[Header("Impact")]
	//Audio: Default impacts for each attack type, used by the player take hit script
	public SoundEvent lightBladeImpact;
	public SoundEvent heavyBladeImpact;
	public SoundEvent lightBluntImpact;
	public SoundEvent heavyBluntImpact;

	//Audio: Heavy hits when the player takes a critical hit
	public SoundEvent critModifierBlade;
	public SoundEvent critModifierBlunt;

	//Audio: Default impact used for ranged weapon impacts
	public SoundEvent rangedImpact;

	[Header("Movement")]
	//Audio: Audio events for movement based sounds
	public SoundEvent fastPreAttack;
	public SoundEvent slowPreAttack;
	public SoundEvent idle;
	public SoundEvent death;
	public SoundEvent changePosition;

    //Audio: Footsteps for walking
    public SoundEvent lightWalkBase;
    public SoundEvent WalkBase;
	public SoundEvent RunBase;
    // Description: Turn on the spot shoe scoots
    public SoundEvent TurnBase;

    /// <summary>
    /// Fixed type, letting code holding an ItemStats branch to armour without a cast.
    /// </summary>
    public override eItemType ItemType { get { return eItemType.Armour; } }
}
