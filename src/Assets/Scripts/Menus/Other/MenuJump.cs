/*
 * Two-level menu driven by the EventSystem selection. In the Headings state, confirming a selected
 * element whose name matches one of this object's children opens that child as a submenu. In the
 * Paths state, confirming loads a scene, and cancel returns to the heading menu. SelectMenu is the
 * single place that hides the previous menu, sets the state and moves selection to the new menu's
 * first child, so every menu opened this way needs at least one child.
 */
using UnityEngine;

// This is a testing context menu to test menu links.
public class MenuJump : MonoBehaviour {

	enum eState {
		Headings,
		Paths
	}

	[SerializeField] private GameObject _button;
	public GameObject ButtonRef { get { return _button; } }
	[SerializeField] private GameObject _heading;
	public GameObject HeadingRef { get { return _heading; } }

	[SerializeField]private string[] _paths;
	public string[] Paths { get { return _paths; } }

	private eState _state = eState.Headings;
	private GameObject _selectedMenu = null;

	/// <summary>
	/// Child index 1 is treated as the heading list, so that child must exist.
	/// </summary>
	private GameObject HeadingMenu { get { return transform.GetChild( 1 ).gameObject; } }


	void Update () {

		if ( _state == eState.Headings )
		{
			if ( InputManager.GetButton( "MenuConfirm" ) || Input.GetMouseButtonUp( 0 ) )
			{
				GameObject selected = InputManager.EventSystem.currentSelectedGameObject;
				if ( selected ) {

					// Find the parent that contains the selected menu.
					GameObject parent = null;
					for ( int i = 0 ; i < transform.childCount ; i++ )
					{
						Transform child = transform.GetChild( i );
						if ( selected.name == child.name )
						{
							parent = child.gameObject;
							break;
						}
					}

					// Selected a menu.
					if ( parent )
					{
						SelectMenu( parent, eState.Paths );
					}
				}
			}

		}
		else if ( _state == eState.Paths ) {
			if ( InputManager.GetButton( "MenuConfirm" ) || Input.GetMouseButtonUp( 0 ) )
			{
				GameObject selected = InputManager.EventSystem.currentSelectedGameObject;
				if ( selected ) {
					// The selected element's GameObject name is passed as the scene name, so
					// button names must match scene names.
					SceneController.LoadScene( selected.name );
				}
			} else
			if ( InputManager.GetButton( "MenuCancel" ) || Input.GetMouseButtonUp( 1 ) )
			{
				SelectMenu( HeadingMenu, eState.Headings );
			}
		}
	}

	void SelectMenu( GameObject menu, eState state )
	{
		// Turn off the last.
		if ( _selectedMenu )
		{
			_selectedMenu.SetActive( false );
		}

		// Turn on the selected.
		_state = state;
		_selectedMenu = menu;
		_selectedMenu.SetActive( true );
		InputManager.EventSystem.SetSelectedGameObject( _selectedMenu.transform.GetChild( 0 ).gameObject );
	}

	private void OnEnable()
	{
		// Each time the object is enabled, navigation restarts at the heading list.
		SelectMenu( HeadingMenu, eState.Headings );
	}
}
