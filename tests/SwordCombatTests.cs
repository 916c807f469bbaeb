/*
 * Tests the player's melee combat against a foe built in code. The tests cover swings, effort and
 * exhaustion, the heavy charge, shield blocks, the hit meter and the foe's killing strike. The
 * constructor starts a new game and switches to combat control for every test. Foe places an
 * EnemySoldier 1.5 units down the z axis, turned to face -z. Outcomes are checked through the
 * sound event names heard, which start with the asset names passed to Make, and through the
 * private _hitPoints field read by name.
 */
using UnityEngine;
using Xunit;

public class SwordCombatTests : Game
{
	readonly Player _player;

	public SwordCombatTests()
	{
		NewGame();
		_player = PlayerManager.Player;
		PlayerManager.SwitchControlType(ControlType.Combat);
		Forget();
	}

	// A foe in the centre slot, facing the player, who strikes only when told
	EnemySoldier Foe(int hitPoints = 3)
	{
		EnemySoldier foe = null;
		Host.Build(() =>
		{
			GameObject go = Make.Object("Foe", null, new Vector3(0, 0, 1.5f));
			go.transform.rotation = Quaternion.LookRotation(Vector3.back);
			Make.Collider(go, 0.6f, false).center = Vector3.up;
			Transform rig = Make.Object("Rig", go.transform).transform;
			GameObject blade = Make.Object("Blade", rig, new Vector3(0, 1.2f, 0.3f));
			// heavyBaseDamage 10 on the foe's sword is the damage behind its strike in
			// AFoesStrikeKillsThePlayer. The starting hit points default to 3 unless a test passes
			// more.
			foe = Make.Add<EnemySoldier>(go, "soundSourceFeet", go, "soundSourceBody", go, "soundSourceHead", go,
				"armourSet", Make.Asset<Armour>("foe"), "_movementSet", Scenes.Movement, "voiceSets", new VoiceSet[] { Make.Asset<VoiceSet>("foe_voice") },
				"_weaponStats", Make.Asset<WeaponMeleeStatsEnemy>("foe_sword", "heavyBaseDamage", 10),
				"_enemyWeapon", Make.Add<WeaponMeleeEnemy>(blade, "_rigTransform", rig, "_collider", Make.Collider(blade, 0.25f, true, false), "_mesh", blade.AddComponent<Renderer>()),
				"_startingHitPoints", hitPoints, "_startingBehaviour", BaseEnemy.eBehaviour.Cinema, "_comboPatterns", Make.Values(typeof(BaseEnemy), "comboTimes"));
		});
		// One frame lets the new components start before the foe is used.
		Run(Frame);
		return foe;
	}

	int HitPoints(Character character)
	{
		return Get<int>(character, "_hitPoints");
	}

	[Fact]
	public void TheSwordSwingsWhereTheStickPointsAndHitsTheFoeInFront()
	{
		EnemySoldier foe = Foe();
		Press(KeyCode.I, 0.6f);
		Assert.True(Heard("rusty_sword_swing_EffortNone") && Heard("player_voice_effort_EffortNone"));
		Assert.True(Heard("foe_lightBladeImpact") && Heard("foe_voice_hitReact"));
		Assert.Equal(2, HitPoints(foe));
		// Holding L turns the weapon rig to yaw 90. Nothing done with L may hit the foe straight
		// ahead, so its hit points stay at 2.
		Input.SetKey(KeyCode.L, true);
		Run(0.2f);
		Assert.Equal(90.0f, Get<Transform>(_player.PlayerWeapon, "_rigTransform").rotation.eulerAngles.y, 1);
		Input.SetKey(KeyCode.L, false);
		Run(0.5f);
		Assert.Equal(2, HitPoints(foe));
	}

	[Fact]
	public void QuickSwingsRiseInEffortUntilThePlayerIsExhausted()
	{
		for (int i = 0; i < 180 && !_player.Exhausted; i++)
		{
			Input.SetKey(KeyCode.I, i % 2 == 0);
			Run(Frame);
		}
		Assert.True(Heard("player_voice_effort_EffortLow") && Heard("player_voice_effort_EffortMedium") && Heard("player_voice_effort_EffortHigh"));
		Assert.True(_player.Exhausted && Heard("player_voice_exhausted"));
		Forget();
		// While exhausted, a press makes no swing. After 4 s of rest, swinging works again.
		Press(KeyCode.I);
		Assert.False(Heard("rusty_sword_swing"));
		Run(4.0f);
		Press(KeyCode.I);
		Assert.True(Heard("rusty_sword_swing"));
	}

	[Fact]
	public void OnlyAFullChargeMakesAHeavySwing()
	{
		EnemySoldier foe = Foe();
		// A 1 s hold of K winds up but is not a full charge, so the swing stays light and costs
		// one point.
		Hold(KeyCode.K, 1.0f);
		Press(KeyCode.I, 1.0f);
		Assert.True(Heard("player_voice_heavyWindup") && Heard("foe_lightBladeImpact"));
		Assert.False(Heard("rusty_sword_heavyCharged"));
		Assert.Equal(2, HitPoints(foe));
		// A 1.6 s hold plays the charged sound, and the heavy swing then takes the 2 remaining
		// points.
		Hold(KeyCode.K, 1.6f);
		Assert.True(Heard("rusty_sword_heavyCharged"));
		Press(KeyCode.I);
		Assert.True(Heard("player_voice_heavyAttack") && Heard("foe_heavyBladeImpact"));
		Assert.Equal(0, HitPoints(foe));
	}

	[Fact]
	public void TheShieldTurnsWithTheStickAndBlocksTheFoe()
	{
		EnemySoldier foe = Foe();
		// Holding D raises the shield and turns its rig to yaw 90. Releasing D lowers it.
		Input.SetKey(KeyCode.D, true);
		Run(0.2f);
		Assert.True(_player.Shield.ShieldRaised && Heard("old_shield_RaiseShield"));
		Assert.Equal(90.0f, Get<Transform>(_player.Shield, "_rigTransform").rotation.eulerAngles.y, 1);
		Input.SetKey(KeyCode.D, false);
		Run(0.2f);
		Assert.True(!_player.Shield.ShieldRaised && Heard("old_shield_LowerShield"));
		Input.SetKey(KeyCode.W, true);
		foe.ActionAttack();
		Press(KeyCode.I, 3.0f);
		Assert.False(Heard("rusty_sword_swing"));
		Assert.True(Heard("foe_sword_normalSwing") && Heard("old_shield_MeleeImpact_LightBlade"));
		Assert.Equal(_player.MaxHitPoints, HitPoints(_player));
	}

	[Fact]
	public void AFullHitMeterLightsTheSwordOrBurstsFire()
	{
		// The foe starts at 20 hit points. After M and three swings the meter is full. F and one
		// more swing must leave the foe at 15.
		EnemySoldier foe = Foe(20);
		foe.ActionMoveToPos(CombatManager.eSlot.Center, Character.eMoveType.Walk);
		Press(KeyCode.M);
		for (int i = 0; i < 3; i++)
		{
			Press(KeyCode.I, 0.6f);
		}
		Assert.True(Heard("player_hitMeterFullAudio"));
		Press(KeyCode.F);
		Press(KeyCode.I, 0.6f);
		Assert.Equal(15, HitPoints(foe));
		Press(KeyCode.I, 0.6f);
		Press(KeyCode.I, 0.6f);
		Input.SetKey(KeyCode.W, true);
		Run(0.2f);
		// This F is pressed with W held and is heard as a fire burst. Together with the two swings
		// before it, the burst must bring the foe to 8.
		Press(KeyCode.F);
		Assert.True(Heard("player_fireBurstAudio"));
		Assert.Equal(8, HitPoints(foe));
	}

	[Fact]
	public void AFoesStrikeKillsThePlayer()
	{
		// A single strike from the foe must kill the player. The death must play its armour,
		// voice, dropped sword and footstep sounds without any exception logged.
		Foe().ActionAttack();
		Run(3.0f);
		Assert.True(_player.Dead && Heard("leather_armour_heavyBladeImpact") && Heard("player_voice_death"));
		Assert.True(Heard("rusty_sword_drops_Dirt") && Heard("leather_armour_death") && Heard("steps_Deaths_Dirt"));
		Assert.DoesNotContain("Exception", Said());
	}
}
