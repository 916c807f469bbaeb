using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Shield.asset", menuName = "Item/Shield")]
public class ShieldStats : ItemStats
{
    //Logic: A percentage that damage taken off incoming blocked attacks after the base damage is subtracted by armour
	//Property: Determines how much damage is taken off incoming attacks
	public float ChipDamageReduction;

	/// <summary>
	/// Defaults to false on new assets.
	/// </summary>
	public bool Unusable = false;	//A just a non upgradeable shield used at the start of the game


	//EVENTS: All the default sounds for the shield
	[Header("Sound Events")]
	public SoundEvent RaiseShield;
	public SoundEvent LowerShield;
	public SoundEvent DropShield;
	public SoundEvent RangedImpact;
	public SoundEvent GuardBreak;

	//EVENTS: Blocking against specific weapon types
	[EnumArray(typeof(WeaponMeleeStats.WeaponType))]
	public SoundEvent[] MeleeImpact = new SoundEvent[0];

	public override eItemType ItemType
	{
		get
		{
			// Fixed type, letting code holding an ItemStats identify shields.
			return eItemType.Shield;
		}
	}
}
