using UnityEngine;

/// <summary>
/// Confirm difficulty.
/// </summary>
public class MenuMainButtonConfirmDifficulty : MenuMainButtonConfirm
{
	[SerializeField]
	CombatManager.Difficulties _difficulty;

	/// <summary>
	/// Override and call myself Submit to run coroutine.
	/// </summary>
	public override void Submit()
	{
		base.Submit();

		// Stored on the combat manager after the base confirm behaviour runs.
		CombatManager.Instance.Difficulty = _difficulty;
	}
}
