/*
 * Flies an arrow along its forward direction at the stats' speed, pinned to height 1.5, until its
 * three-second lifetime ends, then returns it to its start position. Update moves it only while
 * inUse is true and the state is Flying; ShootProjectile sets Flying but not inUse.
 * UpdateAwareness fires enter and exit calls as the arrow crosses a character's near and far
 * radii.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class handles the arrow physics and values.
/// </summary>
public class WeaponProjectile : Weapon
{
    enum ArrowState
    {
        Inactive,
        Draw,
        Flying
    }

    //Arrow Variables
    private ArrowState arrowState;
    private float deathTime = 3f;
    private float deathTimer;
    private Vector3 defaultPos;

    [SerializeField]
    private SphereCollider _arrowCollider;

    private WeaponRangedStats _stats;

    private bool _inUse;

    /// <summary>
    /// Characters currently inside each radius, so each Enter and Exit call fires once per
    /// crossing.
    /// </summary>
    private List<Character> _awareNearChars = new List<Character>(10);
    private List<Character> _awareFarChars = new List<Character>(10);

    public override WeaponStats Stats { get { return _stats; } }
    public bool inUse { get {return _inUse;} set {_inUse = value;} }

    #region Unity Events
    // Use this for initialization
    void Start ()
    {
        defaultPos = this.transform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(_inUse)
        {
            if(arrowState == ArrowState.Flying)
            {
                transform.position += transform.forward * Time.deltaTime * _stats.Speed;
                // Height is forced every frame, so the arrow flies level whatever its tilt.
                transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z);

                deathTimer -= Time.deltaTime;
                if (deathTimer <= 0)
                {
                    ResetProjectile();
                }
            }
        }
	}
    #endregion

    #region Public Functions

    public void ShootProjectile(Character owner, WeaponRangedStats stats, bool collide = true)
    {
        this.Owner = owner;
        this._stats = stats;

        deathTimer = deathTime;

        _arrowCollider.enabled = collide;
        arrowState = ArrowState.Flying;

        SoundManager.PlaySound(_stats.Fire, GetInstanceID(), transform);

        SoundManager.PlaySound(_stats.Flight, GetInstanceID(), transform);
    }

    public void ResetProjectile()
    {
        // _stats is null before the first shot, so an early reset skips stopping the sound.
        if(_stats)
        {
            SoundManager.StopSound(_stats.Flight, GetInstanceID());
        }
        
        _arrowCollider.enabled = false;
        this.transform.position = defaultPos;
        _inUse = false;

        arrowState = ArrowState.Inactive;

        // The lists are emptied without calling Exit on the tracked characters.
        _awareNearChars.Clear();
        _awareFarChars.Clear();
    }

    #endregion

    #region AI Sensing

    /// <summary>
    /// Distance uses x and z only; e.g. arrow at (0, 1.5, 0) and character at (3, 0, 4) are 5
    /// apart.
    /// </summary>
    public void UpdateAwareness(Character character)
    {
        Vector2 arrowPos = new Vector2(transform.position.x, transform.position.z);
        Vector2 characterPos = new Vector2(character.transform.position.x, character.transform.position.z);

        float dist = Vector2.Distance(arrowPos, characterPos);

        if (dist < character.AwareNearRadius && !_awareNearChars.Contains(character))
        {
            character.AwareArrowEnterNear();
            _awareNearChars.Add(character);
        }
        else if (dist >= character.AwareNearRadius && _awareNearChars.Contains(character))
        {
            character.AwareArrowExitNear();
            _awareNearChars.Remove(character);
        }

        // Far is tracked apart from near, so one character can sit in both lists.
        if (dist < character.AwareFarRadius && !_awareFarChars.Contains(character))
        {
            character.AwareArrowEnterFar();
            _awareFarChars.Add(character);
        }
        else if (dist >= character.AwareFarRadius && _awareFarChars.Contains(character))
        {
            character.AwareArrowExitFar();
            _awareFarChars.Remove(character);
        }
    }
    #endregion
}
