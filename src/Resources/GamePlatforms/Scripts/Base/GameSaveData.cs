/*
 * Holds the game's saveable state and moves it between the live game and a binary buffer.
 * ConvertGameToSave pulls state from the player, platform and combat managers and turns equipment
 * into positions in the inspector lists. InternalWriteToBuffer and InternalReadFromBuffer then
 * serialize those fields, and ConvertSaveToGame pushes them back into the game.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Game save data structure
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "GameSaveData.asset", menuName = "GameSaveData")]
public class GameSaveData : SaveData
{
	/// <summary>
	/// Stamped into SaveVersion by ConvertGameToSave, and the base class writes it ahead of every
	/// field.
	/// </summary>
	public static readonly float VERSION = 0.01f;
	/// <summary>
	/// Sets how many flags are written and read, so changing it shifts every byte after the flags
	/// in a buffer.
	/// </summary>
	public static readonly int STORYFLAGS_SIZE = 100;

	#region Save Variables
	string Level = string.Empty;
	int Gender = (int)Player.eGender.Female;
	int Coin = 0;

	int EquipmentMelee = 0;
	int EquipmentRanged = 0;
	int EquipmentArmour = 0;
	int EquipmentShield = 0;

	/// <summary>
	/// The conversion loops index _storyFlags at the same positions, so the inspector array needs
	/// at least this many entries.
	/// </summary>
	bool[] StoryFlags = new bool[STORYFLAGS_SIZE];

	int Difficulty = 0;
	#endregion

	#region Inspector Variables
	/// <summary>
	/// Each item's position in these lists is the index that gets saved, so reordering or inserting
	/// entries changes which item an existing save restores.
	/// </summary>
	[Header("Equipment")]
	[SerializeField]
	WeaponMeleeStatsPlayer[] _meleeWeapons;

	[SerializeField]
	WeaponRangedStats[] _rangedWeapons;

	[SerializeField]
	Armour[] _armour;

	[SerializeField]
	ShieldStats[] _shields;

	/// <summary>
	/// The flag at position i pairs with StoryFlags[i], and empty slots are skipped on load and
	/// saved as false.
	/// </summary>
	[Header("Story Flags")]
	[SerializeField]
	StoryFlag[] _storyFlags = new StoryFlag[STORYFLAGS_SIZE];
	#endregion

	/// <summary>
	/// Clear save data. Set them back to initial
	/// </summary>
	public void ClearSaveData()
	{
		Level = string.Empty;

		Gender = (int)Player.eGender.Female;
		Coin = 0;

		EquipmentMelee = 0;
		EquipmentRanged = 0;
		EquipmentArmour = 0;
		EquipmentShield = 0;

		for (int i = 0; i < StoryFlags.Length; i++)
		{
			StoryFlags[i] = false;
		}

		Difficulty = 0;

		// Pushes the defaults straight into the game, so the player, level and difficulty are
		// reset as well.
		ConvertSaveToGame();
	}

	#region Save/Load Functionality
	/// <summary>
	/// Write to buffer in one order and read from buffer in the same order
	/// </summary>
	/// <param name="writer"></param>
	protected override void InternalWriteToBuffer(BinaryWriter writer)
	{
		// Worked size: after the length-prefixed string, six ints take 24 bytes, 100 flags take
		// one byte each, and Difficulty takes 4, so 128 bytes follow the string.
		writer.Write(Level);

		writer.Write(Gender);
		writer.Write(Coin);

		writer.Write(EquipmentMelee);
		writer.Write(EquipmentRanged);
		writer.Write(EquipmentArmour);
		writer.Write(EquipmentShield);

		for (int i = 0; i < StoryFlags.Length; i++)
		{
			writer.Write(StoryFlags[i]);
		}

		writer.Write(Difficulty);
	}

	/// <summary>
	/// Write to buffer in one order and read from buffer in the same order
	/// </summary>
	/// <param name="reader"></param>
	protected override void InternalReadFromBuffer(BinaryReader reader)
	{
		Level = reader.ReadString();

		Gender = reader.ReadInt32();
		Coin = reader.ReadInt32();

		EquipmentMelee = reader.ReadInt32();
		EquipmentRanged = reader.ReadInt32();
		EquipmentArmour = reader.ReadInt32();
		EquipmentShield = reader.ReadInt32();

		for (int i = 0; i < StoryFlags.Length; i++)
		{
			// Reads exactly StoryFlags.Length booleans, so a buffer written with a different flag
			// count makes Difficulty read from the wrong bytes.
			StoryFlags[i] = reader.ReadBoolean();
		}

		Difficulty = reader.ReadInt32();
	}
	#endregion

	#region Game conversion
	/// <summary>
	/// Convert from save data to actual game state
	/// </summary>
	public override void ConvertSaveToGame()
	{
		PlatformManager.SaveDataLevel = Level;

		PlayerManager.Player.Gender = (Player.eGender)Gender;
		PlayerManager.Player.Coin = Coin;

		// An index past the end of its list comes back from IndexToItem as null, and that null is
		// what GiveItem receives.
		PlayerManager.Player.GiveItem(IndexToItem(ItemStats.eItemType.MeleeWeapon, EquipmentMelee));
		PlayerManager.Player.GiveItem(IndexToItem(ItemStats.eItemType.RangedWeapon, EquipmentRanged));
		PlayerManager.Player.GiveItem(IndexToItem(ItemStats.eItemType.Armour, EquipmentArmour));
		PlayerManager.Player.GiveItem(IndexToItem(ItemStats.eItemType.Shield, EquipmentShield));

		for (int i = 0; i < StoryFlags.Length; i++)
		{
			// Unity's bool conversion of the object makes unassigned slots false, so their saved
			// values are ignored.
			if (_storyFlags[i])
			{
				_storyFlags[i].Value = StoryFlags[i];
			}
		}

		CombatManager.Instance.Difficulty = (CombatManager.Difficulties)Difficulty;
	}

	/// <summary>
	/// Convert game state back to save data
	/// </summary>
	public override void ConvertGameToSave()
	{
		// Set here so that WriteToBuffer stamps the current format first.
		SaveVersion = VERSION;

		Level = PlatformManager.SaveDataLevel;

		Gender = (int)PlayerManager.Player.Gender;
		Coin = PlayerManager.Player.Coin;

		EquipmentMelee = ItemToIndex(PlayerManager.Player.WeaponStats);
		EquipmentRanged = ItemToIndex(PlayerManager.Player.WeaponRangedStats);
		EquipmentArmour = ItemToIndex(PlayerManager.Player.ArmourSet);
		EquipmentShield = ItemToIndex(PlayerManager.Player.ShieldStats);

		for (int i = 0; i < StoryFlags.Length; i++)
		{
			if (_storyFlags[i])
			{
				StoryFlags[i] = _storyFlags[i].Value;
			}
			else
			{
				StoryFlags[i] = false;
			}
		}

		Difficulty = (int)CombatManager.Instance.Difficulty;
	}

	/// <summary>
	/// Index to item.
	/// </summary>
	/// <returns>The to item.</returns>
	/// <param name="itemType">Item type.</param>
	/// <param name="index">Index.</param>
	ItemStats IndexToItem(ItemStats.eItemType itemType, int index)
	{
		// Stays null when the index is at or past the end of the chosen list, or when the type
		// matches none of the four branches.
		ItemStats item = null;
		if (itemType == ItemStats.eItemType.MeleeWeapon)
		{
			if (index < _meleeWeapons.Length)
			{
				item = _meleeWeapons[index];
			}
		}
		else if (itemType == ItemStats.eItemType.RangedWeapon)
		{
			if (index < _rangedWeapons.Length)
			{
				item = _rangedWeapons[index];
			}
		}
		else if (itemType == ItemStats.eItemType.Armour)
		{
			if (index < _armour.Length)
			{
				item = _armour[index];
			}
		}
		else if (itemType == ItemStats.eItemType.Shield)
		{
			if (index < _shields.Length)
			{
				item = _shields[index];
			}
		}

		return item;
	}

	/// <summary>
	/// Item to index for this item
	/// </summary>
	/// <returns>The to index.</returns>
	/// <param name="item">Item.</param>
	int ItemToIndex(ItemStats item)
	{
		// -1 means not found. For example, a shield missing from _shields leaves -1, which logs an
		// error and saves index 0.
		int index = -1;
		if (item)
		{
			if (item.ItemType == ItemStats.eItemType.MeleeWeapon)
			{
				for (int i = 0; i < _meleeWeapons.Length; i++)
				{
					if (_meleeWeapons[i] == item)
					{
						index = i;
						break;
					}
				}
			}
			else if (item.ItemType == ItemStats.eItemType.RangedWeapon)
			{
				for (int i = 0; i < _rangedWeapons.Length; i++)
				{
					if (_rangedWeapons[i] == item)
					{
						index = i;
						break;
					}
				}
			}
			else if (item.ItemType == ItemStats.eItemType.Armour)
			{
				for (int i = 0; i < _armour.Length; i++)
				{
					if (_armour[i] == item)
					{
						index = i;
						break;
					}
				}
			}
			else if (item.ItemType == ItemStats.eItemType.Shield)
			{
				for (int i = 0; i < _shields.Length; i++)
				{
					if (_shields[i] == item)
					{
						index = i;
						break;
					}
				}
			}
		}

		if (index == -1)
		{
			Debug.LogError("Save Error: item " + item + " needs to be added for the GameSaveData for save game to work! Defaulting to the first item in the list");
			index = 0;
		}

		// A null item skips the search, so it logs both errors and still saves 0.
		if (!item)
		{
			Debug.LogError("Save Error: Item is null! Defaulting to the first item in the list");
			index = 0;
		}
		return index;
	}
	#endregion
}
