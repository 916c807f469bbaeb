using UnityEngine;
using System.Collections;
using TagExtensions;

//------------------------
//
// Summary - The Squad class is used to hold groups of enemies together. 
// Once one squad member is aware of the player then all other members of the squad should
// start to become aware of the player.
//
//------------------------
public class Squad : MonoBehaviour
{
    /// <summary>
    /// _barkTimers has one slot per value, indexed by the value's integer. Values must keep their
    /// default 0..n-1 numbering.
    /// </summary>
    public enum BarkCommandTypes { Noise, Search, }

	// Description: SquadMembers represent the enemy soldiers in the squad
	[SerializeField]
	private EnemySoldier[] _squadMembers;

    [SerializeField]
    private GameObject[] _activeOnAware;

    //Logic: Squad State
    private enum eSquadState { Unaware, UnderAttack, CombatComplete }
    //Logic: The current squad status of whether they are unaware or aware of the player
    private eSquadState _squadState = eSquadState.Unaware;

    [SerializeField]
    private MinMaxFloat _memberNotifyOffsetTime = new MinMaxFloat(1.0f, 2.0f);

    // Property: Player has to be within this radius before we force player into combat state
    [SerializeField, Range(1.2f, 10f)]
    private float _playerForceCombatRadius = 1.5f;

	// Description: These are bark timers that tell the script when a new bark can happen
	private float[] _barkTimers = new float[System.Enum.GetNames(typeof(BarkCommandTypes)).Length];

    // Description: Returns true when squad state is combat complete
	public bool Complete()
	{
		return _squadState == eSquadState.CombatComplete;
	}

	// Description: Function used to pass a command from an SoldierBark to the manager
	//		This is done to prevent all the soldiers on the Squad having a bark at the same time
	//
	//	BarkCommandType.Noise = when player is making drawing a bow, throwing an object or make other noise within search / spy NoiseRadius.
    //	BarkCommandType.Search = when the NPCs are searching for the player after the player has run and escaped!
	//
	//	Accepts a sound event as a param and returns whether it can be played or not
	public bool CanBarkCommand(SoundEvent command, BarkCommandTypes commandType )
	{
		// Logic: returns true if a sound hasn't being played in the amount of time equal to the sound event's length
		if(_barkTimers[ (int)commandType ] == 0f)
		{
			// The exact zero test works because Update clamps the timers at 0. The timer blocks
			// only this command type for the sound's longest clip. Other types are independent.
			_barkTimers[ (int)commandType ] = command.LongestLength;
			return(true);
		}
		return(false);
	}

	//----------------------------
	//Function: The squadmember script informs the whole squad that it is aware of the player, only once though!
	//----------------------------
	public void NotifyAwareOfPlayer()
	{
		// Only the Unaware state moves on. Repeated calls from several members start the
		// coroutines just once.
		if(_squadState == eSquadState.Unaware)
        {
			_squadState = eSquadState.UnderAttack;
            
            //Logic: Activate any game objects in the hierarchy when the player is spotted
			for(int i = 0; i < _activeOnAware.Length; ++i)
			{
				if(_activeOnAware[i])
				{
					_activeOnAware[i].SetActive(true);
				}
			}
            // Description: Enemies with exclamation marks swap to Combat state
            StartCoroutine(NotifySquadMembers());
            // Description: Pull the player into combat once they come close to the squad
            StartCoroutine(NotifyPlayer());
        }
	}

	//Logic: Wake all squad members up
	private IEnumerator NotifySquadMembers()
	{
		// Every live member first goes to stationary combat at once. After that they switch to
		// full combat one by one.
		for(int i = 0; i < _squadMembers.Length; ++i)
        {
            //Logic: Make sure the reference to the squad member still exists, they could have died
            if (_squadMembers[i])
            {
				_squadMembers[i].SetBehaviour(EnemySoldier.eBehaviour.CombatStationary);
			}
        }

        //Logic: After a random offset each squad member switches to full combat
		for(int i = 0; i < _squadMembers.Length; ++i)
        {
            //Logic: Make sure the reference to the squad member still exists, they could have died
            if (_squadMembers[i])
            {
				// The delays add up. Three members with a 1–2 s offset reach full combat 3–6 s
				// after the notice. Missing members add no delay.
				yield return new WaitForSeconds(_memberNotifyOffsetTime.RandomValue);
				_squadMembers[i].SetBehaviour(EnemySoldier.eBehaviour.Combat);
            }
        }
	}

    // Logic: Tell player to to go into melee combat mode
    private IEnumerator NotifyPlayer()
    {
        // reset melee positions every time the player enters combat w/ enemies
        CombatManager.ResetMeleePositions();

        // Logic: Prevent player movement until player switches to Combat CameraMode
        PlayerManager.Player.DisableMove = true;

        // Logic: Player has to be within a proximity radius of at least one NPC before enemies react
        bool playerReached = false;
        // The loop also ends when the squad leaves UnderAttack, which happens when every member is
        // gone. Movement is therefore not left disabled.
        while(!playerReached && _squadState == eSquadState.UnderAttack)
        {
            for(int i = 0; i < _squadMembers.Length; ++i)
            {
                // Logic: dont' worry about dead enemies or have charge update anymore
                if (_squadMembers[i])
                {
                    // Logic: Enemies search for player till player comes close to at least one NPC
                    float playerDistance = Vector3.Distance(PlayerManager.Player.transform.position, _squadMembers[i].transform.position);
                    if (playerDistance <= _playerForceCombatRadius)
                    {
                        playerReached = true;
                    }
                }
            }
            yield return null;
        }
        // Movement is restored whether the player came close or the squad fell first.
        PlayerManager.Player.DisableMove = false;

        // Description: Tell player to zoom into combat mode to prepare for melee, unless the squad fell before that
        if (playerReached)
        {
            // Combat is entered only if the player actually came within the radius.
            PlayerManager.SwitchControlType(ControlType.Combat);
        }
    }

    void Update ()
	{
		// Timers are clamped at zero so they do not go negative and the == 0 test in
		// CanBarkCommand can pass.
		for(int i = 0; i < System.Enum.GetNames(typeof(BarkCommandTypes)).Length; ++i)
		{
			_barkTimers[ i ] = Mathf.Max( _barkTimers[ i ] - Time.deltaTime, 0.0f );
		}

        if (_squadState == eSquadState.UnderAttack)
        {
            // Description: Check if there are any NPCs left in the list
            bool empty = true;
            // Destroyed members test false. An empty or all-destroyed array completes the squad,
            // and because the state leaves UnderAttack the switch back to Locomotion happens once.
            for (int i = 0; i < _squadMembers.Length; ++i )
            {
                if (_squadMembers[i])
                {
                    empty = false;
                }
            }
            // Logic: Change Squad State back to Complete when NPCs are empty in the list
            if (empty == true)
            {
                // Logic: This squad no longer under attack
                _squadState = eSquadState.CombatComplete;

                // Description: Tell player to change to exploration view so player
                //  can turn back to official exploration gamemode
                PlayerManager.SwitchControlType(ControlType.Locomotion);
            }
        }
    }

}
