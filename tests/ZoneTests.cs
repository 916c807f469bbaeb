/*
 * Tests scene triggers driven by the player's own movement. The cases are an event chain waiting
 * for a zone, triggers that enable or disable objects, an enabler bound to an input action, and
 * damage triggers. Walk switches to locomotion and holds forward. Trigger places a 1-unit collider
 * on the z axis, so a trigger's z value decides how long the player must walk to reach it.
 */
using UnityEngine;
using Xunit;

public class ZoneTests : Game
{
	Player Player { get { return PlayerManager.Player; } }

	int HitPoints { get { return Get<int>(Player, "_hitPoints"); } }

	void Walk(float seconds)
	{
		PlayerManager.SwitchControlType(ControlType.Locomotion);
		Hold(KeyCode.W, seconds);
	}

	static GameObject Trigger(string name, float z)
	{
		GameObject go = Make.Object(name, null, new Vector3(0, 0, z));
		Make.Collider(go, 1.0f);
		return go;
	}

	[Fact]
	public void WalkingIntoTheCheckedZoneMovesTheChainOn()
	{
		GameObject chain = null;
		Host.Build(() =>
		{
			GameObject clearing = Make.Object("Clearing", null, new Vector3(0, 0, 5));
			chain = Make.Object("Chain");
			Make.Add<EventManager>(chain);
			Make.AddDisabled<EventTriggerCheck>(chain, "_zoneToCheck", Make.Add<Zone>(clearing, "_collider", Make.Collider(clearing, 1.5f, true, false)));
			// The coin event follows the zone check in the chain, so the coin is given only after
			// the clearing is entered.
			Make.AddDisabled<EventGiveCoin>(chain, "_coin", 5);
		});
		PlatformManager.SaveGame(Scenes.Level);
		int coin = Player.Coin;

		// Half a second of walking does not reach the clearing at z 5, so the chain is still
		// active. After the second half second the check completes, 5 coins are added and the
		// chain deactivates.
		Walk(0.5f);
		Assert.True(chain.activeSelf);
		Walk(0.5f);
		Assert.Contains("EventTriggerCheck is DONE", Said());
		Assert.Equal(coin + 5, Player.Coin);
		Assert.False(chain.activeSelf);
	}

	[Fact]
	public void TriggersEnableOrDisableObjectsForThePlayerOnlyAndOnceUnlessRepeating()
	{
		GameObject lamp = null, gate = null, rock = null;
		Host.Build(() =>
		{
			lamp = Make.Object("Lamp", null, Vector3.zero, false);
			gate = Make.Object("Gate");
			// With _repeating false, the lamp trigger fires once only.
			Make.Add<EnableObjectsTrigger>(Trigger("LampTrigger", 4), "_objects", new[] { lamp }, "_repeating", false);
			Make.Add<EnableObjectsTrigger>(Trigger("GateTrigger", 8), "_objects", new[] { gate },
				"_action", Make.EnumValue(typeof(EnableObjectsTrigger), "eAction", "Disable"));
			rock = Make.Object("Rock", null, new Vector3(0, 0, 20));
			Make.Collider(rock, 0.5f, false);
		});
		// The rock is moved into the lamp trigger but must not enable the lamp, because only the
		// player counts.
		rock.transform.position = new Vector3(0, 0, 4);
		Run(0.2f);
		Assert.False(lamp.activeSelf);

		Walk(1.2f);
		Assert.True(lamp.activeSelf);
		// The lamp is switched off by hand. Walking on reaches the gate trigger at z 8, which
		// disables the gate.
		lamp.SetActive(false);
		Walk(1.5f);
		Assert.False(gate.activeSelf);

		// After teleporting back to the start and walking past both triggers again, the lamp stays
		// off because it fired once. The gate is off again because its trigger repeats.
		gate.SetActive(true);
		Player.Teleport(Vector3.zero, Quaternion.identity);
		Walk(3.0f);
		Assert.False(lamp.activeSelf);
		Assert.False(gate.activeSelf);
	}

	[Fact]
	public void ObjectsAppearOnTheInputAction()
	{
		GameObject lamp = null;
		Host.Build(() =>
		{
			lamp = Make.Object("Lamp", null, Vector3.zero, false);
			Make.Add<EnableObjectsOnInput>(Make.Object("Switch"), "_inputAction", "Magic", "_objects", new[] { lamp });
		});
		// Q is not the Magic action, so the lamp stays hidden until F is pressed.
		Press(KeyCode.Q);
		Assert.False(lamp.activeSelf);
		Press(KeyCode.F);
		Assert.True(lamp.activeSelf);
	}

	[Fact]
	public void DamageTriggerHurtsOnEntryAndEachIntervalUntilLeftOrOnlyOnce()
	{
		GameObject once = null;
		Host.Build(() =>
		{
			// The thorns at z 3 deal 1 point on entry and again every 1.0 s while the player
			// stays. The trap at z 7 is not continuous, so it deals its point only once.
			Make.Add<DamageTrigger>(Trigger("Thorns", 3), "_damage", 1, "_interval", 1.0f);
			once = Trigger("Trap", 7);
			Make.Add<DamageTrigger>(once, "_damage", 1, "_continuous", false);
		});
		int hitPoints = HitPoints;

		Walk(0.6f);
		Assert.Equal(hitPoints - 1, HitPoints);
		Assert.True(Heard("player_voice_hitReact"));
		// Cinema control stops the walk and leaves the player inside the thorns, so the next
		// second brings a second tick.
		PlayerManager.SwitchControlType(ControlType.Cinema);
		Run(1.0f);
		Assert.Equal(hitPoints - 2, HitPoints);

		// Walking on leaves the thorns and enters the trap. The trap deals its single point, and
		// its object ends up inactive.
		Walk(1.2f);
		Run(1.5f);
		Assert.Equal(hitPoints - 3, HitPoints);
		Assert.False(once.activeSelf);
	}
}
