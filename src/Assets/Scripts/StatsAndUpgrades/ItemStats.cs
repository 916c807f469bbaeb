using UnityEngine;

//---------------------------------------------
//
// Summary - A base class for all the stats that can be assigned to game objects
//
//--------------------------------------------- 
[System.Serializable]
public abstract class ItemStats : ScriptableObject
{
	// Description: This cost = player currency, piles of grains
	[SerializeField]
	private int _cost;

	//Possible Items
	public enum eItemType
	{
		MeleeWeapon,
		RangedWeapon,
		Armour,
		Shield
	}

	// Description: Abstract so that each class must return a Unique type
	public abstract eItemType ItemType { get; }

	//Properties: Gets the read only properties
	public int Cost
	{
		// Read-only in code; the value comes only from the serialized asset.
		get
		{
			return _cost;
		}
	}
}
