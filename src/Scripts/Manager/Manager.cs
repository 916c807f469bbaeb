using UnityEngine;

/// <summary>
/// Base of the game's managers: one of each lives in the game and is reached through the static Instance.
/// The instance is found lazily, so every manager keeps its own Awake.
/// </summary>
public abstract class Manager<T> : MonoBehaviour where T : Manager<T>
{
	#region Fields

	private static T _instance;

	#endregion

	#region Properties

	/// <summary>
	/// The manager in the game. Looked up again when the cached one is missing or destroyed.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}

			return _instance;
		}
	}

	/// <summary>
	/// True once the application has started quitting: managers may already be destroyed.
	/// </summary>
	public static bool IsQuitting
	{
		get;
		private set;
	}

	#endregion

	#region Unity events

	/// <summary>
	/// Remember that the game is quitting so late calls don't reach destroyed managers.
	/// </summary>
	protected virtual void OnApplicationQuit()
	{
		IsQuitting = true;
	}

	#endregion
}
