using System.Collections;
using System.IO;

/// <summary>
/// PC platform with no DRM.
/// </summary>
public class PlatformPC_NoDRM : PlatformPC
{
	// Layout of a save file holding a single byte array: serialization header,
	// array record (type, id, length, element type), the bytes and an end marker.
	const int SaveFileHeaderSize = 17;
	const byte SaveFileArrayRecord = 15;
	const byte SaveFileByteElement = 2;
	const byte SaveFileEndRecord = 11;
	const int SaveFileDataOffset = SaveFileHeaderSize + 10;

	/// <summary>
	/// Actually activate on PC. With DRM we will need to do additional steps in this class.
	/// </summary>
	/// <returns></returns>
	public override bool ActivatePlatform()
	{
		return true;
	}

	#region Save/Load
	string GameSaveDataDir
	{
		get
		{
			return System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\Saved Games\TheVale");
		}
	}

	string GameSaveDataFile
	{
		get
		{
			return "TheVale.sav";
		}
	}

	string GameSaveDataPath
	{
		get
		{
			return GameSaveDataDir + "/" + GameSaveDataFile;
		}
	}

	/// <summary>
	/// Load the saveable data.
	/// </summary>
	/// <param name="loadGameCallback">Receives the loaded buffer, or null when there is none</param>
	/// <param name="loadGameDone">Passed on to the callback</param>
	public override void LoadGameAsync(LoadGameDoneCallback loadGameCallback, System.Action loadGameDone)
	{
		StartCoroutine(LoadGame(GameSaveDataPath, loadGameCallback, loadGameDone));
	}

	/// <summary>
	/// Load the game file async
	/// </summary>
	/// <param name="saveFile"></param>
	/// <returns></returns>
	IEnumerator LoadGame(string saveFile, LoadGameDoneCallback loadGameCallback, System.Action loadGameDone)
	{
		byte[] buffer = null;
		if (File.Exists(saveFile))
		{
			byte[] data = File.ReadAllBytes(saveFile);
			if (data.Length >= SaveFileDataOffset && data[SaveFileHeaderSize] == SaveFileArrayRecord && data[SaveFileDataOffset - 1] == SaveFileByteElement)
			{
				int length = System.BitConverter.ToInt32(data, SaveFileHeaderSize + 5);
				if (length >= 0 && length <= data.Length - SaveFileDataOffset)
				{
					buffer = new byte[length];
					System.Array.Copy(data, SaveFileDataOffset, buffer, 0, length);
				}
			}
		}

		yield return null;
		loadGameCallback(buffer, loadGameDone);

	}

	/// <summary>
	/// Save the game
	/// </summary>
	/// <param name="buffer">byte[] buffer</param>
	/// <param name="saveGameDone">Called when saving is done</param>
	public override void SaveGameAsync(byte[] buffer, System.Action saveGameDone)
	{
		// Save
		if (!Directory.Exists(GameSaveDataDir))
		{
			Directory.CreateDirectory(GameSaveDataDir);
		}

		FileStream file = File.Create(GameSaveDataPath);
		BinaryWriter writer = new BinaryWriter(file);
		writer.Write((byte)0);
		writer.Write(1);
		writer.Write(-1);
		writer.Write(1);
		writer.Write(0);
		writer.Write(SaveFileArrayRecord);
		writer.Write(1);
		writer.Write(buffer.Length);
		writer.Write(SaveFileByteElement);
		writer.Write(buffer);
		writer.Write(SaveFileEndRecord);
		writer.Close();

		if (saveGameDone != null)
		{
			saveGameDone();
		}
	}
	#endregion
}
