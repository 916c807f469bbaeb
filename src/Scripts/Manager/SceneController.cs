using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's levels and tells the managers when a level starts and finishes loading.
/// </summary>
public static class SceneController
{
	#region Fields

	/// <summary>
	/// Called just before a level is loaded.
	/// </summary>
	public static System.Action OnLevelLoading;

	/// <summary>
	/// Called once the loaded level is in.
	/// </summary>
	public static System.Action OnLevelLoaded;

	#endregion

	#region Properties

	/// <summary>
	/// Name of the level that is loaded, or being loaded.
	/// </summary>
	public static string CurrentLevel
	{
		get;
		private set;
	}

	#endregion

	#region Interface

	/// <summary>
	/// Load a level by name.
	/// </summary>
	/// <param name="sceneName">Name of the scene to load</param>
	public static void LoadScene(string sceneName)
	{
		// Listen to the scene manager once (removing first keeps it to one subscription)
		SceneManager.sceneLoaded -= SceneLoaded;
		SceneManager.sceneLoaded += SceneLoaded;

		if (OnLevelLoading != null)
		{
			OnLevelLoading();
		}

		CurrentLevel = sceneName;
		SceneManager.LoadScene(sceneName);
	}

	/// <summary>
	/// Load the current level again.
	/// </summary>
	public static void Reload()
	{
		LoadScene(CurrentLevel);
	}

	#endregion

	#region Implementation

	private static void SceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (OnLevelLoaded != null)
		{
			OnLevelLoaded();
		}
	}

	#endregion
}
