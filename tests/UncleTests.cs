/*
 * Tests the uncle's tutorial lessons: swing, timing, block and heavy practice. Each lesson counts
 * TutorialHitCount down from two as the player succeeds. Lesson builds the uncle 1.5 units ahead
 * with a separate block collider and an EnemyBlock. It then builds an event object holding the hit
 * counter, optionally preceded by the flag event. Tests change _enemyBlockChance between strikes
 * to force either a parry or a clean hit.
 */
using UnityEngine;
using Xunit;

public class UncleTests : Game
{
	public UncleTests()
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Combat);
		Forget();
	}

	// The uncle before the player, and his lesson: (every flag off, then) count two hits
	Uncle Lesson(BaseEnemy.eBehaviour behaviour, out GameObject lesson, bool silenced = false)
	{
		Uncle uncle = null;
		GameObject events = null;
		Host.Build(() =>
		{
			GameObject go = Make.Object("Uncle", null, new Vector3(0, 0, 1.5f));
			go.transform.rotation = Quaternion.LookRotation(Vector3.back);
			Make.Collider(go, 0.6f, false).center = Vector3.up;
			GameObject block = Make.Object("Block", go.transform);
			Make.Collider(block, 0.9f).center = Vector3.up;
			Transform rig = Make.Object("Rig", go.transform).transform;
			GameObject blade = Make.Object("Blade", rig, new Vector3(0, 1.2f, 0.3f));
			// _startingHitPoints 99 keeps the uncle alive through the practice hits. Block and
			// counter chances start at 0, so the uncle neither parries nor counters until a test
			// raises the block chance.
			uncle = Make.Sounds(Make.Add<Uncle>(go, "soundSourceFeet", go, "soundSourceBody", go, "soundSourceHead", go,
				"armourSet", Make.Asset<Armour>("uncle"), "_movementSet", Scenes.Movement, "voiceSets", new VoiceSet[] { Make.Asset<VoiceSet>("uncle_voice") },
				"_weaponStats", Make.Asset<WeaponMeleeStatsEnemy>("stick"),
				"_enemyWeapon", Make.Add<WeaponMeleeEnemy>(blade, "_rigTransform", rig, "_collider", Make.Collider(blade, 0.25f, true, false), "_mesh", blade.AddComponent<Renderer>()),
				"_startingHitPoints", 99, "_startingBehaviour", behaviour, "_enemyBlockChance", 0.0f, "enemyCounterChance", 0.0f,
				"_comboPatterns", Make.Values(typeof(BaseEnemy), "comboTimes")), "uncle");
			Make.Add<EnemyBlock>(block, "_enemy", uncle);
			events = Make.Object("Lesson");
			Make.Add<EventManager>(events);
			if (silenced)
			{
				Make.AddDisabled<EventSetUncleFlags>(events, "_uncle", uncle);
			}
			// The counter asks for two successes and waits 0.5 s after the last one before moving
			// on.
			Make.AddDisabled<EventStateHitCounter>(events, "_uncle", uncle, "hitCounter", 2, "waitBeforeMovingToNextEvent", 0.5f);
		});
		Run(Frame);
		lesson = events;
		return uncle;
	}

	[Fact]
	public void SwingPracticeCountsHitsAndBlocksWithPraiseAndCallsMisses()
	{
		GameObject lesson;
		Uncle uncle = Lesson(BaseEnemy.eBehaviour.PracticeSwing, out lesson);
		// A straight swing hits, earns praise and takes the count from 2 to 1.
		Press(KeyCode.I, 1.0f);
		Assert.True(Heard("uncle_reactPraise"));
		Assert.Equal(1, uncle.TutorialHitCount);
		// The L press is called out as a miss.
		Press(KeyCode.L, 1.0f);
		Assert.True(Heard("uncle_reactMissed"));
		// With block chance 1 the uncle parries. A block still counts and is praised, so the count
		// reaches 0. Within the 1 s run, after the 0.5 s wait, the lesson object is deactivated.
		Make.Set(uncle, "_enemyBlockChance", 1.0f);
		Forget();
		Press(KeyCode.I, 1.0f);
		Assert.True(Heard("stick_parry") && Heard("uncle_reactPraise"));
		Assert.Equal(0, uncle.TutorialHitCount);
		Assert.False(lesson.activeSelf);
		// A block doesn't mute the misses after it
		Press(KeyCode.L, 1.0f);
		Assert.True(Heard("uncle_reactMissed"));
	}

	[Fact]
	public void FlagsSilenceThePraiseAndTheMissCallsButHitsStillCount()
	{
		// Passing silenced adds the flag event ahead of the counter.
		Uncle uncle = Lesson(BaseEnemy.eBehaviour.PracticeSwing, out _, true);
		Press(KeyCode.I, 1.0f);
		Press(KeyCode.L, 1.0f);
		// The hit still counts and the uncle still reacts to it, but neither praise nor a miss
		// call is heard.
		Assert.Equal(1, uncle.TutorialHitCount);
		Assert.True(Heard("uncle_voice_hitReact"));
		Assert.False(Heard("uncle_reactPraise") || Heard("uncle_reactMissed"));
	}

	[Fact]
	public void TimingPracticeCountsHitsInTheWindUpAndCallsEarlyAndLateOnes()
	{
		Uncle uncle = Lesson(BaseEnemy.eBehaviour.PracticeTiming, out _);
		Make.Set(uncle, "_enemyBlockChance", 1.0f);
		// A swing right as the strike begins, with block chance 1, is parried and called too
		// early.
		uncle.ActionAttack();
		Press(KeyCode.I, 1.0f);
		Assert.True(Heard("stick_parry") && Heard("uncle_reactTooEarly"));
		Make.Set(uncle, "_enemyBlockChance", 0.0f);
		// After waiting 0.5 s into the wind-up, an unblocked hit is praised and counted.
		uncle.ActionAttack();
		Run(0.5f);
		Press(KeyCode.I, 1.5f);
		Assert.True(Heard("uncle_reactPraise"));
		Assert.Equal(1, uncle.TutorialHitCount);
		uncle.ActionAttack();
		// At 2.05 s the uncle's stick swing has already gone. The player's hit is called too late
		// and the count stays at 1.
		Run(2.05f);
		Press(KeyCode.I);
		Assert.True(Heard("stick_normalSwing") && Heard("uncle_reactTooLate"));
		Assert.Equal(1, uncle.TutorialHitCount);
	}

	[Fact]
	public void BlockPracticeCountsBlockedStrikesAndAsksForTheShieldWhenHit()
	{
		Uncle uncle = Lesson(BaseEnemy.eBehaviour.PracticeBlock, out _);
		// With W held through the strike, the shield takes it, and that counts as a success.
		Input.SetKey(KeyCode.W, true);
		uncle.ActionAttack();
		Run(4.2f);
		Input.SetKey(KeyCode.W, false);
		Assert.True(Heard("old_shield_MeleeImpact_LightBlade") && Heard("uncle_reactPraise"));
		Assert.Equal(1, uncle.TutorialHitCount);
		// Without the shield, the strike hurts the player. Both the uncle and the narrator ask for
		// the shield, and the count stays at 1.
		uncle.ActionAttack();
		Run(3.0f);
		Assert.True(Heard("player_voice_hitReact") && Heard("uncle_reactRaiseShield") && Heard("uncle_reactRaiseShieldNarrator"));
		Assert.Equal(1, uncle.TutorialHitCount);
	}

	[Fact]
	public void HeavyPracticeCountsOnlyHeavyHits()
	{
		Uncle uncle = Lesson(BaseEnemy.eBehaviour.PracticeHeavyAttackStanding, out _);
		// A light hit leaves the count at 2 and earns no praise.
		Press(KeyCode.I, 1.0f);
		Assert.False(Heard("uncle_reactPraise"));
		Assert.Equal(2, uncle.TutorialHitCount);
		// A 1.6 s hold is a full charge, so the heavy hit is praised and counted.
		Hold(KeyCode.K, 1.6f);
		Press(KeyCode.I);
		Assert.True(Heard("uncle_reactPraise"));
		Assert.Equal(1, uncle.TutorialHitCount);
	}
}
