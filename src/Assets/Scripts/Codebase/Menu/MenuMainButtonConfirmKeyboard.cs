using UnityEngine;
/// <summary>
/// Confirm the Keyboard selection
/// </summary>
public class MenuMainButtonConfirmKeyboard : MenuMainButtonConfirm
{
	[SerializeField]
	bool _keyboardEngaged;

	/// <summary>
	/// Override and call myself Submit to run coroutine.
	/// </summary>
	public override void Submit()
	{
		base.Submit();

		GameManager.KeyboardEngaged = _keyboardEngaged;
	}
}
