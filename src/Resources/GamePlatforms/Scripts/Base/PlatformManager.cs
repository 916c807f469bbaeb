using UnityEngine;

/// <summary>
/// Platform manager, handles saveaable data
/// </summary>
public class PlatformManager : Manager<PlatformManager>
{
	public static bool Saving { get { return Instance._saving; } }
	public static bool Loading { get { return Instance._loading; } }
	public static bool SaveDataExists { get { return Instance._saveDataExists; } }
	public static string SaveDataLevel { get; set; }

	#region Inspector
	[SerializeField]
	[EnumArray(typeof(ePlatform))]
	Platform[] _platforms;
	#endregion

	Platform _platform;
	#region Member Variables
	bool _saving;
	bool _loading;
	bool _saveDataExists;

	[SerializeField]
	GameSaveData _saveData;
	#endregion

	#region Vibration
	/// <summary>
	/// Sets the vibration.
	/// </summary>
	/// <param name="intensity">Intensity.</param>
	public static void SetVibration(float intensity)
	{
		if (Instance._platform)
		{
			Instance._platform.SetVibration(intensity);
		}
	}
	#endregion

	#region Load Game
	/// <summary>
	/// Load the game
	/// </summary>
	/// <param name="loadGameDone">Called when loading is done</param>
	public static void LoadSaveGame(System.Action loadGameDone = null)
	{
		Instance._loading = true;
		Instance._saveDataExists = false;

		Instance._platform.LoadGameAsync(Instance.LoadGameDone, loadGameDone);
	}

	/// <summary>
	/// Load game done
	/// </summary>
	void LoadGameDone(byte[] buffer, System.Action loadGameDone)
	{
		_loading = false;

		if (buffer != null)
		{
			_saveData.ReadFromBuffer(buffer);
			_saveDataExists = true;
		}

		_saveData.ConvertSaveToGame();

		if (loadGameDone != null)
		{
			loadGameDone();
		}
	}
	#endregion

	#region Save Game
	/// <summary>
	/// Save the game
	/// </summary>
	public static void SaveGame(string nextLevel = "")
	{
		Instance._saving = true;

		if (nextLevel != string.Empty)
		{
			SaveDataLevel = nextLevel;
		}

		// Convert the game data
		Instance._saveData.ConvertGameToSave();

		byte[] buffer = Instance._saveData.WriteToBuffer();

		Instance._platform.SaveGameAsync(buffer, Instance.SaveGameDone);
	}

	/// <summary>
	/// Called when save game is finished
	/// </summary>
	void SaveGameDone()
	{
		_saving = false;
		_saveDataExists = true;
	}
	#endregion

	#region Clear Data
	/// <summary>
	/// Clears all saving/loading/existing variables and then sends clear save data to the pending stuff
	/// </summary>
	public static void ClearSaveGame()
	{
		Instance._saveDataExists = false;

		Instance._saveData.ClearSaveData();
	}
	#endregion

	void Awake()
	{
		for (int i = 0; i < _platforms.Length; i++)
		{
			if (_platforms[i].isActiveAndEnabled)
			{
				Debug.LogWarning("Platform " + _platforms[i] + " should be disabled by default");
			}

			if (_platforms[i].ActivatePlatform())
			{
				_platforms[i].gameObject.SetActive(true);
				_platform = _platforms[i];
			}
		}

		if (_platform == null)
		{
			Debug.LogWarning("No platform enabled!");
		}
	}

	void Start()
	{
		_platform.PlatformStart();
	}

	void Update()
	{
		_platform.PlatformUpdate();
	}
}
