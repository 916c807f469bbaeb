/*
 * Spoken, controller-driven menu page. On enable it resets its input flags and starts an intro
 * coroutine that announces the menu name and then the cycle prompt. Each Update reads the
 * EventSystem selection. Confirm submits the selected MenuMainButton, cancel returns to the
 * previous menu, and moving to a new button plays that button's prompt followed by the confirm
 * prompt. Any input stops whatever prompt audio is playing. Every sound is keyed by this
 * component's instance ID, which lets StopAudioPrompt silence all of them together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuList : MonoBehaviour {

	[SerializeField]
	private GameObject _firstSelectObject;
	/// <summary>
	/// Selection from the previous frame, compared in Update to detect when the user moves to
	/// another button.
	/// </summary>
	private GameObject _lastSelection;

	[SerializeField]
	private GameObject _lastMenu;

	[SerializeField]
	private CanvasGroup _canvasGroup;

	[Space]
	[Header( "Sound Events" )]
	[SerializeField]
	private SoundEvent _menuNameSound;

	[SerializeField]
	private SoundEvent _confirmSound;

	[SerializeField]
	private SoundEvent _cycleSound;

	[SerializeField]
	private SoundEvent _clickSound;

	// Playing prompt coroutine.
	private Coroutine _introPrompt = null;
	private Coroutine _menuPrompt = null;
	private SoundEvent _promptSound = null;
	/// <summary>
	/// Set after a button submits, and it blocks confirm, cancel and selection prompts until
	/// OnEnable clears it.
	/// </summary>
	private bool _submitted = false;
	/// <summary>
	/// Stays false until both the confirm and cancel axes read below 0.9, so a press still held
	/// from the previous menu cannot act on this one.
	/// </summary>
	private bool _confirmCleared = false;

	/// <summary>
	/// With the canvas non-interactable, Update ignores input and keeps reselecting the first
	/// object each frame.
	/// </summary>
	public void DisableMenu()
	{
		_canvasGroup.interactable = false;
	}

	public void SwitchToLastMenu()
	{
		gameObject.SetActive( false );
		_lastMenu.SetActive( true );
	}

	void OnEnable()
	{
		_submitted = false;
		_confirmCleared = false;

		// Activate this menu.
		_canvasGroup.interactable = true;
		// The handle is kept so StopAudioPrompt can cut the intro short when the user acts.
		_introPrompt = StartCoroutine( PlayIntroPrompt() );
	}

	void OnDisable()
	{
		StopAudioPrompt();
		InputManager.EventSystem.SetSelectedGameObject( null );
	}

	void Update () {

		// Get the selected object.
		GameObject selected = InputManager.EventSystem.currentSelectedGameObject;

		if ( selected && _canvasGroup.interactable )
		{
			if ( _confirmCleared )
			{
				// Press the button.
				if ( !_submitted
				&& ( InputManager.GetAxis( "MenuConfirm" ) >= 0.9 || InputManager.GetButton( "MenuConfirm", InputPriority.Game ) || Input.GetMouseButtonDown( 0 ) ) )
				{
					StopAudioPrompt();

					MenuMainButton button = selected.GetComponent<MenuMainButton>();
					if ( button )
					{
						// Make a clicking effect and submit.
						SoundManager.PlaySound( _clickSound, GetInstanceID(), PlayerManager.Player.Head );
						button.Submit();
						_submitted = true;
					}
				}

				// Go back to the last screen.
				if ( !_submitted
				&& ( InputManager.GetAxis( "MenuCancel" ) >= 0.9 || InputManager.GetButton( "MenuCancel" ) || Input.GetMouseButtonDown( 1 ) ) )
				{
					if ( _lastMenu )
					{
						SwitchToLastMenu();
					}
				}

				// _lastSelection is null on the first frame after the first object is selected, so
				// the initial selection gets no button prompt, only the intro.
				if ( !_submitted && _lastSelection && selected != _lastSelection )
				{
					StopAudioPrompt();

					MenuMainButton button = selected.GetComponent<MenuMainButton>();
					if ( button )
					{
						_menuPrompt = StartCoroutine( PlayAudioPrompt( button.SoundPrompt ) );
					}
				}
			}
			// Make sure the user doesn't hold the keys down.
			else {
					if ( InputManager.GetAxis( "MenuConfirm" ) < 0.9
					&& InputManager.GetAxis( "MenuCancel" ) < 0.9 )
					{
						_confirmCleared = true;
					}
			}
		}
		else
		{
			// Covers both an empty selection and a disabled canvas by putting the first object
			// back into selection.
			InputManager.EventSystem.SetSelectedGameObject( _firstSelectObject );
		}

		_lastSelection = selected;
	}

	/// <summary>
	/// Stops both prompt coroutines and then each sound this menu may have started.
	/// </summary>
	void StopAudioPrompt()
	{
		if ( _introPrompt != null )
		{
			StopCoroutine( _introPrompt );
		}
		_introPrompt = null;

		if ( _menuPrompt != null )
		{
			StopCoroutine( _menuPrompt );
		}
		_menuPrompt = null;

		SoundManager.StopSound( _menuNameSound, GetInstanceID() );
		SoundManager.StopSound( _cycleSound, GetInstanceID() );
		SoundManager.StopSound( _promptSound, GetInstanceID() );
		SoundManager.StopSound( _confirmSound, GetInstanceID() );
	}

	// Announce the menu name, then the prompt to cycle through the buttons.
	IEnumerator PlayIntroPrompt()
	{
		if ( _menuNameSound )
		{
			SoundManager.PlaySound( _menuNameSound, GetInstanceID(), PlayerManager.Player.SoundSource( Player.eSoundSources.FrontCenter ) );

			// Wait for the menu name audio to finish.
			while ( SoundManager.IsSoundPlaying( _menuNameSound, GetInstanceID() ) )
			{
				yield return null;
			}
		}

		SoundManager.PlaySound( _cycleSound, GetInstanceID(), PlayerManager.Player.SoundSource( Player.eSoundSources.FrontCenter ) );
	}

	// Announce the selected button, then the prompt to confirm it.
	IEnumerator PlayAudioPrompt( SoundEvent prompt )
	{
		// Remembered in a field so StopAudioPrompt can stop this sound later.
		_promptSound = prompt;

		if ( _promptSound )
		{
			SoundManager.PlaySound( _promptSound, GetInstanceID(), PlayerManager.Player.SoundSource( Player.eSoundSources.FrontCenter ) );

			// Wait for the prompt audio to finish.
			while ( SoundManager.IsSoundPlaying( _promptSound, GetInstanceID() ) )
			{
				yield return null;
			}
		}

		if ( _confirmSound )
		{
			SoundManager.PlaySound( _confirmSound, GetInstanceID(), PlayerManager.Player.SoundSource( Player.eSoundSources.FrontCenter ) );
		}
	}
}
