using UnityEngine;
using System.Collections;

/// <summary>
/// Confirm prompt is for final confirm before loading game
/// </summary>
public class MenuMainButtonConfirm : MenuMainButton
{
	[SerializeField]
	SoundEvent _confirmSoundPrompt;

	[SerializeField]
	MenuList _menuList;

	/// <summary>
	/// Override and call myself Submit to run coroutine.
	/// </summary>
	public override void Submit()
	{
		base.Submit();

		StartCoroutine(ProcessConfirm());
	}

	/// <summary>
	/// Confirm prompt, waits, then goes back to the last menu
	/// </summary>
	/// <returns>The confirm.</returns>
	IEnumerator ProcessConfirm()
	{
		_menuList.DisableMenu();

		if (_confirmSoundPrompt)
		{
			SoundManager.PlaySound(_confirmSoundPrompt, GetInstanceID(), PlayerManager.Player.SoundSource(Player.eSoundSources.FrontCenter));
			while (SoundManager.IsSoundPlaying(_confirmSoundPrompt, GetInstanceID()))
			{
				yield return null;
			}
		}

		_menuList.SwitchToLastMenu();
	}
}
