/*
 * Manager exposing static game state: the main menu scene, menu and keyboard flags, location type,
 * and a premonition flag driven by a countdown of level loads.
 */
using UnityEngine;

public class GameManager : Manager<GameManager> {
	[SerializeField]
	private string _mainMenuScene;
	/// <summary>
	/// Number of remaining level-loading callbacks during which UsePremonition reads true.
	/// </summary>
	private int _usePremonition;

	public static LocationType LocationType {
		get; set;
	}

	public static string MainMenuScene {
		get {
			return Instance._mainMenuScene;
		}
	}

	public static bool UsePremonition {
		get {
			return Instance._usePremonition > 0;
		}
	}

	public static bool InMenu {
		get;
		set;
	}

	public static bool KeyboardEngaged {
		get;
		set;
	}

	// Use this for initialization
	void Awake() {

		SceneController.OnLevelLoading += OnLevelLoading;
	}

	public static void LoadMainMenu() {
		SceneController.LoadScene(Instance._mainMenuScene);
	}

	public static void PlayDeathSequence() {
		// Example: 2 becomes 1 at the next level-loading callback, leaving UsePremonition true,
		// then 0 at the one after, turning it off.
		Instance._usePremonition = 2;
		SceneController.Reload();
	}

	private void OnLevelLoading() {
		// Clamped at 0 so loads that happen without a death sequence leave the counter at 0
		// instead of negative.
		_usePremonition = Mathf.Max(0, _usePremonition - 1);
	}
}
