/*
 * Each read of LevelName wipes the save data, then saves and returns _startLevel.
 */
using UnityEngine;

/// <summary>
/// New game
/// </summary>
public class MenuMainButtonLoadNew : MenuMainButtonLoad
{
	[SerializeField]
	string _startLevel;

	protected override string LevelName
	{
		get
		{
			PlatformManager.ClearSaveGame();
			PlatformManager.SaveGame(_startLevel);

			return _startLevel;
		}
	}
}
