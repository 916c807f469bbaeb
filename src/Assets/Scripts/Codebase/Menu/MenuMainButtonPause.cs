/*
 * Pause-menu button that, on submit, closes the pause menu and, when set to Quit, also loads the
 * main menu.
 */
using UnityEngine;

public class MenuMainButtonPause : MenuMainButton
{
	enum PauseState
	{
		Resume,
		Quit
	}

	[SerializeField]
	PauseState _pauseState;

	public override void Submit()
	{
		// Deactivate menu
		switch (_pauseState)
		{
			case PauseState.Resume:
				MenuPause.Instance.CloseMenu();
				break;
			case PauseState.Quit:
				MenuPause.Instance.CloseMenu();
				GameManager.LoadMainMenu();
				break;
		}
	}
}
