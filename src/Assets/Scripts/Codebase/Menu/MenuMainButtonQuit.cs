using UnityEngine;

/// <summary>
/// Quits the game
/// </summary>
public class MenuMainButtonQuit : MenuMainButton
{
	/// <summary>
	/// Quit the game
	/// </summary>
	public override void Submit()
	{
		Application.Quit();
	}
}
