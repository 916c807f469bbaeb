using UnityEngine;

/// <summary>
/// PLatform abstract, only process platform calls. I didn't use the boolean
/// for the platform calls for load and save game, instead the call back is
/// called when the process is done.
/// </summary>
public abstract class Platform : MonoBehaviour
{
	/// <summary>
	/// Determine if this activates on the current platform
	/// </summary>
	/// <returns></returns>
	public abstract bool ActivatePlatform();

	/// <summary>
	/// Platform processing
	/// </summary>
	public virtual void PlatformStart() { }
	public virtual void PlatformUpdate() { }

	/// <summary>
	/// Set the vibration intensity.
	/// </summary>
	/// <param name="intensity">Intensity.</param>
	public virtual void SetVibration(float intensity) { }

	#region Game state
	/// <summary>
	/// Loads the game.
	/// </summary>
	public virtual void LoadGameAsync(LoadGameDoneCallback loadGameCallback, System.Action loadGameDone)
	{
		loadGameCallback(null, loadGameDone);
	}

	/// <summary>
	/// Saves the game
	/// </summary>
	/// <param name="buffer">Buffer to save</param>
	public virtual void SaveGameAsync(byte[] buffer, System.Action saveGameDone)
	{
		if (saveGameDone != null)
		{
			saveGameDone();
		}
	}
	#endregion
}
