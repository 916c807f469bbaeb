using UnityEngine;

//----------------------------------------------
//
// Summary - The player manager controls the player, it decides when the player is active and when to switch control types.
//
//----------------------------------------------
public class PlayerManager : Manager<PlayerManager>
{
	[SerializeField]
	private Player _player;

	/// <summary>
	/// Reads the serialized field through the singleton instance, so it is only usable once a
	/// PlayerManager exists in the scene.
	/// </summary>
	public static Player Player { get { return Instance._player; } }

	//Property: A property with a value could change anywhere in the game so we store it in one place the player manager to make it a lot easier to keep track of
	public static ControlType ControlType { get; private set; }

	//Property: Awareness properties
	public static int AwareFar		{ get; set; }
	public static int AwareNear		{ get; set; }

	//Property: Kills
	public static int KilledEnemy	{ get; set; }
	public static int KilledAnimal	{ get; set; }

	//Property: Arrow properties
	public static int AwareArrowFar { get; set; }
	public static int AwareArrowNear { get; set; }
	public static int AwareArrowExitFar { get; set; }

	//Property: Injuries
	public static int InjuredEnemy { get; set; }
	public static int InjuredAnimal { get; set; }

	//Property: Escaped
	public static int EscapedAnimal { get; set; }

	void Awake()
	{
		//Delegate: Delegate to be called on all objects when a level loads
		SceneController.OnLevelLoading += OnLevelLoading;
		
		//Delegate: Delegate to be called on all objects when a level is loaded
		SceneController.OnLevelLoaded += OnLevelLoaded;
	}

	//Function: Switch control between the cinematic camera and the players 3rd person locomotion camera
	public static void SwitchControlType(ControlType type)
	{
		//Logic: When the player enters combat, call combat start on the players static combat manager
		if (type == ControlType.Combat)
		{
			// Any switch to Combat calls CombatStart, even when already in Combat, so CombatStart
			// can run twice in a row.
			CombatManager.CombatStart();
		}
		else if (ControlType == ControlType.Combat && type != ControlType.Combat)
		{
			// CombatEnd runs only when leaving Combat for another type, so start and end stay
			// paired.
			CombatManager.CombatEnd();
		}

		// Must be assigned after the checks above, which compare the old control type against the
		// requested one.
		ControlType = type;
		Instance._player.SetState(type);
	}

	/// <summary>
	/// The player stays inactive until OnLevelLoaded re-enables and resets it.
	/// </summary>
	private void OnLevelLoading()
	{
		//Disable the Player while the level loads
		_player.gameObject.SetActive(false);
	}

	private void OnLevelLoaded()
	{
		//Reset: All static items carried over from the game before
		AwareNear = 0;
		AwareFar = 0;
		KilledEnemy = 0;
		KilledAnimal = 0;
		AwareArrowNear = 0;
		AwareArrowFar = 0;
		InjuredEnemy = 0;
		InjuredAnimal = 0;
		EscapedAnimal = 0;
		AwareArrowExitFar = 0;

		//Resetting Player
		_player.gameObject.SetActive(true);
		_player.ClearItemOverrides();
		_player.ResurrectPlayer();

		// Every level starts in Cinema; if the previous level ended in Combat, this also calls
		// CombatEnd.
		SwitchControlType(ControlType.Cinema);
	}
}
