/*
 * Keeps a fixed-size registry of up to twenty enemies, filled through AddToCombat and cleared
 * through RemoveFromCombat, and answers questions about it: whether any enemy is attacking,
 * taunting, charging or moving, and which melee slot is free. ResetMeleePositions snaps the slot
 * root to the player's pose, and CombatStart calls it before its audio. CombatStart and CombatEnd
 * crossfade mixer snapshots and play sounds only while CombatTransitionAudio is true; Awake and
 * every level load set it back to true. Difficulty selects one entry from each per-difficulty
 * modifier array.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class CombatManager : Manager<CombatManager>
{
	#region Fields
     
    [Header("Slots")]
	[SerializeField] private Transform _slotRoot;
	/// <summary>
	/// Indexed by (int)eSlot, so index 0 belongs to None and Left, Center and Right follow.
	/// </summary>
	[SerializeField, EnumArray(typeof(eSlot))] private Transform[] _meleeSlots;

	[Header("Transition")]
	[SerializeField] private AudioMixerSnapshot[] _startSnapShots;
	[SerializeField] private AudioMixerSnapshot[] _endSnapShots;
	[SerializeField] private float _snapShotDuration = 1.0f;
	[SerializeField] private SoundEvent _startSound;
	[SerializeField] private SoundEvent _endSound;

	/// <summary>
	/// A null entry is a free place; capacity is fixed at 20 and never grows.
	/// </summary>
	private BaseEnemy[] _enemies = new BaseEnemy[20];

	[Header("Difficulty")]
	public Difficulties Difficulty;

	/// <summary>
	/// Each array is read at (int)Difficulty in the order Normal, Easy, Hard, so on Hard the
	/// getters read index 2.
	/// </summary>
	[EnumArray(typeof(Difficulties))][SerializeField] private float[] _difficultyModifierHitPoint = new float[] { 1.0f, 1.0f, 1.0f };
	[EnumArray(typeof(Difficulties))][SerializeField] private float[] _difficultyModifierDamageDealt = new float[] { 1.0f, 1.0f, 1.0f };
	[EnumArray(typeof(Difficulties))][SerializeField] private float[] _difficultyModifierEnemyCriticalHitDamage = new float[] { 1.0f, 1.0f, 1.0f };
	[EnumArray(typeof(Difficulties))][SerializeField] private float[] _difficultyModifierCoordinatedAttackTime = new float[] { 1.0f, 1.0f, 1.0f };

	#endregion

    #region Properties

    public static Transform MeleeSlot(eSlot slot)
	{
		return Instance._meleeSlots[(int)slot];
	}

	public static float DifficultyModifierHitPoint { get { return Instance._difficultyModifierHitPoint[(int)Instance.Difficulty]; } }
	public static float DifficultyModifierDamageDealt { get { return Instance._difficultyModifierDamageDealt[(int)Instance.Difficulty]; } }
	public static float DifficultyModifierEnemyCriticalHitDamage { get { return Instance._difficultyModifierEnemyCriticalHitDamage[(int)Instance.Difficulty]; } }
	public static float DifficultyModifierCoordinatedAttackTime { get { return Instance._difficultyModifierCoordinatedAttackTime[(int)Instance.Difficulty]; } }

	/// <summary>
	/// Goes up by one for each enemy AddEnemy stores and down by one for each enemy RemoveEnemy
	/// clears.
	/// </summary>
	public static int EnemyCount { get; private set; }
	/// <summary>
	/// Grows by Time.deltaTime in Update and is reset to zero by Attack, so it measures the seconds
	/// since the last Attack call.
	/// </summary>
	public static float TimeSinceLastAttack { get; private set; }

	public static void Attack()
	{
		TimeSinceLastAttack = 0.0f;
	}

	public static bool CombatTransitionAudio { get; set; }

	#endregion

	#region Enumerations

	public enum Difficulties
	{
		Normal,
		Easy,
		Hard
	}

	public enum eSlot
	{
		None,
		Left,
		Center,
		Right
	}

	#endregion

	#region Interface

	public static void AddToCombat(BaseEnemy enemy)
	{
		Instance.AddEnemy(enemy);
	}

	public static void RemoveFromCombat(BaseEnemy enemy)
	{
		// While IsQuitting is set, removals are skipped, so nothing is logged and the kill count
		// is not changed.
		if (IsQuitting)
		{
			return;
		}
		
		Instance.RemoveEnemy(enemy);
	}

	public static void ResetMeleePositions()
	{
		Instance._slotRoot.transform.position = PlayerManager.Player.transform.position;
		Instance._slotRoot.transform.rotation = PlayerManager.Player.transform.rotation;
	}

	public static void CombatStart()
	{
		// Puts the slot root at the player's current position and rotation before any audio plays.
		ResetMeleePositions();

		if (CombatTransitionAudio)
		{
			for (int i=0; i < Instance._startSnapShots.Length; i++)
			{
				Instance._startSnapShots[i].TransitionTo(Instance._snapShotDuration);
			}
			SoundManager.PlaySound(PlayerManager.Player.WeaponStats.draw, PlayerManager.Player.GetInstanceID(), PlayerManager.Player.SoundSource(Player.eSoundSources.Body), 0.0f, true);
            SoundManager.PlaySound(Instance._startSound, Instance.GetInstanceID(), Instance.transform, 0.0f, true);
        }
	}

	public static void CombatEnd()
	{
		if (CombatTransitionAudio)
		{
			for (int i=0; i < Instance._endSnapShots.Length; i++)
			{
				Instance._endSnapShots[i].TransitionTo(Instance._snapShotDuration);
			}
			SoundManager.PlaySound(PlayerManager.Player.WeaponStats.sheath, PlayerManager.Player.GetInstanceID(), PlayerManager.Player.SoundSource(Player.eSoundSources.Body), 0.0f, true);
            SoundManager.PlaySound(Instance._endSound, Instance.GetInstanceID(), Instance.transform, 0.0f, true);
        }
	}

	/// <summary>
	/// Stops at the first non-null enemy that reports attacking; the other three Check methods
	/// below scan the same way.
	/// </summary>
	public static bool CheckForAttackers()
	{
		bool attacker = false;

		for (int i=0; i < Instance._enemies.Length; i++)
		{
			if (Instance._enemies[i] != null && Instance._enemies[i].GetAttacking())
			{
				attacker = true;
				break;
			}
		}
		return attacker;
	}

	// This is for counterattacks
	public static bool CheckForTaunters()
	{

		bool taunter = false;

		for (int i=0; i < Instance._enemies.Length; i++)
		{
			if (Instance._enemies[i] != null && Instance._enemies[i].GetTaunting())
			{
				taunter = true;
				break;
			}
		}
		return taunter;
	}

	public static bool CheckForChargers()
	{
		bool charger = false;

		for (int i=0; i < Instance._enemies.Length; i++)
		{
			if (Instance._enemies[i] != null && Instance._enemies[i].GetCharging())
			{
				charger = true;
				break;
			}
		}
		return charger;
	}

	public static bool CheckForMovers()
	{
		bool mover = false;
		for (int i=0; i < Instance._enemies.Length; i++)
		{
			
			
			if (Instance._enemies[i] != null && Instance._enemies[i].GetMoving())
			{
				mover = true;
				break;
			}
		}
		return mover;
	}
	
	/// <summary>
	/// A slot counts as open only if no registered enemy holds it; asking about None returns false
	/// as soon as any enemy has no slot.
	/// </summary>
	public static bool CheckMeleeSlotOpen(eSlot slot)
	{
		bool result = true;

		for (int i=0; i < Instance._enemies.Length; i++)
		{
			if (Instance._enemies[i] != null)
			{
				if (Instance._enemies[i].MeleeSlot == slot)
				{
					result = false;
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Left and Right can only move to Center. Center tries Left and Right in a random order, for
	/// example Random.value 0.3 tries Left first and falls back to Right. The result is None when
	/// nothing adjacent is open or the enemy has no slot.
	/// </summary>
	public static CombatManager.eSlot CheckAdjacentMeleeSlotOpen(CombatManager.eSlot enemySlot)
	{
		CombatManager.eSlot desiredSlot = CombatManager.eSlot.None;

		if (enemySlot == CombatManager.eSlot.None)
		{
			// Do nothing							
		}
		else if(enemySlot == CombatManager.eSlot.Left)
		{
			if (CheckMeleeSlotOpen(CombatManager.eSlot.Center))
				desiredSlot = CombatManager.eSlot.Center;
		}
		else if(enemySlot == CombatManager.eSlot.Center)
		{
			if (UnityEngine.Random.value < 0.5f)
			{
				if (CheckMeleeSlotOpen(CombatManager.eSlot.Left))
				{
					desiredSlot = CombatManager.eSlot.Left;
				}
				else if (CheckMeleeSlotOpen(CombatManager.eSlot.Right))
				{
					desiredSlot = CombatManager.eSlot.Right;
				}
			}
			else
			{
				if (CheckMeleeSlotOpen(CombatManager.eSlot.Right))
				{
					desiredSlot = CombatManager.eSlot.Right;
				}
				else if (CheckMeleeSlotOpen(CombatManager.eSlot.Left))
				{
					desiredSlot = CombatManager.eSlot.Left;
				}
			}
		}
		else if(enemySlot == CombatManager.eSlot.Right)
		{
			if (CheckMeleeSlotOpen(CombatManager.eSlot.Center))
				desiredSlot = CombatManager.eSlot.Center;
		}

		return desiredSlot;
	}

	public static void DamageAllMelee(int damage)
	{
		for (int i=0; i < Instance._enemies.Length; i++)
		{
			// Unity's bool conversion treats destroyed enemies as false, so only live enemies
			// holding a real slot take damage.
			if (Instance._enemies[i] && Instance._enemies[i].MeleeSlot != eSlot.None)
			{
				Instance._enemies[i].ForceDamage(damage);
			}
		}
	}

	#endregion

	#region Implementation

	void Awake()
	{
		CombatTransitionAudio = true;
        // Subscribes so that every level load turns transition audio back on.
        SceneController.OnLevelLoading += OnLevelLoading;
    }

	void Update()
	{
		TimeSinceLastAttack += Time.deltaTime;
	}

	void OnLevelLoading()
	{
		CombatTransitionAudio = true;
	}

	void AddEnemy(BaseEnemy enemy)
	{
		BaseEnemy e = null;
		
		// The first pass looks for the enemy itself, so adding an enemy a second time changes
		// nothing.
		for (int i = 0; i < _enemies.Length; ++i)
		{
			if (_enemies[i] == enemy)
			{
				e = _enemies[i];
				break;
			}
		}
		
		if (e == null)
		{
			bool added = false;
			
			// The second pass puts the enemy in the first free place; when all 20 are taken, it
			// only logs an error and EnemyCount stays the same.
			for(int i = 0; i < _enemies.Length; ++i)
			{
				if (_enemies[i] == null)
				{
					// Found an open slot, add it at this index.
					_enemies[i] = enemy;
					EnemyCount++;
					added = true;
					break;
				}
			}

			if (!added)
			{
				Debug.LogError("CombatManager: Enemy list is full!");
			}
		}
	}

	void RemoveEnemy(BaseEnemy enemy)
	{
		bool removed = false;
		
		// Clears only the first match. Every successful removal also counts as a kill in
		// PlayerManager.KilledEnemy.
		for(int i = 0; i < _enemies.Length; ++i)
		{
			if (_enemies[i] == enemy)
			{
				_enemies[i] = null;
				EnemyCount--;
				PlayerManager.KilledEnemy++;
				removed = true;
				break;
			}
		}

		if (!removed)
		{
			Debug.LogError("CombatManager: Can't find enemy " + enemy + " in list!");
		}
	}

	#endregion

}
