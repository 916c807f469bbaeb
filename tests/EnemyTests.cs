/*
 * Builds enemy soldiers in code and plays combat, awareness and reinforcement scenarios against
 * them, checking the sounds logged and private fields read by name. Soldier assembles one soldier
 * with colliders, a weapon rig, sound sources and assets named after it, then applies any extra
 * fields. Fighter puts one into combat at a melee slot with every random chance at zero, so a test
 * switches on only the chances it names. Count, At and StateOf read the log, the distance to a
 * slot and the state. RunUntil steps frames until a condition holds or a time limit runs out.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Game
{
	EnemySoldier Soldier(string name, Transform parent, Vector3 position, params object[] fields)
	{
		GameObject go = Make.Object(name, parent, position);
		Make.Collider(go, 0.6f, false).center = new Vector3(0, 1, 0);
		GameObject block = Make.Object("Block", go.transform);
		Make.Collider(block, 0.9f).center = new Vector3(0, 1, 0);
		Transform rig = Make.Object("WeaponRig", go.transform).transform;
		GameObject weaponGo = Make.Object("Weapon", rig, new Vector3(0, 1.2f, 0.3f));
		// The lower-cased name prefixes every asset the soldier owns, which is why soldier A is
		// heard as a_sword_parry, a_armour_... and so on.
		string id = name.ToLowerInvariant();
		// Defaults: 3 hit points, a sword dealing 1 damage with a 0.8 s swing, aware radii of 4
		// and 8, and one combo with two 0.6 s attack delays.
		EnemySoldier soldier = Make.Add<EnemySoldier>(go,
			"_awareNearRadius", 4.0f,
			"_awareFarRadius", 8.0f,
			"_stepDistance", new float[] { 0.8f, 1.2f, 0.6f, 0.0f },
			"_movementSet", Scenes.Movement,
			"soundSourceFeet", Make.Object("Feet", go.transform),
			"soundSourceBody", Make.Object("Body", go.transform, new Vector3(0, 1.2f, 0)),
			"soundSourceHead", Make.Object("Head", go.transform, new Vector3(0, 1.7f, 0)),
			"armourSet", Make.Asset<Armour>(id + "_armour"),
			"_weaponStats", Make.Asset<WeaponMeleeStatsEnemy>(id + "_sword", "baseDamage", 1, "swingDuration", 0.8f),
			"_weaponRangedStats", Scenes.EnemyBow,
			"_enemyWeapon", Make.Add<WeaponMeleeEnemy>(weaponGo, "_rigTransform", rig, "_collider", Make.Collider(weaponGo, 0.25f, true, false), "_mesh", weaponGo.AddComponent<Renderer>()),
			"_startingHitPoints", 3,
			"voiceSets", new VoiceSet[] { Make.Asset<VoiceSet>(id) },
			"_comboPatterns", Make.Values(typeof(BaseEnemy), "comboTimes", Make.Value(typeof(BaseEnemy), "comboTimes", "_attackDelays", new float[] { 0.6f, 0.6f })));
		// Fields passed by the caller are applied after the defaults, so they override them.
		Make.Set(soldier, fields);
		// EnemyBlock goes on the Block child and points back at the finished soldier.
		Make.Add<EnemyBlock>(block, "_enemy", soldier);
		return soldier;
	}

	/// <summary>
	/// A soldier in combat, standing at its slot before the player, every chance off unless given.
	/// </summary>
	EnemySoldier Fighter(string name, CombatManager.eSlot slot, params object[] fields)
	{
		// The player enters combat before the soldier is built.
		PlayerManager.SwitchControlType(ControlType.Combat);
		EnemySoldier soldier = null;
		Host.Build(() =>
		{
			// No ranged attacks and zero charge, taunt, block and counter chances keep the soldier
			// at its slot making plain attacks; the caller's fields are applied afterwards and
			// switch chances back on.
			soldier = Soldier(name, null, CombatManager.MeleeSlot(slot).position, "_startingBehaviour", BaseEnemy.eBehaviour.Combat, "_meleeRegion", slot,
				"_rangedAttacksBeforeMoveToMelee", new MinMaxInt(0, 0), "chargeInChance", 0f, "tauntChance", 0f, "_enemyBlockChance", 0f, "enemyCounterChance", 0f);
			Make.Set(soldier, fields);
		});
		return soldier;
	}

	int Count(string clip)
	{
		// Splitting on "Sound: " + clip gives one more piece than there are matches: two plays
		// split the log into three pieces, so the count is 2.
		return Said().Split("Sound: " + clip).Length - 1;
	}

	static bool At(BaseEnemy enemy, CombatManager.eSlot slot)
	{
		// Within 0.01 m counts as standing on the slot.
		return Vector3.Distance(enemy.transform.position, CombatManager.MeleeSlot(slot).position) < 0.01f;
	}

	BaseEnemy.eState StateOf(BaseEnemy enemy)
	{
		return Get<BaseEnemy.eState>(enemy, "_state");
	}

	void RunUntil(System.Func<bool> done, float limit)
	{
		// Steps one Frame at a time and stops as soon as done holds; if the limit passes first,
		// the final assert fails the test.
		for (float t = 0; t < limit && !done(); t += Frame)
		{
			Host.RunFrame(Frame);
		}
		Assert.True(done());
	}

	[Fact]
	public void TheRoadsSquadWakesFightsAndFallsThenTheRoadIsClear()
	{
		NewGame();
		Run(10.0f);
		Press(KeyCode.DownArrow, 2.0f);
		Press(KeyCode.DownArrow, 2.0f);
		Press(KeyCode.Return, 4.0f);
		Press(KeyCode.Return, 5.0f);
		EnemySoldier[] soldiers = Get<EnemySoldier[]>(Object.FindObjectOfType<Squad>(), "_squadMembers");
		// Block chance is zeroed so every swing of the player lands.
		Make.Set(soldiers[0], "_enemyBlockChance", 0f);
		Make.Set(soldiers[1], "_enemyBlockChance", 0f);

		// Walking forward for 2.6 s is enough for both soldiers to discover the player and switch
		// control to combat.
		Hold(KeyCode.W, 2.6f);
		Assert.True(Heard("soldier_a_voice_discover") && Heard("soldier_b_voice_discover"));
		Assert.Equal(ControlType.Combat, PlayerManager.ControlType);

		// Each comes to its slot before the player and is cut down there
		RunUntil(() => At(soldiers[0], CombatManager.eSlot.Center), 30.0f);
		// A destroyed UnityEngine.Object converts to false, so the loop ends as soon as the
		// soldier is gone, after at most 10 swings.
		for (int i = 0; i < 10 && soldiers[0]; i++)
		{
			Press(KeyCode.I);
		}
		Assert.True(Heard("soldier_a_voice_death"));
		RunUntil(() => At(soldiers[1], CombatManager.eSlot.Right), 30.0f);
		for (int i = 0; i < 10 && soldiers[1]; i++)
		{
			Press(KeyCode.L);
		}
		Assert.True(Heard("soldier_b_voice_death"));

		// With both gone, control returns to locomotion within a second.
		RunUntil(() => PlayerManager.ControlType == ControlType.Locomotion, 1.0f);
		Run(4.0f);
		Assert.True(Heard("narrator_the_road_is_clear"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void ABlockedSwingIsParriedAndCounteredOnlyAsTheCounterChanceAllows()
	{
		NewGame();
		EnemySoldier soldier = Fighter("A", CombatManager.eSlot.Center, "_enemyBlockChance", 1f, "enemyCounterChance", 1f);
		Run(1.0f);
		Forget();
		// With block and counter chances at 1, the swing is parried and answered at once by a
		// normal swing, with no preAttack warning, and the soldier keeps its 3 hit points.
		Press(KeyCode.I, 0.6f);
		Assert.True(Heard("a_sword_parry"));
		Assert.False(Heard("a_armour_lightBladeImpact"));
		Assert.True(Heard("a_sword_normalSwing"));
		Assert.False(Heard("a_preAttack"));
		Assert.Equal(3, Get<int>(soldier, "_hitPoints"));

		Run(2.0f);
		// With counter chance 0 the parry still happens, but no swing follows and the soldier goes
		// back to Idle.
		soldier.EnemyCounterChance = 0f;
		Forget();
		Press(KeyCode.I, 1.0f);
		Assert.True(Heard("a_sword_parry"));
		Assert.False(Heard("a_sword_normalSwing"));
		Assert.Equal(BaseEnemy.eState.Idle, StateOf(soldier));
	}

	[Fact]
	public void AComboWhollyBlockedByTheShieldLeavesTheEnemyOpenToAHit()
	{
		NewGame();
		EnemySoldier soldier = Fighter("A", CombatManager.eSlot.Center, "comboPickerChance", 1f, "_enemyBlockChance", 1f, "_meleeAttackCooldown", new MinMaxFloat(0.5f, 0.5f));
		// W is held through the combo, and both swings land on the old shield.
		Input.SetKey(KeyCode.W, true);
		// comboPickerChance 1 makes the soldier choose its two-attack combo; its state turns
		// Blocked once both attacks are stopped.
		RunUntil(() => StateOf(soldier) == BaseEnemy.eState.Blocked, 10.0f);
		Input.SetKey(KeyCode.W, false);
		Assert.True(Heard("a_armour_fastPreAttack") && Heard("a_preComboAttack"));
		Assert.Equal(2, Count("a_sword_normalSwing"));
		Assert.Equal(2, Count("old_shield_MeleeImpact"));
		// Both swings met the shield, so the player's hit points are still full.
		Assert.Equal(PlayerManager.Player.MaxHitPoints, Get<int>(PlayerManager.Player, "_hitPoints"));

		Forget();
		// Block chance is still 1, yet this swing is not parried and takes the soldier from 3 to 2
		// hit points.
		Press(KeyCode.I);
		Assert.False(Heard("a_sword_parry"));
		Assert.True(Heard("a_armour_lightBladeImpact"));
		Assert.Equal(2, Get<int>(soldier, "_hitPoints"));
	}

	[Fact]
	public void AChargerRunsInShoutingAndSwingsOnArrivalThenTauntsUpToItsLimitBeforeAttacking()
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Combat);
		EnemySoldier soldier = null;
		// Starting 7 m out with charge chance 1, the soldier runs to the centre slot shouting, and
		// its first swing comes on arrival without a preAttack or a taunt.
		Host.Build(() => soldier = Soldier("A", null, new Vector3(0, 0, 7), "_startingBehaviour", BaseEnemy.eBehaviour.Combat, "_rangedAttacksBeforeMoveToMelee", new MinMaxInt(0, 0),
			"chargeInChance", 1f, "tauntChance", 1f, "maxTauntCount", 2, "_meleeAttackCooldown", new MinMaxFloat(0.5f, 0.5f)));
		Forget();
		RunUntil(() => Heard("a_sword_normalSwing"), 10.0f);
		Assert.True(At(soldier, CombatManager.eSlot.Center));
		Assert.True(Heard("a_charge") && Heard("a_armour_RunBase"));
		Assert.False(Heard("a_preAttack") || Heard("a_taunt"));

		Forget();
		// Taunt chance 1 with maxTauntCount 2 gives exactly two taunts before the next preAttack.
		RunUntil(() => Heard("a_preAttack"), 15.0f);
		Assert.Equal(2, Count("a_taunt"));
	}

	[Fact]
	public void AfterItsAttacksASoldierSneaksToTheOpenSlotBesideAndAFallenOneLeavesTheFight()
	{
		NewGame();
		// After one attack A changes position; B holds Right, so the open slot beside Centre is
		// Left. B's 60 s cooldown keeps it from attacking meanwhile.
		EnemySoldier a = Fighter("A", CombatManager.eSlot.Center, "_attacksBeforeChangePos", new MinMaxInt(1, 1), "_meleeAttackCooldown", new MinMaxFloat(0.5f, 0.5f));
		EnemySoldier b = Fighter("B", CombatManager.eSlot.Right, "_meleeAttackCooldown", new MinMaxFloat(60f, 60f));
		// MeleeSlot switches first, and the walk to the slot follows.
		RunUntil(() => a.MeleeSlot == CombatManager.eSlot.Left, 10.0f);
		RunUntil(() => At(a, CombatManager.eSlot.Left), 10.0f);
		Assert.True(Heard("a_armour_changePosition") && Heard("a_armour_lightWalkBase"));

		int killed = PlayerManager.KilledEnemy;
		// Dead is set before the object is destroyed; b == null below waits for Unity's
		// destroyed-object check.
		for (int i = 0; i < 10 && !b.Dead; i++)
		{
			Press(KeyCode.L);
		}
		Assert.True(Heard("b_death") && Heard("b_armour_death") && Heard("b_sword_drops_Dirt"));
		RunUntil(() => b == null, 3.0f);
		// KilledEnemy counts the fallen soldier once.
		Assert.Equal(killed + 1, PlayerManager.KilledEnemy);
	}

	[Fact]
	public void ArrowsFromAfarHitOrMissByChanceThenTheArchersWalkToTheirSlots()
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Combat);
		EnemySoldier a = null;
		EnemySoldier b = null;
		Host.Build(() =>
		{
			// Each soldier fires one arrow before moving to melee; A's hit chance of 1 always hits
			// and B's 0 always misses.
			a = Soldier("A", null, new Vector3(-3, 0, 4), "_startingBehaviour", BaseEnemy.eBehaviour.Combat, "_meleeRegion", CombatManager.eSlot.Left,
				"_rangedAttacksBeforeMoveToMelee", new MinMaxInt(1, 1), "chargeInChance", 0f, "rangeHitChance", 1f);
			b = Soldier("B", null, new Vector3(3, 0, 4), "_startingBehaviour", BaseEnemy.eBehaviour.Combat, "_meleeRegion", CombatManager.eSlot.Right,
				"_rangedAttacksBeforeMoveToMelee", new MinMaxInt(1, 1), "chargeInChance", 0f, "rangeHitChance", 0f);
		});
		Forget();
		RunUntil(() => a.MeleeSlot == CombatManager.eSlot.Left && b.MeleeSlot == CombatManager.eSlot.Right, 20.0f);
		Assert.Equal(2, Count("enemy_bow_Fire"));
		// A second later A's arrow has struck, costing the player 1 hit point, and B's has missed.
		Run(1.0f);
		Assert.Equal(1, Count("leather_armour_rangedImpact"));
		Assert.Equal(PlayerManager.Player.MaxHitPoints - 1, Get<int>(PlayerManager.Player, "_hitPoints"));
		RunUntil(() => At(a, CombatManager.eSlot.Left) && At(b, CombatManager.eSlot.Right), 10.0f);
		Assert.True(Heard("a_armour_WalkBase") && Heard("b_armour_WalkBase"));
	}

	[Fact]
	public void DifficultyScalesTheDamageThePlayerDealsButNeverBelowOne()
	{
		NewGame();
		// Of the 4 hit points, the swing on Easy takes 2; the same swing on Hard still takes 1.
		EnemySoldier soldier = Fighter("A", CombatManager.eSlot.Center, "_startingHitPoints", 4);
		Run(0.5f);
		CombatManager.Instance.Difficulty = CombatManager.Difficulties.Easy;
		Press(KeyCode.I);
		Assert.Equal(2, Get<int>(soldier, "_hitPoints"));
		CombatManager.Instance.Difficulty = CombatManager.Difficulties.Hard;
		Press(KeyCode.I);
		Assert.Equal(1, Get<int>(soldier, "_hitPoints"));
	}

	[Fact]
	public void ASquadHearsAPlayerWalkingNearbyButNotSneakingThenWakesAndPullsThePlayerIntoCombat()
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Locomotion);
		EnemySoldier[] soldiers = null;
		Host.Build(() =>
		{
			GameObject go = Make.Object("Squad", null, new Vector3(7, 0, -4));
			Squad squad = go.AddComponent<Squad>();
			object[] fields = { "_startingBehaviour", BaseEnemy.eBehaviour.Unaware, "_squad", squad, "_rangedAttacksBeforeMoveToMelee", new MinMaxInt(0, 0), "chargeInChance", 0f };
			// A stands at the squad's origin (7, 0, -4) and B 1.5 m further along z; B is then
			// given the right slot.
			soldiers = new EnemySoldier[] { Soldier("A", go.transform, Vector3.zero, fields), Soldier("B", go.transform, new Vector3(0, 0, 1.5f), fields) };
			Make.Set(soldiers[1], "_meleeRegion", CombatManager.eSlot.Right);
			Make.Set(squad, "_squadMembers", soldiers, "_activeOnAware", new GameObject[0], "_playerForceCombatRadius", 6.0f);
		});
		Run(0.5f);
		Assert.True(Heard("a_noise"));
		Assert.False(Heard("b_noise"));

		// Holding Q and S together is the sneaking case: 2.5 s of it brings no discovery.
		Input.SetKey(KeyCode.Q, true);
		Input.SetKey(KeyCode.S, true);
		Run(2.5f);
		Input.SetKey(KeyCode.Q, false);
		Input.SetKey(KeyCode.S, false);
		// Walking on W is heard: no discovery after 1.5 s, and both soldiers discover the player
		// by 2.5 s.
		Input.SetKey(KeyCode.W, true);
		Run(1.5f);
		Assert.False(Heard("a_discover") || Heard("b_discover"));
		Run(1.0f);
		Input.SetKey(KeyCode.W, false);
		Assert.True(Heard("a_discover") && Heard("b_discover"));
		// The player is held still after discovery until combat begins, when DisableMove clears.
		Assert.True(PlayerManager.Player.DisableMove);

		RunUntil(() => PlayerManager.ControlType == ControlType.Combat, 20.0f);
		Assert.False(PlayerManager.Player.DisableMove);
		Assert.Equal(BaseEnemy.eBehaviour.Combat, soldiers[0].Behaviour);
		Assert.Equal(BaseEnemy.eBehaviour.Combat, soldiers[1].Behaviour);
	}

	[Fact]
	public void AnEnemyWithoutASquadSearchesAfterANearArrowAndCallsOutOnceWhenItFindsThePlayer()
	{
		NewGame();
		EnemySoldier lone = null;
		// _arrowNearAwarePct 1.0 makes a single near arrow enough to send the lone soldier
		// searching.
		Host.Build(() => lone = Soldier("Lone", null, new Vector3(-7, 0, -4), "_startingBehaviour", BaseEnemy.eBehaviour.Unaware, "_arrowNearAwarePct", 1.0f));
		Run(0.5f);
		lone.AwareArrowEnterNear();
		Run(8.0f);
		// Over 8 s the found call plays exactly once.
		Assert.Equal(1, Count("lone_found"));
	}

	[Fact]
	public void ReinforcementsKeepTheLivingCountFromTheFarthestFreePointsUntilStopped()
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Combat);
		Reinforcements reinforcements = null;
		Transform near = null;
		Transform far = null;
		Host.Build(() =>
		{
			Reinforcements.SpawnCharacter wave = new Reinforcements.SpawnCharacter();
			wave.CharacterPrefab = Soldier("W", Make.Object("Prefabs", null, Vector3.zero, false).transform, Vector3.zero, "_startingBehaviour", BaseEnemy.eBehaviour.Combat).gameObject;
			// Four soldiers in the wave but at most two alive at once; the prefab sits under an
			// inactive parent, so it does not join the fight itself.
			wave.SpawnCount = 4;
			near = Make.Object("Near", null, new Vector3(0, 0, 4)).transform;
			far = Make.Object("Far", null, new Vector3(3, 0, 6)).transform;
			reinforcements = Make.Add<Reinforcements>(Make.Object("Reinforcements"), "_spawnPositions", new Transform[] { near, far },
				"_spawnCharacters", new Reinforcements.SpawnCharacter[] { wave }, "_maxCharactersAlive", 2, "_startingCharacters", new GameObject[0]);
		});
		Run(Frame);
		GameObject[] alive = Get<GameObject[]>(reinforcements, "_characters");
		// The farthest free point fills first: far (3, 0, 6) goes into slot 0, near (0, 0, 4) into
		// slot 1, and slot 2 stays empty under the cap of 2.
		Assert.Equal(far.position, alive[0].transform.position);
		Assert.Equal(near.position, alive[1].transform.position);
		Assert.Null(alive[2]);

		GameObject first = alive[0];
		Run(0.5f);
		// 3 damage matches the soldier's 3 starting hit points and kills it; a replacement then
		// spawns at the far point, which is free again.
		first.GetComponent<EnemySoldier>().ForceDamage(3);
		RunUntil(() => alive[0] != null && alive[0] != first, 5.0f);
		Assert.Equal(far.position, alive[0].transform.position);
		Assert.False(reinforcements.Complete());

		// Stop ends spawning and removes the living soldiers, after which Complete is true.
		reinforcements.Stop();
		Run(1.0f);
		Assert.True(reinforcements.Complete());
		Assert.True(alive[0] == null && alive[1] == null);
		Assert.DoesNotContain("Exception", Said());
	}
}
