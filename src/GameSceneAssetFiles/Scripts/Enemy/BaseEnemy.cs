/*
 * Drives one enemy through a per-frame state machine that covers unaware idling, moving between
 * combat slots, charging, taunting, melee, combo and ranged attacks, blocking, countering and
 * dying. Action methods only record the wanted state in `_nextState`. `CharacterUpdate` applies it
 * once per frame: it calls `ExitState` on the old state, then `EnterState` on the new one, then
 * `UpdateState`. The nested state classes read and write the enemy's private fields and call
 * `CombatManager` to decide who may attack or move. Weapon callbacks (`NotifyBlock`, `NotifyHit`,
 * `NotifyDamaged`) roll block and counter chances and start the hit-reaction timer.
 * `CharacterAwake` must build the state table before `CharacterStart` queues Idle.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Audio;
using UnityEngine.Serialization;

public class BaseEnemy : Character
{
    [SerializeField] MovementSet _movementSet;

    // SOUND SOURCE
    [Header("Sound Sources")]
    [Tooltip("Source where the sound emanates from the feet area")]
    [SerializeField] GameObject soundSourceFeet;
    [SerializeField] GameObject soundSourceBody;
    [Tooltip("Source where the sound emanates from the head area")]
    [SerializeField] GameObject soundSourceHead;

    //armour and weapon sets
    //------------------------------------------------
    [Header("Equipment")]
    [Tooltip("Enemy's Armour containing stats and sound assets")]
    public Armour armourSet;
    /// <summary>
    /// Melee stats supply the swing durations and the parry, guard-broken, draw and drop sounds.
    /// Ranged stats are optional, but the ranged attack state needs them for its draw sound and
    /// projectile.
    /// </summary>
    [SerializeField] protected WeaponMeleeStatsEnemy _weaponStats;
    [SerializeField] protected WeaponRangedStats _weaponRangedStats;
    [Tooltip("Enemy's melee weapon")]
    [SerializeField] protected WeaponMeleeEnemy _enemyWeapon;
    //-------------------------------------------------

    [Header("Movement")]
    [EnumArray(typeof(eMoveType))]
    [SerializeField]
    float[] _moveSpeeds = new float[] { 1, 2f, 0.5f };

    // STATS STATE
    //------------------------------------------------------
    [Header("Initial Info")]
    [FormerlySerializedAs("HP")]
    [SerializeField]
    int _startingHitPoints = 1;

    /// <summary>
    /// Current health. It is filled from `_startingHitPoints` in `CharacterStart` and reduced by
    /// difficulty-scaled damage. At zero or below, the enemy goes to the Dead state.
    /// </summary>
    int _hitPoints;
    [SerializeField] protected eBehaviour _startingBehaviour;

    /// <summary>
    /// One flag per `eState`, indexed by the enum value. Entering a state copies its flag into
    /// `Untouchable`.
    /// </summary>
    [EnumArray(typeof(eState))]
    [SerializeField]
    bool[] _untouchableStates = new bool[Enum.GetNames(typeof(eState)).Length];

    /// <summary>
    /// The melee slot this enemy heads for when it walks or charges in from a non-melee position.
    /// </summary>
    [SerializeField] CombatManager.eSlot _meleeRegion = CombatManager.eSlot.Center;
    [SerializeField] bool playWeaponDraw = true;

    /// <summary>
    /// Slot the enemy currently holds or is moving to. `None` means it stands outside the melee
    /// slots, which makes Idle choose between ranged attacks and moving in.
    /// </summary>
    CombatManager.eSlot _meleeSlot;
    [SerializeField] Squad _squad;

    //-------------------------------------------------------

    [Header("Voice")]
    [Tooltip("This number determines which voice set this enemy is using")]
    [SerializeField]
    int voiceSelection;
    [Tooltip("Enemy's set of Voice Overs for combat")]
    [SerializeField] VoiceSet[] voiceSets;

    //ATTACK STATE
    [Header("Idle")]
    [Tooltip("Time you set on how long the enemy needs to wait before attempting a melee attack")]
    [SerializeField] protected MinMaxFloat _meleeAttackCooldown = new MinMaxFloat(4, 5);
    [Tooltip("Amount of attacks before the enemy switches positions. Upon spawning, enemy will randomly be assign attackCount based off min and max attackCounts")]
    [SerializeField] protected MinMaxInt _attacksBeforeChangePos = new MinMaxInt(3, 5);
    [Tooltip("Amount of time you set on how long the enemy needs to wait before attempting a ranged attack")]
    [SerializeField] protected MinMaxFloat _rangedAttackCooldownTime = new MinMaxFloat(3, 4);
    [Tooltip("Amount of ranged attacks before the enemy attempting to move into melee range")]
    [SerializeField] protected MinMaxInt _rangedAttacksBeforeMoveToMelee = new MinMaxInt(2, 3);

    [Header("Pre Attack")]
    [FormerlySerializedAs("eventTimeOverridePreAttack")]
    [SerializeField]
    protected float _preAttackTime = 2;
    [SerializeField] protected float _preComboAttackTime = 2;
    [SerializeField] protected float _preAttackBlockTime = 0.3f;

    /// <summary>
    /// Melee attacks made since the last position change. PreAttack, Counter and Charge increment
    /// it. Moving resets it, and Idle compares it with a per-stint limit.
    /// </summary>
    protected int attackCount;

    [Header("Attack")]
    [SerializeField] float _coordinatedAttackWaitTime = 2;
    [SerializeField] bool _coordinatedAttackIgnoreDifficulty;

    /// <summary>
    /// The wait after the last attack in the combat before this enemy may start its own. It is
    /// scaled by the difficulty modifier unless `_coordinatedAttackIgnoreDifficulty` is set.
    /// </summary>
    public float CoordinatedAttackWaitTime
    {
        get
        {
            if (_coordinatedAttackIgnoreDifficulty)
            {
                return _coordinatedAttackWaitTime;
            }
            else
            {
                // For example, a base of 2 s with a modifier of 1.5 gives 3 s, so Idle attacks
                // only once `CombatManager.TimeSinceLastAttack` exceeds 3.
                return _coordinatedAttackWaitTime * CombatManager.DifficultyModifierCoordinatedAttackTime;
            }
        }
    }


    /// <summary>
    /// PreAttack and Counter both compare a 0–1 roll with this value. A combo is chosen only when
    /// the roll is at or under it and at least one pattern exists, so 0 gives combos only on an
    /// exact zero roll.
    /// </summary>
    [Tooltip("Chance the first combo pattern will be selected. If not, the second combo will be selected")]
    [SerializeField][Range(0f, 1f)] protected float comboPickerChance = 0;
    [Header("Combo Attack")]
    [SerializeField] comboTimes[] _comboPatterns;

    [Header("Ranged Attack")]
    [Tooltip("Percentage the enemy will shoot directly at player")]
    [Range(0f, 1f)] public float rangeHitChance = 0.3f;
    /// <summary>
    /// Ranged attacks fired so far. Only `ActionRangedAttack` changes it, and Idle keeps shooting
    /// while its freshly drawn limit is above this count.
    /// </summary>
    int rangedAttackCount;

    [Header("Charge")]
    // CHARGE STATE
    [Tooltip("Percentage the enemy has to perform a charge in attack where enemy runs from ranged slot to melee and swing weapon as he enters melee slot")]
    [Range(0f, 1f)] public float chargeInChance = 0.25f;
    [SerializeField] float chargeAudioOffset;

    public eBehaviour Behaviour { get; private set; }

    public CombatManager.eSlot MeleeSlot
    {
        get { return _meleeSlot; }
    }

    protected Squad Squad
    {
        get
        {
            return _squad;
        }
    }

    //BLOCKED STATE
    protected int blockedCount = 0;
    /// <summary>
    /// Hit-reaction countdown in seconds. While it is above zero, Idle does nothing, PreAttack and
    /// Taunt abort, Blocked ends early and Unaware starts searching.
    /// </summary>
    float _hitTimer;
    /// <summary>
    /// Seconds since the last melee contact reported through `NotifyBlock`. A counter is allowed
    /// only when this exceeds `_noCounterWindow`.
    /// </summary>
    float _timeSinceLastHit;
    [Header("Block/Counter")]
    [Tooltip("Percentage the enemy has to block player")]
    [Range(0f, 1f)]
    [SerializeField]
    float _enemyBlockChance = 1;
    [Tooltip("Percentage the enemy has to counter player")]
    [Range(0f, 1f)]
    [SerializeField]
    float enemyCounterChance = 0.5f;
    /// <summary>
    /// `_counterDelayTime` is how long the Counter state waits before swinging back.
    /// `_noCounterWindow` is the minimum gap between two player strikes for a parry to turn into a
    /// counter.
    /// </summary>
    [SerializeField] float _counterDelayTime = 0.2f;
    [SerializeField] float _noCounterWindow = 1;


    [Header("Hit")]
    [Tooltip("Time the enemy is off balanced for after being hit on first swing from enemy's attack")]
    [SerializeField] float _hitReactTime = 1;

    protected float HitReactTime
    {
        get { return _hitReactTime; }
    }

    protected float HitTimer
    {
        get
        {
            return _hitTimer;
        }
    }

    [Header("Blocked")]
    [Tooltip("Represents the amount of time the enemy can be freely attacked after blocking his attack")]
    public float postBlockDuration = 1;

    //MOVE TO POS STATE
    [Header("Move to Position")]
    [SerializeField]
    bool _attackWhenDestinationReached;

    //TAUNT STATE
    [Header("Taunt")]
    [Tooltip("Percentage the enemy has to perform a taunt instead of attacking")]
    [Range(0f, 1f)] public float tauntChance = 0.25f;
    [Tooltip("Max amount of times the enemy can taunt the player")]
    public int maxTauntCount = 3;
    protected int tauntCount;

    //DEATH
    [Header("Death")]
    [SerializeField] float _deathFallTime = 1.5f;

    //AWARENESS
    [SerializeField] MinMaxFloat _unawareSearchTime = new MinMaxFloat(2f, 5f);
    [SerializeField] MinMaxFloat _unawareIdleDelay = new MinMaxFloat(2f, 5f);
    [Header("Unaware")]
    [SerializeField][Range(0f, 1f)] float _arrowNearAwarePct;
    /// <summary>
    /// Set by `AwareArrowEnterNear` and consumed on the next Unaware update, which rolls
    /// `_arrowNearAwarePct` to decide whether to search.
    /// </summary>
    bool _arrowNearAware;

    //-----------------------------------------------

    // STATES
    //-------------------------------------------------------
    EnemyState[] _states;
    /// <summary>
    /// `_state` is the running state and `_nextState` the requested one. Both start at `Alive`, the
    /// first enum value, until `CharacterStart` asks for Idle.
    /// </summary>
    eState _state;
    eState _nextState;
    /// <summary>
    /// Movement and attack permissions set by `SetBehaviour`. Idle checks them before walking,
    /// charging, shifting slots or starting melee attacks.
    /// </summary>
    bool _canMove = true;
    bool _canAttack = true;

    #region Properties

    public override eFaction Faction
    {
        get
        {
            return eFaction.Enemy;
        }
    }

    /// <summary>
    /// Looks up the speed for the current `_moveType`, which the move actions set before switching
    /// state.
    /// </summary>
    public float MoveSpeed
    {
        get { return _moveSpeeds[(int)_moveType]; }
    }

    public override MovementSet MovementSet
    {
        get { return _movementSet; }
    }

    public override Transform Feet
    {
        get { return soundSourceFeet.transform; }
    }

    public override Transform Body
    {
        get { return soundSourceBody.transform; }
    }

    public override Transform Head
    {
        get { return soundSourceHead.transform; }
    }

    public override Armour ArmourSet
    {
        get { return armourSet; }
    }

    public WeaponMeleeStatsEnemy WeaponStats
    {
        get { return _weaponStats; }
    }

    /// <summary>
    /// Measures the angle from world +Z, not from the enemy's own facing, to the enemy-to-player
    /// vector, signed around world up. A player directly along +X gives 90, and one along −X gives
    /// −90. It is passed to each melee swing.
    /// </summary>
    protected float PlayerAngle
    {
        get
        {
            // get the signed angle from the enemy's forward to the vector of enemy to player 
            float angle = Vector3.SignedAngle(Vector3.forward, PlayerManager.Player.transform.position - transform.position, Vector3.up);
            return angle;
        }
    }

    /// <summary>
    /// Selects the voice set by the inspector index `voiceSelection`, which must lie within
    /// `voiceSets`.
    /// </summary>
    public override VoiceSet VoiceSet
    {
        get
        {
            return voiceSets[voiceSelection];
        }
    }

    #endregion

    /// <summary>
    /// In play mode, awareness is used only while the enemy is in the Unaware state. Outside play
    /// mode, the decision comes from the starting behaviour instead. In both cases the base class
    /// still has the final say.
    /// </summary>
    protected override bool UseAwareness()
    {
        if (Application.isPlaying)
        {
            if (_state != eState.Unaware)
            {
                return false;
            }
        }
        else
        {
            if (_startingBehaviour != eBehaviour.Unaware)
            {
                return false;
            }
        }
        return base.UseAwareness();
    }

    /// <summary>
    /// Changes behaviour and permissions of this enemy
    /// </summary>
    public void SetBehaviour(eBehaviour newBehaviour)
    {
        // Maps each behaviour to move and attack permissions. Practice swing or standing heavy
        // attack forbid both. The moving heavy attack and guard-break practices allow only moving.
        // Timing practice and stationary combat allow only attacking. Every other behaviour allows
        // both. Cinema and Unaware are handled separately by the Idle state.
        Behaviour = newBehaviour;

        if (Behaviour == eBehaviour.PracticeSwing || Behaviour == eBehaviour.PracticeHeavyAttackStanding)
        {
            _canMove = false;
            _canAttack = false;
        }
        else if (Behaviour == eBehaviour.PracticeHeavyAttackMoving || Behaviour == eBehaviour.PracticeGuardBreak || Behaviour == eBehaviour.PracticeGuardBreakBlock)
        {
            _canMove = true;
            _canAttack = false;
        }
        else if (Behaviour == eBehaviour.PracticeTiming || Behaviour == eBehaviour.CombatStationary)
        {
            _canMove = false;
            _canAttack = true;
        }
        else
        {
            _canMove = true;
            _canAttack = true;
        }
    }

    //ACTIONS
    //------------------
    /// <summary>
    /// Prepare enemy to attack
    /// </summary>
    public void ActionAttack()
    {
        // Registers the attack with `CombatManager`, then goes through PreAttack, which picks a
        // normal or combo swing.
        CombatManager.Attack();
        _nextState = eState.PreAttack;
    }

    public void ActionRangedAttack()
    {
        // The count rises even when no ranged stats are assigned. In that case only an error is
        // logged and the enemy stays in its current state.
        rangedAttackCount++;
        CombatManager.Attack();

        if (_weaponRangedStats)
        {
            _nextState = eState.RangedAttack;
        }
        else
        {
            Debug.LogError(name + " can't do a ranged attack without a weapon ranged stats!");
        }
    }

    protected void ActionIdle()
    {
        _nextState = eState.Idle;
    }

    protected void ActionCounter()
    {
        _nextState = eState.Counter;
    }

    protected void ActionTaunt()
    {
        _nextState = eState.Taunt;
    }

    /// <summary>
    /// Tells enemy to move to specified location
    /// </summary>
    public void ActionMoveToPos(Vector3 position, eMoveType moveType)
    {
        // A free position is not a melee slot, so the slot is cleared. Idle will then treat the
        // enemy as out of melee.
        _meleeSlot = CombatManager.eSlot.None;
        ActionMoveToPosInternal(position, moveType);
    }

    /// <summary>
    /// Tells enemy to move to specified slot
    /// </summary>
    public void ActionMoveToPos(CombatManager.eSlot slot, eMoveType moveType)
    {
        _meleeSlot = slot;
        // The slot's position is read once, when the move starts.
        ActionMoveToPosInternal(CombatManager.MeleeSlot(slot).position, moveType);
    }

    void ActionMoveToPosInternal(Vector3 position, eMoveType moveType)
    {
        // Moving starts a new stint, so the attack count and the weapon's state are reset before
        // the target is stored on the MoveToPos state object, ahead of the transition.
        attackCount = 0;
        _enemyWeapon.ResetWeapon();
        _moveType = moveType;
        EnemyStateMoveToPos state = (EnemyStateMoveToPos)State(eState.MoveToPos);
        state.MovePostion = position;
        _nextState = eState.MoveToPos;
    }

    void ActionCharge()
    {
        _nextState = eState.Charge;
        _moveType = eMoveType.Run;
        // A charge always runs to the enemy's configured melee region. The Charge state reads this
        // slot when it starts.
        _meleeSlot = _meleeRegion;
    }

    protected void ActionBlocked()
    {
        _nextState = eState.Blocked;
    }

    void ActionUnaware()
    {
        _nextState = eState.Unaware;
    }

    void ActionDirectAttack()
    {
        _nextState = eState.Attack;
    }

    void ActionDirectComboAttack()
    {
        _nextState = eState.ComboAttack;
    }

    void ActionDead()
    {
        // `Dead` is set immediately, so other code sees the death before the state switch happens
        // on the next update.
        Dead = true;
        _nextState = eState.Dead;
    }

    //NOTIFICATIONS
    //----------------

    /// <summary>
    /// call when enemy weapon collides with opponent shield
    /// </summary>
    public void NotifyBlock(Weapon weapon)
    {
        // don't block the bow
        if (weapon.Stats.ItemType == ItemStats.eItemType.MeleeWeapon)
        {
            // Called for each contact from an opponent's weapon with this enemy's shield, but only
            // melee weapons are considered. A block is attempted only when no hit reaction is
            // running and the enemy is idle, taunting, moving, or in the early part of PreAttack.
            // A successful block roll can still fail if a heavy attack wins its guard-break roll.
            bool block = false;

            if (_hitTimer == 0)
            {
                if (GetIdle() || GetTaunting() || GetPreAttackBlock() || GetMoving())
                {
                    // determine if the enemy will block the hit
                    float blockRand = UnityEngine.Random.Range(0f, 1f);
                    if (blockRand < _enemyBlockChance)
                    {
                        // HEAVY GUARD BREAK
                        float guardBreakRand = UnityEngine.Random.Range(0f, 1f);

                        // if a heavy stroke
                        // if the chip is lucky
                        if (weapon.HeavyAttack && guardBreakRand < weapon.Stats.guardBreakChance)
                        {
                            // Guard broken: the attacker's weapon is told it broke the guard, the
                            // guard-broken sound plays, and `block` stays false, so no parry
                            // follows.
                            weapon.BrokeOpponentGuard();
                            SoundManager.PlaySound(_weaponStats.guardBroken, GetInstanceID(), _enemyWeapon.SoundSource);
                        }
                        else
                        {
                            block = true;
                        }
                    }
                }
            }
            // PARRY
            if (block)
            {
                SoundManager.PlaySound(_weaponStats.parry, GetInstanceID(), _enemyWeapon.SoundSource);

                // determine if the enemy will counter
                float counterRand = UnityEngine.Random.Range(0f, 1f);

                // Countering needs Idle or early PreAttack, a counter roll under
                // `enemyCounterChance`, and more than `_noCounterWindow` since the previous
                // contact. With a 1 s window, two strikes 0.5 s apart can be parried but not
                // countered. A parry in early PreAttack without a counter cancels the attack back
                // to Idle.
                if (GetIdle() || GetPreAttackBlock())
                {
                    if (counterRand < enemyCounterChance && _timeSinceLastHit > _noCounterWindow)
                    {
                        ActionCounter();
                    }
                    else if (GetPreAttackBlock())
                    {
                        ActionIdle();
                    }
                }

                // Both sides learn of the parry, and the attacker's weapon is reset so the swing
                // ends.
                NotifyBlocked();
                weapon.Owner.NotifyBlockedOpponent();
                weapon.ResetWeapon();
            }
        }
        // Reset after the counter check, so the window always measures the gap from the previous
        // contact, whether or not it was blocked.
        _timeSinceLastHit = 0;
    }

    protected override void NotifyHit(Weapon weapon)
    {
        base.NotifyHit(weapon);

        ProcessHit(weapon);
    }

    protected override void NotifyDamaged(int damage, bool heavyAttack = false)
    {
        base.NotifyDamaged(damage, heavyAttack);
        // Damage is scaled by difficulty, truncated to an int and kept at least 1. For example, 3
        // × 0.5 = 1.5 gives 1, and 1 × 0.4 = 0.4 also gives 1, so every hit costs health.
        int modifiedDamage = Mathf.Max(1, (int)(damage * CombatManager.DifficultyModifierDamageDealt));
        _hitPoints -= modifiedDamage;
        PlayerManager.InjuredEnemy++;
        if (_hitPoints <= 0)
        {
            ActionDead();
        }
        // The reaction timer starts only when it is idle. Hits landing during a reaction do not
        // extend it.
        if (_hitTimer == 0)
        {
            _hitTimer = _hitReactTime;
        }
    }

    public override void NotifyBlockedOpponent()
    {
        base.NotifyBlockedOpponent();
        // Counts blocks of this enemy's own swings. Attack and Combo reset it on entry and read it
        // when the swing ends, to decide whether to go to Blocked.
        blockedCount++;
    }

    protected override void AwarePlayerEnterFar()
    {
        base.AwarePlayerEnterFar();
        // A far-range detection only barks a noise line, and only when the squad grants it. It
        // does not alert the squad.
        if (Squad && Squad.CanBarkCommand(VoiceSet.noise, global::Squad.BarkCommandTypes.Noise))
        {
            Talk(VoiceSet.noise);
        }
    }

    protected override void AwarePlayerEnterNear()
    {
        base.AwarePlayerEnterNear();
        NotifyAwareOfPlayer(false);
    }

    protected override void AwarePlayerWalkedTooLong()
    {
        base.AwarePlayerWalkedTooLong();
        NotifyAwareOfPlayer(false);
    }


    public override void AwareArrowEnterNear()
    {
        base.AwareArrowEnterNear();
        _arrowNearAware = true;
    }

    void NotifyAwareOfPlayer(bool searched)
    {
        if (searched)
        {
            Talk(VoiceSet.found);
        }
        else
        {
            Talk(VoiceSet.discover);
        }

        // Being discovered by near range or prolonged walking speaks the discover line. A search
        // that finishes speaks the found line. In both cases the squad is told.
        if (Squad)
        {
            Squad.NotifyAwareOfPlayer();
        }
    }

    /// <summary>
    /// checks if enemy is taunting
    /// </summary>
    public bool GetTaunting()
    {
        return _state == eState.Taunt;
    }

    public bool GetCharging()
    {
        return _state == eState.Charge;
    }

    public bool GetMoving()
    {
        return _state == eState.Charge || _state == eState.MoveToPos;
    }

    public bool GetIdle()
    {
        return _state == eState.Idle;
    }

    public bool GetPreAttack()
    {
        return _state == eState.PreAttack;
    }

    public bool GetPreAttackBlock()
    {
        // The enemy can still block during the first `_preAttackBlockTime` seconds of PreAttack.
        // With the default of 0.3, a strike 0.2 s into the wind-up can be blocked, but one 0.4 s
        // in cannot.
        return GetPreAttack() && (_states[(int)eState.PreAttack] as EnemyStatePreAttack).StateTime < _preAttackBlockTime;
    }

    public bool GetAttacking()
    {
        // Counts the wind-up as attacking, unlike `GetSwinging`, which covers only the two melee
        // swing states.
        return _state == eState.PreAttack || _state == eState.Attack || _state == eState.RangedAttack || _state == eState.ComboAttack;
    }

    public bool GetSwinging()
    {
        return _state == eState.Attack || _state == eState.ComboAttack;
    }

    /// <summary>
    /// checks if enemy is blocked
    /// </summary>
    public bool GetBlocked()
    {
        return _state == eState.Blocked;
    }

    public float EnemyCounterChance
    {
        set
        {
            enemyCounterChance = value;
        }
    }

    //BUILT INS
    //-------------------
    EnemyState State(eState state)
    {
        return _states[(int)state];
    }

    protected override void CharacterAwake()
    {
        base.CharacterAwake();

        // The array is sized to the `eState` count and indexed by enum value. Each state gets a
        // debug color drawn above the enemy's head.
        _states = new EnemyState[Enum.GetNames(typeof(eState)).Length];
        _states[(int)eState.Alive] = new EnemyStateAlive(this, Color.black);
        _states[(int)eState.Idle] = new EnemyStateIdle(this, Color.white);
        _states[(int)eState.PreAttack] = new EnemyStatePreAttack(this, Color.yellow);
        _states[(int)eState.Attack] = new EnemyStateAttack(this, Color.red);
        _states[(int)eState.RangedAttack] = new EnemyStateRangedAttack(this, new Color(1f, 0.75f, 0.8f));
        _states[(int)eState.Dead] = new EnemyStateDead(this, Color.black);
        _states[(int)eState.Blocked] = new EnemyStateBlocked(this, new Color(.5f, 0, 1));
        _states[(int)eState.Counter] = new EnemyStateCounter(this, new Color(1, .5f, 0));
        _states[(int)eState.MoveToPos] = new EnemyStateMoveToPos(this, Color.blue);
        _states[(int)eState.Charge] = new EnemyStateCharge(this, Color.cyan);
        _states[(int)eState.Taunt] = new EnemyStateTaunt(this, Color.green);
        _states[(int)eState.Unaware] = new EnemyStateUnaware(this, Color.gray);
        _states[(int)eState.ComboAttack] = new EnemyStateCombo(this, new Color(.6f, 0f, 0f));
    }
    protected override void CharacterStart()
    {
        // Start values are set up: silent movement, full health, registration with
        // `CombatManager`, permissions from the starting behaviour, and a request for Idle that
        // the first update applies.
        _moveType = eMoveType.Silent;
        _hitPoints = _startingHitPoints;
        CombatManager.AddToCombat(this);
        SetBehaviour(_startingBehaviour);
        ActionIdle();
    }

    protected override void CharacterUpdate()
    {
        base.CharacterUpdate();

        // The hit timer is clamped at zero, so the checks for `== 0` and `<= 0` elsewhere see an
        // exact zero once the reaction is over. `_timeSinceLastHit` is capped at `float.MaxValue`.
        _hitTimer = Mathf.Max(0, _hitTimer - Time.deltaTime);
        _timeSinceLastHit = Mathf.Min(float.MaxValue, _timeSinceLastHit + Time.deltaTime);

        if (_hitTimer > 0)
        {
            DebugExtension.DebugLocalCube(transform, Vector3.one * 0.5f, Color.magenta, new Vector3(0, 1.5f, 0));
        }
        // At most one transition happens per frame. Any action requested during `UpdateState` is
        // applied on the next frame, and the new state also receives an update in the frame it is
        // entered.
        if (_state != _nextState)
        {
            _states[(int)_state].ExitState();
            _state = _nextState;
            _states[(int)_state].EnterState();
        }

        _states[(int)_state].UpdateState();
    }

    //STATES
    //-------------------------------
    private abstract class EnemyState
    {
        /// <summary>
        /// The base for all states. It holds the owning enemy, a time counter that restarts on
        /// entry, and a debug color. Subclasses call the base methods so that timing and the
        /// untouchable flag stay correct.
        /// </summary>
        public EnemyState(BaseEnemy enemy, Color stateColor)
        {
            _enemy = enemy;
            _stateColor = stateColor;
        }

        protected BaseEnemy _enemy;
        protected float _stateTime;

        public float StateTime
        {
            get { return _stateTime; }
        }

        Color _stateColor;

        public virtual void EnterState()
        {
            _stateTime = 0;
            // The index check only applies the flag when the serialized array has an entry for the
            // current state, so a shorter array leaves `Untouchable` unchanged.
            if (_enemy._state < (eState)_enemy._untouchableStates.Length)
            {
                _enemy.Untouchable = _enemy._untouchableStates[(int)_enemy._state];
            }
        }
        public virtual void UpdateState()
        {
            _stateTime += Time.deltaTime;
            DebugExtension.DebugLocalCube(_enemy.transform, Vector3.one, _stateColor, new Vector3(0, 1.5f, 0));
        }
        public virtual void ExitState() { }
    }

    /// <summary>
    /// Placeholder for the initial state, with no behaviour of its own. `CharacterStart` leaves it
    /// on the first update.
    /// </summary>
    private class EnemyStateAlive : EnemyState
    {
        public EnemyStateAlive(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }
    }

    private class EnemyStateIdle : EnemyState
    {
        public EnemyStateIdle(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();

            // These assignments set the Idle state's own limits and timers, not the enemy fields
            // with the same names. The melee attack limit, ranged limit and both cooldowns are
            // redrawn each time Idle is entered.
            attackCount = _enemy._attacksBeforeChangePos.RandomValue;
            rangedAttackCount = _enemy._rangedAttacksBeforeMoveToMelee.RandomValue;
            canAttackTimer = _enemy._meleeAttackCooldown.RandomValue;
            canRangedAttackTimer = _enemy._rangedAttackCooldownTime.RandomValue;

            if (_enemy.armourSet.idle)
            {
                SoundManager.PlaySound(_enemy.armourSet.idle, _enemy.GetInstanceID(), _enemy.Body, 0, true);
            }
        }

        public override void ExitState()
        {
            base.ExitState();
            SoundManager.StopSound(_enemy.armourSet.idle, _enemy.GetInstanceID(), 0);
        }
        /// <summary>
        /// `attackCount` and `rangedAttackCount` here are the drawn limits, compared against the
        /// enemy's running counts. `breathingTimer` starts at zero, so the first breath plays at
        /// the first chance.
        /// </summary>
        int attackCount;
        int rangedAttackCount;
        float canAttackTimer;
        float canRangedAttackTimer;
        float breathingTimer;

        public override void UpdateState()
        {
            base.UpdateState();

            // Cinema freezes decisions, and the Unaware behaviour sends the enemy into the Unaware
            // state. Otherwise, decisions are made only when no hit reaction runs and the player
            // is alive.
            if (_enemy.Behaviour == eBehaviour.Cinema)
            {
                //don't do anything;
            }
            else if (_enemy.Behaviour == eBehaviour.Unaware)
            {
                _enemy.ActionUnaware();
            }
            else if (_enemy._hitTimer <= 0 && !PlayerManager.Player.Dead)// dont do things while you are hit
            {
                //breathing
                breathingTimer -= Time.deltaTime;
                if (breathingTimer <= 0)
                {
                    SoundEvent breathingSound = null;

                    // The float cast avoids integer division. For example, 2 of 10 hit points
                    // gives 0.2, which selects the injured breathing. The next breath waits for
                    // the clip length plus its delay.
                    float healthPct = ((float)_enemy._hitPoints / _enemy._startingHitPoints);

                    if (healthPct <= 0.2f)
                    {
                        breathingSound = _enemy.VoiceSet.injuredBreathingIdle;
                    }
                    else
                    {
                        breathingSound = _enemy.VoiceSet.breathingIdle;
                    }

                    if (breathingSound && !_enemy.CurrentlyTalking)
                    {
                        _enemy.Talk(breathingSound);
                        breathingTimer = breathingSound.LongestLength + breathingSound.delaySound;
                    }
                }

                // Outside a melee slot, the enemy fires ranged shots while under its ranged limit.
                // Otherwise it moves into the melee region once that slot is open and movement is
                // allowed.
                if (_enemy.MeleeSlot == CombatManager.eSlot.None)
                {
                    if (rangedAttackCount > _enemy.rangedAttackCount)
                    {
                        // The cooldown counts down while it is zero or above. When it goes
                        // negative, the enemy fires if the melee region is open, nobody is
                        // attacking and the coordinated wait has passed. If not, it draws a fresh
                        // cooldown and tries again later.
                        if (canRangedAttackTimer >= 0)
                        {
                            canRangedAttackTimer -= Time.deltaTime;
                        }
                        else if (CombatManager.CheckMeleeSlotOpen(_enemy._meleeRegion) == true && !CombatManager.CheckForAttackers() && _enemy.CoordinatedAttackWaitTime < CombatManager.TimeSinceLastAttack)
                        {
                            _enemy.ActionRangedAttack();
                        }
                        else
                        {
                            canRangedAttackTimer = _enemy._rangedAttackCooldownTime.RandomValue;
                        }
                    }
                    else if (CombatManager.CheckMeleeSlotOpen(_enemy._meleeRegion) == true && _enemy._canMove)
                    {
                        if (_enemy.playWeaponDraw)
                        {
                            SoundManager.PlaySound(_enemy.WeaponStats.draw, _enemy.GetInstanceID(), _enemy.Body, 0, true);
                        }

                        // The roll is checked against `chargeInChance`. With 0.25, a roll of 0.2
                        // runs and swings on arrival, and a roll of 0.6 walks in and then waits in
                        // Idle.
                        float chargeRand = UnityEngine.Random.Range(0f, 1f);
                        if (chargeRand <= _enemy.chargeInChance)
                        {
                            _enemy.ActionCharge();
                        }
                        else
                        {
                            _enemy.ActionMoveToPos(_enemy._meleeRegion, eMoveType.Walk);
                        }
                    }
                }
                else if (canAttackTimer >= 0)
                {
                    // Inside a melee slot, the enemy first waits out the melee cooldown, attacking
                    // once the timer drops below zero. For example, a drawn 4.3 s means about 4.3
                    // s in Idle before any attempt.
                    canAttackTimer -= Time.deltaTime;
                }
                else if (_enemy.attackCount < attackCount && _enemy._canAttack) // attack possibility
                {
                    float tauntRand = UnityEngine.Random.Range(0f, 1f);
                    // A taunt needs nobody else attacking or taunting, a roll within `tauntChance`
                    // and fewer than `maxTauntCount` taunts so far. Otherwise the enemy attacks
                    // only when the coordinated wait has passed and nobody is taunting or
                    // charging. If that fails too, the cooldown is redrawn.
                    if (!CombatManager.CheckForAttackers() && !CombatManager.CheckForTaunters() && tauntRand <= _enemy.tauntChance && _enemy.tauntCount < _enemy.maxTauntCount)
                    {
                        _enemy.ActionTaunt();
                    }
                    else
                    {
                        if (_enemy.CoordinatedAttackWaitTime < CombatManager.TimeSinceLastAttack && !CombatManager.CheckForTaunters() && !CombatManager.CheckForChargers())
                        {
                            _enemy.ActionAttack();
                        }
                        else
                        {
                            canAttackTimer = _enemy._meleeAttackCooldown.RandomValue;
                        }
                    }
                }
                else
                {
                    // shift slots
                    CombatManager.eSlot nextSlot = CombatManager.CheckAdjacentMeleeSlotOpen(_enemy.MeleeSlot);
                    // Once the stint's attacks are used up or attacking is not allowed, the enemy
                    // sneaks to an adjacent open slot if nobody else is moving. If it cannot move,
                    // the count is reset so it attacks again from the same slot.
                    if (nextSlot != CombatManager.eSlot.None && !CombatManager.CheckForMovers() && _enemy._canMove)
                    {
                        _enemy.ActionMoveToPos(nextSlot, eMoveType.Sneak);
                    }
                    else
                    {
                        _enemy.attackCount = 0;
                    }
                }
            }
        }
    }

    private class EnemyStatePreAttack : EnemyState
    {
        /// <summary>
        /// Decided on entry and read during updates, so the wind-up length matches the chosen
        /// attack: `_preComboAttackTime` for combos and `_preAttackTime` for single swings.
        /// </summary>
        private bool shouldCombo;

        public EnemyStatePreAttack(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }
        public override void EnterState()
        {
            base.EnterState();

            // determine if the enemy should perform a combo attack
            // random value between 0.0 and 1.0, smaller # the greater the enemy's chance of performing a combo attack
            float comboRand = UnityEngine.Random.Range(0f, 1f);
            // if the number is within the enemy's limit, perform the combo
            // if the combo patterns exist
            if (comboRand <= _enemy.comboPickerChance && _enemy._comboPatterns.Length > 0)
            {
                shouldCombo = true;
                SoundManager.PlaySound(_enemy.armourSet.fastPreAttack, _enemy.GetInstanceID(), _enemy.Body, 0, true);
                _enemy.Talk(_enemy.VoiceSet.preComboAttack);
            }
            // if number is outside of limit, enemy will do normal attack
            else
            {
                shouldCombo = false;
                SoundManager.PlaySound(_enemy.armourSet.slowPreAttack, _enemy.GetInstanceID(), _enemy.Body, 0, true);
                _enemy.Talk(_enemy.VoiceSet.preAttack);
            }
            // The count rises at the start of the wind-up, so an attack cancelled by a hit still
            // counts toward the stint limit.
            _enemy.attackCount++;
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // A hit during the wind-up cancels it. Both wind-up sounds are stopped because either
            // one may be playing.
            if (_enemy._hitTimer > 0)
            {
                SoundManager.StopSound(_enemy.armourSet.slowPreAttack, _enemy.GetInstanceID(), 0);
                SoundManager.StopSound(_enemy.armourSet.fastPreAttack, _enemy.GetInstanceID(), 0);
                _enemy.ActionIdle();
            }
            else if (shouldCombo && _stateTime > _enemy._preComboAttackTime)
            {
                _enemy.ActionDirectComboAttack();
            }
            else if (!shouldCombo && _stateTime > _enemy._preAttackTime)
            {
                _enemy.ActionDirectAttack();
            }
        }
    }

    private class EnemyStateAttack : EnemyState
    {
        public EnemyStateAttack(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        float swingTimer;

        public override void EnterState()
        {
            base.EnterState();
            _enemy.blockedCount = 0;
            // The blocked count is reset before the swing, so only blocks during this swing count.
            // The state lasts exactly the swing duration.
            _enemy._enemyWeapon.SwingWeapon(_enemy._weaponStats.swingDuration, _enemy._weaponStats.normalSwing, _enemy.PlayerAngle, _enemy, _enemy._weaponStats, true);
            swingTimer = _enemy._weaponStats.swingDuration;

        }
        public override void UpdateState()
        {
            base.UpdateState();

            swingTimer -= Time.deltaTime;
            if (swingTimer <= 0)
            {
                // If any block happened during the swing, the enemy goes to Blocked and is open to
                // attack. Otherwise it returns to Idle.
                if (_enemy.blockedCount > 0)
                {
                    _enemy.ActionBlocked();
                }
                else
                {
                    _enemy.ActionIdle();
                }
            }
        }
    }

    private class EnemyStateCombo : EnemyState
    {
        int comboIndex;
        int swingIndex;

        public EnemyStateCombo(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        float swingTimer;

        public override void EnterState()
        {
            base.EnterState();
            // The swing timer starts at zero, so the first combo swing fires on the first update.
            // A pattern is chosen with the integer overload of `Random.Range`, which never returns
            // the length itself. Patterns without delays fall back to Idle.
            swingTimer = 0;
            swingIndex = 0;
            _enemy.blockedCount = 0;

            // pick which combo pattern to follow
            comboIndex = UnityEngine.Random.Range(0, _enemy._comboPatterns.Length);

            // if there are no combo patterns available, or the one selected has no attack delays, return to idle
            if (_enemy._comboPatterns.Length <= 0 || _enemy._comboPatterns[comboIndex]._attackDelays.Length <= 0)
            {
                Debug.LogWarning("Enemy wants to combo, but no combo patterns or attack delays");
                _enemy.ActionIdle();
            }
        }
        public override void UpdateState()
        {
            base.UpdateState();

            swingTimer -= Time.deltaTime;
            if (swingTimer <= 0)
            {
                if (swingIndex < _enemy._comboPatterns[comboIndex]._attackDelays.Length)
                {
                    _enemy._enemyWeapon.SwingWeapon(_enemy._weaponStats.comboSwingDuration, _enemy._weaponStats.normalSwing, _enemy.PlayerAngle, _enemy, _enemy._weaponStats, false);
                    // After each swing, the state waits the combo swing duration plus that step's
                    // delay, with negative delays clamped to zero. For example, with delays [0.5,
                    // −1] and a duration of 0.4, it swings, waits 0.9, swings, waits 0.4, then
                    // finishes.
                    swingTimer = _enemy._weaponStats.comboSwingDuration + Mathf.Max(_enemy._comboPatterns[comboIndex]._attackDelays[swingIndex], 0);
                    swingIndex++;
                }
                else if (swingIndex == _enemy.blockedCount)
                {
                    // Reached after the last swing has finished. Blocked is entered only when the
                    // block count equals the number of swings, which means every swing was
                    // parried. Otherwise the enemy returns to Idle.
                    _enemy.ActionBlocked();
                }
                else
                {
                    _enemy.ActionIdle();
                }
            }
        }
    }

    private class EnemyStateRangedAttack : EnemyState
    {
        public EnemyStateRangedAttack(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();

            SoundManager.PlaySound(_enemy._weaponRangedStats.Draw, _enemy.GetInstanceID(), _enemy._enemyWeapon.transform, 0, true);
        }
        public override void UpdateState()
        {
            base.UpdateState(); 

            // The draw sound works as the aiming time: the arrow is fired on the first update
            // after it stops playing.
            if (!SoundManager.IsSoundPlaying(_enemy._weaponRangedStats.Draw, _enemy.GetInstanceID()))
            {
                float hitRand = UnityEngine.Random.Range(0f, 1f);

                Vector3 targetPosition = PlayerManager.Player.transform.position;
                bool isHit = true;

                // MISS CHANCE
                if (hitRand > _enemy.rangeHitChance)
                {
                    // the arrow will miss by shooting to the left or right of the player randomly
                    isHit = false;
                    // A shot that misses is aimed 0.4 units along world X to one side of the
                    // player, chosen 50/50. `isHit` tells the projectile system which outcome was
                    // rolled.
                    int missSide = UnityEngine.Random.Range(0, 2);
                    if (missSide == 0)
                    {
                        targetPosition.x += 0.4f;
                    }
                    else
                    {
                        targetPosition.x -= 0.4f;
                    }
                }

                // aim at the player
                // we need to convert from vector3 to quaternion for fireprojectile to work
                Quaternion direction = Quaternion.LookRotation(targetPosition - _enemy._enemyWeapon.transform.position);

                // Fire Arrow
                ProjectileManager.ShootProjectile(_enemy._enemyWeapon.transform.position, direction, _enemy, _enemy._weaponRangedStats, isHit);
                // One shot per entry. Idle then redraws its cooldowns before the next decision.
                _enemy.ActionIdle();
            }
        }
    }

    private class EnemyStateDead : EnemyState
    {
        public EnemyStateDead(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        Vector3 startEnemyHeadPosition;
        Vector3 endEnemyHeadPosition;

        public override void EnterState()
        {
            base.EnterState();
            startEnemyHeadPosition = _enemy.Head.position;
            // The head drops straight down to world height 0, keeping its x and z.
            endEnemyHeadPosition = new Vector3(startEnemyHeadPosition.x, 0f, startEnemyHeadPosition.z);

            // The drop and fall sounds are picked by `LocationTypeIndex` from per-location arrays,
            // which must have an entry for every location type.
            SoundManager.PlaySound(_enemy._weaponStats.drops[_enemy.LocationTypeIndex], _enemy.GetInstanceID(), _enemy.Feet);

            // HEAD DISLODGE SOUND
            SoundManager.PlaySound(_enemy.armourSet.death, _enemy.GetInstanceID(), _enemy.Head);
            SoundManager.PlaySound(_enemy._movementSet.Deaths[_enemy.LocationTypeIndex], _enemy.GetInstanceID(), _enemy.Head, 0, true);
            _enemy.Talk(_enemy.VoiceSet.death);
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // The enemy is removed from combat and destroyed only after the fall time has passed
            // and the death line has finished. Until then, the head keeps following the fall
            // curve.
            if (_stateTime > _enemy._deathFallTime && !SoundManager.IsSoundPlaying(_enemy.VoiceSet.death,_enemy.GetInstanceID()))
            {
                CombatManager.RemoveFromCombat(_enemy);
                GameObject.Destroy(_enemy.gameObject);
            }
            else
            {
                // The fraction runs from 0 to 1 over `_deathFallTime`. With 1.5 s, at 0.75 s the
                // head is halfway down. `Vector3.Lerp` clamps the fraction, so a death line that
                // outlasts the fall leaves the head resting at 0.
                _enemy.Head.position = Vector3.Lerp(startEnemyHeadPosition, endEnemyHeadPosition, _stateTime / _enemy._deathFallTime);
            }
        }
    }

    private class EnemyStateBlocked : EnemyState
    {
        public EnemyStateBlocked(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();
        }
        public override void UpdateState()
        {
            base.UpdateState();

            // The open-to-attack window ends after `postBlockDuration`, or at once when a hit
            // reaction starts.
            if (_enemy._hitTimer > 0 || _stateTime >= _enemy.postBlockDuration)
            {
                _enemy.ActionIdle();
            }
        }
    }

    private class EnemyStateCounter : EnemyState
    {
        public EnemyStateCounter(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();
            _enemy.StopTalk();
        }
        public override void UpdateState()
        {
            base.UpdateState();

            // After the short counter delay, the enemy counts an attack and skips the wind-up,
            // going straight to a combo or single swing by the same rule PreAttack uses.
            if (_stateTime > _enemy._counterDelayTime)
            {
                _enemy.attackCount++;

                float comboRand = UnityEngine.Random.Range(0f, 1f);
                // if the number is within the enemy's limit, perform the combo
                // if the combo patterns exist
                if (comboRand <= _enemy.comboPickerChance && _enemy._comboPatterns.Length > 0)
                {
                    _enemy.ActionDirectComboAttack();
                }
                // if number is outside of limit, enemy will do normal attack
                else
                {
                    _enemy.ActionDirectAttack();
                }
            }
        }
    }

    private class EnemyStateMoveToPos : EnemyState
    {
        public Vector3 MovePostion = Vector3.zero;

        public EnemyStateMoveToPos(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();

            // Only sneaking moves, the slot shifts from Idle, play the position-change sound.
            // Walks and free-position moves are silent here.
            if (_enemy.MoveType == eMoveType.Sneak)
            {
                // play the vine rustling/moving in bush sound
                if (_enemy.ArmourSet.changePosition)
                {
                    SoundManager.PlaySound(_enemy.ArmourSet.changePosition, _enemy.GetInstanceID(), _enemy.Body, 0, true);
                }
            }
        }

        public override void UpdateState()
        {
            base.UpdateState();

            _enemy.transform.position = Vector3.MoveTowards(_enemy.transform.position, MovePostion, _enemy.MoveSpeed * Time.deltaTime);
            // `MoveTowards` never overshoots, so the distance reaches the 0.001 threshold and the
            // state always ends once the target is reached.
            if (Vector3.Distance(_enemy.transform.position, MovePostion) < 0.001f)
            {
                // Attacking on arrival applies only to sneaking slot shifts. Other moves return to
                // Idle, which applies the melee cooldown first.
                if (_enemy._attackWhenDestinationReached && _enemy.MoveType == eMoveType.Sneak)
                {
                    _enemy.ActionAttack();
                }
                else
                {
                    _enemy.ActionIdle();
                }
            }
        }

    }

    private class EnemyStateCharge : EnemyState
    {
        private Vector3 chargePosition;
        private bool chargeAudioPlayed;
        private float chargeAudioStartTime;

        public EnemyStateCharge(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            // The slot position and travel time are taken once on entry, before the base resets
            // the state time. The travel time is distance divided by the current run speed.
            chargePosition = CombatManager.MeleeSlot(_enemy.MeleeSlot).position;
            float moveTime = Vector3.Distance(_enemy.transform.position, chargePosition) / _enemy.MoveSpeed;

            // The charge voice is timed to end near arrival. For example, 6 units at speed 2 takes
            // 3 s. A 1.2 s clip with a 0.2 offset starts at 3 − 1.2 + 0.2 = 2.0 s. If the result
            // is negative, the line plays on the first update.
            chargeAudioStartTime = moveTime - _enemy.VoiceSet.charge.LongestLength + _enemy.chargeAudioOffset;
            chargeAudioPlayed = false;

            base.EnterState();
        }

        public override void UpdateState()
        {
            base.UpdateState();

            if (!chargeAudioPlayed && _stateTime >= chargeAudioStartTime)
            {
                _enemy.Talk(_enemy.VoiceSet.charge);
                chargeAudioPlayed = true;
            }

            _enemy.transform.position = Vector3.MoveTowards(_enemy.transform.position, chargePosition, _enemy.MoveSpeed * Time.deltaTime);
            if (Vector3.Distance(_enemy.transform.position, chargePosition) < 0.001f)
            {
                // Arriving at the slot counts an attack and swings at once, with no PreAttack
                // wind-up.
                _enemy.attackCount++;
                _enemy.ActionDirectAttack();
            }
        }
    }

    private class EnemyStateTaunt : EnemyState
    {
        float tauntTime;

        public EnemyStateTaunt(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();

            _enemy.tauntCount++;
            _enemy.Talk(_enemy.VoiceSet.taunt);
            // The taunt lasts as long as its voice clip plus the clip's delay. The count on the
            // enemy caps how many taunts Idle allows.
            tauntTime = _enemy.VoiceSet.taunt.LongestLength + _enemy.VoiceSet.taunt.delaySound;
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // A hit cuts the taunt short and silences it.
            if (_enemy._hitTimer > 0)
            {
                _enemy.StopTalk();
                _enemy.ActionIdle();
            }
            else if (_stateTime > tauntTime)
            {
                _enemy.ActionIdle();
            }
        }
    }

    private class EnemyStateUnaware : EnemyState
    {
        public EnemyStateUnaware(BaseEnemy enemy, Color stateColor)
            : base(enemy, stateColor)
        {
        }

        public override void EnterState()
        {
            base.EnterState();

            // Each entry clears any earlier arrow alert and search, so only alerts that arrive
            // while unaware count.
            _enemy._arrowNearAware = false;
            _searching = false;
        }

        float idleTalkTimer;
        float _searchTimer;
        bool _searching;

        public override void UpdateState()
        {
            base.UpdateState();

            // A search runs for a randomly drawn time. When it ends, the enemy speaks the found
            // line and alerts its squad, but stays in this state until its behaviour changes.
            if (_searching)
            {
                _searchTimer -= Time.deltaTime;
                if (_searchTimer <= 0)
                {
                    _enemy.NotifyAwareOfPlayer(true);
                    _searching = false;
                }
            }
            else
            {
                // An arrow landing nearby starts a search only when the roll is within
                // `_arrowNearAwarePct`. The flag is cleared either way, so each arrow is rolled
                // once.
                if (_enemy._arrowNearAware)
                {
                    _enemy._arrowNearAware = false;
                    float randSearch = UnityEngine.Random.Range(0f, 1f);
                    if (randSearch >= 0 && randSearch <= _enemy._arrowNearAwarePct)
                    {
                        _searching = true;
                    }
                }

                // Being hit always starts a search.
                if (_enemy._hitTimer > 0)
                {
                    _searching = true;
                }

                // When a search starts, the timer is drawn, any idle chatter is stopped, and a
                // search bark plays if the enemy has a squad that allows it.
                if (_searching)
                {
                    _searchTimer = _enemy._unawareSearchTime.RandomValue;
                    if (_enemy.IsTalking(_enemy.VoiceSet.unawareIdle))
                    {
                        _enemy.StopTalk();
                    }

                    if (_enemy.Squad && _enemy.Squad.CanBarkCommand(_enemy.VoiceSet.search, global::Squad.BarkCommandTypes.Search))
                    {
                        _enemy.Talk(_enemy.VoiceSet.search);
                    }
                }
                else
                {
                    // Idle chatter repeats after a random delay. The timer starts at zero, so the
                    // first line plays as soon as the enemy is not already talking.
                    idleTalkTimer = Mathf.Max(0f, idleTalkTimer - Time.deltaTime);
                    if (idleTalkTimer == 0 && !_enemy.CurrentlyTalking)
                    {
                        _enemy.Talk(_enemy.VoiceSet.unawareIdle);
                        idleTalkTimer = _enemy._unawareIdleDelay.RandomValue;
                    }
                }
            }

            // Leaves as soon as the behaviour is no longer Unaware, silencing idle chatter first.
            if (_enemy.Behaviour != eBehaviour.Unaware)
            {
                if(_enemy.IsTalking(_enemy.VoiceSet.unawareIdle))
                {
                    _enemy.StopTalk();
                }
                _enemy.ActionIdle();
            }
        }
    }

    /// <summary>
    /// One combo pattern. Each entry in `_attackDelays` is one swing, and its value is the extra
    /// pause after that swing.
    /// </summary>
    [System.Serializable]
    private struct comboTimes
    {
        public float[] _attackDelays;
    }

    /// <summary>
    /// Stored as serialized integers on inspector fields, so reordering the members changes what
    /// existing assets select. `SetBehaviour` and the Idle and Unaware states branch on these
    /// values.
    /// </summary>
    public enum eBehaviour
    {
        Cinema,
        Combat,
        Unaware,
        PracticeSwing,
        PracticeTiming,
        PracticeCounter,
        PracticeBlock,
        CombatStationary,
        PracticeHeavyAttackStanding,
        PracticeHeavyAttackMoving,
        PracticeGuardBreak,
        PracticeGuardBreakBlock,
    }

    /// <summary>
    /// defines an enemy's current state
    /// </summary>
    public enum eState
    {
        /// <summary>
        /// These values index `_states` and `_untouchableStates`. Adding or reordering members
        /// requires matching entries in `CharacterAwake` and in the serialized flags.
        /// </summary>
        Alive,      //enemy has been spawned , but still using initial behaviour
        Idle,   //enemy is in combat mode and deciding what to do
        PreAttack,  //enemy has decided to attack and is in pre attack state
        Attack,     //enemy executing attack animation
        RangedAttack,   //enemy executing ranged attack animation
        Dead,   //enemy has been slain and playing death sequence
        Blocked,    //player has blocked an enemy attack and weapon spin out of control
        Counter, //enemy blocked an attack and initiates a counter attack
        MoveToPos, //Move to position in combat area
        Charge, //Charging into position
        Taunt, //Taunting player
        Unaware, //Not yet aware of the player
        ComboAttack, // an attack involving a combination of swings
    }
}
