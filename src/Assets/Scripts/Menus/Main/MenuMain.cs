using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuMain : MonoBehaviour {

	enum eMenus
	{
		Engagement,
		Main,
		Jump
	}

	private eMenus _currentMenu = eMenus.Engagement;

	[Header( "Menus" )]
	[SerializeField]
	private CanvasGroup _engagementCanvas;

	[SerializeField]
	private CanvasGroup _mainCanvas;

	[SerializeField]
	private CanvasGroup _jumpCanvas;

	[Header( "Audio" )]
	[SerializeField]
	private SoundEvent _openingSound;

	[Header( "Engagement" )]
	[SerializeField]
	private InputGenericAxis _controllerEngage;
	[SerializeField]
	private KeyCode _keyEngage;

	private bool engaged = false;

	[SerializeField]
	private float _fadeTime = 1f;

	void OnEnable()
	{
		// Keeps GameManager.InMenu true only while this menu is enabled.
		GameManager.InMenu = true;
	}

	void OnDisable()
	{
		GameManager.InMenu = false;
	}

	// Use this for initialization
	void Start () {

		SoundManager.PlaySound( _openingSound, GetInstanceID(), PlayerManager.Player.SoundSource( Player.eSoundSources.FrontCenter ) );
	}
	
	// Update is called once per frame
	void Update () {
		
		// Let the player know they can engage.
		if ( _currentMenu == eMenus.Engagement )
		{
			if ( !engaged )
			{
                // Keyboard counts on key release, mouse on press; both set the keyboard flag.
                if ( Input.GetKeyUp( _keyEngage ) || Input.GetMouseButtonDown( 0 ) )
                {
                    engaged = true;
                    GameManager.KeyboardEngaged = true;
                }
                else if ( Input.GetAxis( InputManager.GenericAxisToUnityInput( _controllerEngage ) ) >= 0.9f ) {
					engaged = true;
                    GameManager.KeyboardEngaged = false;
				}

				// Runs once, since engaged stays true; later frames idle until LoadGameDone
				// changes the menu.
				if ( engaged )
				{
					// Turn off the prompt.
					SoundManager.StopSound( _openingSound, GetInstanceID() );

					// Turn off canvas and show next menu.
					StartCoroutine( FadeCanvas( _engagementCanvas, false ) );

					// Load the save game, then move on.
					PlatformManager.LoadSaveGame( LoadGameDone );
				}
			}
		}
	}

    void LoadGameDone()
    {
		// Switch to the next interface element.
		StartCoroutine( FadeCanvas( _mainCanvas, true ) );
		_currentMenu = eMenus.Main;
	}

    IEnumerator FadeCanvas( CanvasGroup canvas, bool fadeIn )
	{
		// Make sure it is on.
		canvas.gameObject.SetActive( true );

		float time = _fadeTime;

		// Define fading.
		float fromAlpha = 1f;
		float toAlpha = 0f;
		if ( fadeIn )
		{
			fromAlpha = 0f;
			toAlpha = 1f;
		}

		while ( time >= 0f )
		{
			// time counts down from _fadeTime, so alpha moves from fromAlpha to toAlpha; with
			// _fadeTime 1, time 0.25 is 75% of the way.
			canvas.alpha = Mathf.Lerp( toAlpha, fromAlpha, time/_fadeTime );
			time -= Time.deltaTime;
			yield return null;
		}
		// The last step leaves time below zero, so snap to the exact target.
		canvas.alpha = toAlpha;

		// If fading out, make sure the canvas is off.
		if ( !fadeIn )
		{
			canvas.gameObject.SetActive( false );
		}
	}
}
