/*
 * Exercises events that move the player, NPCs, movers and enemies under cinema control, timing
 * each move against the simulated clock. Chain builds an EventManager object, lets each test add
 * disabled event components to it, and saves so the chain starts. Each test then runs time forward
 * and checks positions, rotations and the sounds heard. A chain still active is waiting on a move;
 * an inactive one has finished.
 */
using System;
using UnityEngine;
using Xunit;

public class CinemaTests : Game
{
	Transform Player { get { return PlayerManager.Player.transform; } }

	/// <summary>
	/// An event chain built with its events (and what they move), started once a save exists.
	/// </summary>
	GameObject Chain(Action<GameObject> events)
	{
		GameObject chain = null;
		Host.Build(() =>
		{
			chain = Make.Object("Chain");
			Make.Add<EventManager>(chain);
			events(chain);
		});
		// The chain waits for a save before starting, so the save comes right after the build.
		PlatformManager.SaveGame(Scenes.Level);
		return chain;
	}

	/// <summary>
	/// An active empty object at (x, 0, z), used as a destination or teleport target.
	/// </summary>
	static Transform Point(float x, float z)
	{
		return Make.Object("Point", null, new Vector3(x, 0, z)).transform;
	}

	[Fact]
	public void MovePlayerWalksToTheDestinationAndTheChainWaitsThenTeleports()
	{
		Transform teleport = null;
		GameObject chain = Chain(go =>
		{
			teleport = Point(5, 5);
			teleport.rotation = Quaternion.LookRotation(Vector3.back);
			// From the origin to (3, 4) is 5 m, so at 2.5 m/s the walk takes 2 s, and the chain
			// holds back the teleport until it ends.
			Make.AddDisabled<EventMovePlayer>(go, "_destination", Point(3, 4), "_moveSpeed", 2.5f, "_waitTillDestinationReached", true);
			Make.AddDisabled<EventTeleportPlayer>(go, "_teleport", teleport);
		});

		Run(1.0f);
		Assert.True(chain.activeSelf);
		// After 1 s the player is partway along the line toward (3, 4), where x * 4 equals z * 3;
		// facing along it gives a yaw of atan(3 / 4), about 36.87 degrees.
		Assert.InRange(Player.position.x, 0.5f, 2.9f);
		Assert.Equal(Player.position.x * 4, Player.position.z * 3, 3);
		Assert.Equal(36.87, Player.rotation.eulerAngles.y, 1);
		Assert.True(Heard("steps_Walks_Dirt"));

		// By 2.5 s the walk has ended and the teleport has placed the player at (5, 0, 5), facing
		// Vector3.back, a yaw of 180.
		Run(1.5f);
		Assert.False(chain.activeSelf);
		Assert.Equal(teleport.position, Player.position);
		Assert.Equal(180, Player.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void LeavingCinemaControlStopsAWalkTheChainDidNotWaitFor()
	{
		// Without _waitTillDestinationReached the chain finishes at once while the walk toward (0,
		// 4) goes on.
		GameObject chain = Chain(go => Make.AddDisabled<EventMovePlayer>(go, "_destination", Point(0, 4)));
		Run(0.5f);
		Assert.False(chain.activeSelf);
		float z = Player.position.z;
		Assert.True(z > 0.5f);

		// Leaving cinema control and coming back stops the walk, so z stays where it was.
		PlayerManager.SwitchControlType(ControlType.Locomotion);
		PlayerManager.SwitchControlType(ControlType.Cinema);
		Run(1.0f);
		Assert.Equal(z, Player.position.z);
	}

	[Fact]
	public void NpcAndMoverMoveInTurnThenTheNpcComesToThePlayer()
	{
		NPC npc = null;
		Mover cart = null;
		SoundEvent rolling = Make.Sound("cart_rolling", 1.0f, true);
		GameObject chain = Chain(go =>
		{
			npc = Make.Add<NPC>(Make.Object("Guide", null, new Vector3(-3, 0, -12.4f)), "_acceleration", 4.0f,
				"_moveSpeeds", new float[] { 2, 8, 1, 0 }, "_movementSet", Scenes.Movement, "_stepDistance", new float[] { 0.8f, 1.2f, 0.6f, 0 });
			cart = Make.Add<Mover>(Make.Object("Cart", null, new Vector3(3, 0, 0)), "_sound", rolling);
			// The guide runs 16.4 m, from z = -12.4 to z = 4; the chain waits for the run, so the
			// cart stays put meanwhile.
			Make.AddDisabled<EventMoveNPC>(go, "_npc", npc, "_destination", Point(-3, 4), "_moveType", Character.eMoveType.Run, "_waitTillDestinationReached", true);
			Make.AddDisabled<EventMoveMover>(go, "_mover", cart, "_destination", Point(3, 6), "_waitTillDestinationReached", true);
			// The last move brings the guide to the player without smoothing.
			Make.AddDisabled<EventMoveNPCToPlayer>(go, "_npc", npc, "_waitTillDestinationReached", true, "_useSmoothStep", false);
		});

		// The run eases in over its first half and out over its second, and still arrives
		Run(3.0f);
		Assert.InRange(npc.transform.position.z, 1.0f, 2.2f);
		// The cart is still at z = 0 while the run is under way.
		Assert.Equal(0, cart.transform.position.z);
		Assert.True(Heard("steps_Runs_Dirt"));

		Run(2.0f);
		Assert.InRange(npc.transform.position.z, 3.9f, 4.0f);
		Assert.True(Heard("cart_rolling"));

		Run(2.0f);
		// The cart ends exactly at (3, 0, 6), and its looping rolling sound has stopped by then.
		Assert.Equal(new Vector3(3, 0, 6), cart.transform.position);
		Assert.False(SoundManager.IsSoundPlaying(rolling, cart.GetInstanceID()));

		Run(3.0f);
		Assert.False(chain.activeSelf);
		Assert.True(Vector3.Distance(npc.transform.position, Player.position) < 0.1f);
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void EnemyMovesToAnOpenMeleeSlotAndAnotherCannotTakeIt()
	{
		NewGame();
		EnemySoldier[] soldiers = Get<EnemySoldier[]>(UnityEngine.Object.FindObjectOfType<Squad>(), "_squadMembers");
		GameObject chain = Chain(go =>
		{
			// Both soldiers are sent to the same centre slot; the first takes it, and the second
			// is refused with a logged message and stays where it was.
			Make.AddDisabled<EventMoveEnemy>(go, "_enemy", soldiers[0], "_moveMeleeSlot", CombatManager.eSlot.Center, "_moveType", Character.eMoveType.Run);
			Make.AddDisabled<EventMoveEnemy>(go, "_enemy", soldiers[1], "_moveMeleeSlot", CombatManager.eSlot.Center, "_moveType", Character.eMoveType.Run);
		});
		Run(3.0f);
		Assert.True(chain.activeSelf);
		Assert.True(Heard("soldier_armour_RunBase"));

		Run(4.0f);
		// The first soldier stands exactly on Scenes.Slots[2], the slot it was sent to.
		Assert.Equal(Scenes.Slots[2].position, soldiers[0].transform.position);
		Assert.Contains("Slot Center is not open for Soldier B", Said());
		Assert.Equal(new Vector3(1.5f, 0, 14), soldiers[1].transform.position);
		Assert.False(chain.activeSelf);

		// The soldier now beside the player has started a fight: leave it for the next test's fresh start
		PlayerManager.SwitchControlType(ControlType.Cinema);
	}
}
