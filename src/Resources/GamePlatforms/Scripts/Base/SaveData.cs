using System.IO;
using UnityEngine;

/// <summary>
/// Base saveable data. The version is written first, then the data of the derived class.
/// </summary>
[System.Serializable]
public abstract class SaveData : ScriptableObject
{
	protected float SaveVersion;
	protected int _saveDataMaxSize;

	/// <summary>
	/// Write the derived data to the buffer
	/// </summary>
	/// <param name="writer"></param>
	protected abstract void InternalWriteToBuffer(BinaryWriter writer);

	/// <summary>
	/// Read the derived data from the buffer
	/// </summary>
	/// <param name="reader"></param>
	protected abstract void InternalReadFromBuffer(BinaryReader reader);

	/// <summary>
	/// Convert from save data to actual game state
	/// </summary>
	public abstract void ConvertSaveToGame();

	/// <summary>
	/// Convert game state back to save data
	/// </summary>
	public abstract void ConvertGameToSave();

	/// <summary>
	/// Write the version and the data into a byte buffer
	/// </summary>
	/// <returns>The buffer.</returns>
	public byte[] WriteToBuffer()
	{
		// The size is only the initial capacity; the stream grows past it.
		MemoryStream stream = new MemoryStream(_saveDataMaxSize);
		BinaryWriter writer = new BinaryWriter(stream);

		// Version comes first as a 4-byte float, and ReadFromBuffer reads it back before the
		// derived data.
		writer.Write(SaveVersion);
		InternalWriteToBuffer(writer);

		writer.Close();
		// ToArray still works after Close and returns only the bytes written.
		return stream.ToArray();
	}

	/// <summary>
	/// Read the version and the data from a byte buffer
	/// </summary>
	/// <param name="buffer">Buffer.</param>
	public void ReadFromBuffer(byte[] buffer)
	{
		MemoryStream stream = new MemoryStream(buffer);
		BinaryReader reader = new BinaryReader(stream);

		// A buffer shorter than the layout expects makes the reader throw EndOfStreamException.
		SaveVersion = reader.ReadSingle();
		InternalReadFromBuffer(reader);

		reader.Close();
	}
}
