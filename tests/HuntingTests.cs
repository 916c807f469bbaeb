using System.Linq;
using UnityEngine;
using Xunit;

public class HuntingTests : Game
{
	Player Player { get { return PlayerManager.Player; } }

	EnemySoldier SoldierA { get { return Get<EnemySoldier[]>(Object.FindObjectOfType<Squad>(), "_squadMembers")[0]; } }

	bool ArrowsFree { get { return Get<WeaponProjectile[]>(Manager<ProjectileManager>.Instance, "arrows").All(a => !a.inUse && a.transform.position.y == -100); } }

	void Hunt(float x)
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Hunting);
		Player.Teleport(new Vector3(x, 0, 0), Quaternion.identity);
		Forget();
	}

	[Fact]
	public void DrawnArrowHitsAnUnawareEnemyWhoThenSearchesAndFindsThePlayer()
	{
		Hunt(-1.5f);
		UnityEngine.Input.SetKey(KeyCode.Space, true);
		Run(0.5f);
		Assert.Single(Said().Split('\n'), l => l.Contains("hunting_bow_Draw"));
		Assert.False(Heard("hunting_bow_Fire"));

		UnityEngine.Input.SetKey(KeyCode.Space, false);
		Run(1.2f);
		Assert.True(Heard("hunting_bow_Fire") && Heard("hunting_bow_Flight"));
		Assert.True(Heard("soldier_armour_rangedImpact") && Heard("soldier_a_voice_rangedReact"));
		Assert.Equal(2, Get<int>(SoldierA, "_hitPoints"));
		Assert.True(ArrowsFree);

		Run(6.0f);
		Assert.True(Heard("soldier_a_voice_search") && Heard("soldier_a_voice_found"));
		Assert.True(Player.DisableMove);
		Assert.DoesNotContain("Exception", Said());

		// Both fall before they reach the player: the player is free to walk on
		foreach (EnemySoldier soldier in Get<EnemySoldier[]>(Object.FindObjectOfType<Squad>(), "_squadMembers"))
		{
			soldier.ForceDamage(3);
		}
		Run(3.0f);
		Assert.False(Player.DisableMove);
		Assert.Equal(ControlType.Locomotion, PlayerManager.ControlType);
	}

	[Fact]
	public void ArrowPassingUnawareEnemiesAlertsThemAndTheBowReloadsAndAimsWithTheStick()
	{
		Hunt(0);
		Hold(KeyCode.Space, 0.2f);
		Hold(KeyCode.Space, 0.2f);
		Assert.Single(Said().Split('\n'), l => l.Contains("hunting_bow_Draw"));

		Run(3.0f);
		Assert.Equal(2, PlayerManager.AwareArrowNear);
		Assert.Equal(2, PlayerManager.AwareArrowFar);
		Assert.Equal(2, PlayerManager.AwareArrowExitFar);
		Assert.False(Heard("soldier_armour_rangedImpact"));
		Assert.True(ArrowsFree);

		UnityEngine.Input.SetKey(KeyCode.L, true);
		Hold(KeyCode.Space, 0.2f);
		Run(0.3f);
		WeaponProjectile arrow = Get<WeaponProjectile[]>(Manager<ProjectileManager>.Instance, "arrows").Single(a => a.inUse);
		Assert.True(arrow.transform.position.x > 3 && Mathf.Abs(arrow.transform.position.z) < 0.1f);
	}

	[Fact]
	public void RaisedShieldStopsEnemyArrowsThatOtherwiseWoundThePlayer()
	{
		NewGame();
		PlayerManager.SwitchControlType(ControlType.Combat);
		int hitPoints = Get<int>(Player, "_hitPoints");
		UnityEngine.Input.SetKey(KeyCode.W, true);
		Run(0.2f);
		ProjectileManager.ShootProjectile(new Vector3(0, 1.5f, 6), Quaternion.LookRotation(Vector3.back), SoldierA, Scenes.EnemyBow);
		Run(1.0f);
		Assert.True(Heard("old_shield_RangedImpact"));
		Assert.Equal(hitPoints, Get<int>(Player, "_hitPoints"));
		Assert.True(ArrowsFree);

		UnityEngine.Input.SetKey(KeyCode.W, false);
		Run(0.2f);
		Forget();
		ProjectileManager.ShootProjectile(new Vector3(0, 1.5f, 6), Quaternion.LookRotation(Vector3.back), SoldierA, Scenes.EnemyBow, false);
		Run(1.0f);
		Assert.False(Heard("leather_armour_rangedImpact"));
		ProjectileManager.ShootProjectile(new Vector3(0, 1.5f, 6), Quaternion.LookRotation(Vector3.back), SoldierA, Scenes.EnemyBow);
		Run(1.0f);
		Assert.True(Heard("leather_armour_rangedImpact") && Heard("player_voice_rangedReact"));
		Assert.True(Get<int>(Player, "_hitPoints") < hitPoints);

		// Leave the fight, so the next test's fresh start doesn't end it
		PlayerManager.SwitchControlType(ControlType.Locomotion);
	}

	[Fact]
	public void AnArrowInFlightIsRecalledWhenTheLevelLoads()
	{
		Hunt(-1.5f);
		Hold(KeyCode.Space, 0.2f);
		Run(0.1f);
		Assert.True(Heard("hunting_bow_Fire"));
		SceneController.Reload();
		Run(2.0f);
		Assert.True(ArrowsFree);
		Assert.False(Heard("soldier_armour_rangedImpact"));
	}
}
