using UnityEngine;
using Xunit;

public class ExplorationTests : Game
{
	readonly Player _player;

	public ExplorationTests()
	{
		NewGame();
		_player = PlayerManager.Player;
		PlayerManager.SwitchControlType(ControlType.Locomotion);
		Forget();
	}

	[Fact]
	public void WalkingStepsTurningScuffsAndTheHeadFollows()
	{
		MoveWithPlayer lantern = null;
		Host.Build(() => lantern = Make.Add<MoveWithPlayer>(Make.Object("Lantern"), "_playerSource", Player.eSoundSources.FrontLeft));
		Hold(KeyCode.W, 1.0f);
		Assert.True(Heard("leather_armour_WalkBase") && Heard("steps_Walks_Dirt"));
		Assert.InRange(_player.transform.position.z, 3.0f, 4.0f);
		Hold(KeyCode.D, 0.5f);
		Assert.True(Heard("leather_armour_TurnBase") && Heard("steps_Turns_Dirt"));
		Assert.InRange(_player.transform.rotation.eulerAngles.y, 30.0f, 40.0f);
		Assert.Equal(_player.SoundSource(Player.eSoundSources.HeadNoLook).position, CameraManager.HeadMove.position);
		Assert.Equal(CameraManager.HeadLook.position, _player.Head.position);
		Assert.Equal(_player.SoundSource(Player.eSoundSources.FrontLeft).position, lantern.transform.position);
	}

	[Fact]
	public void SneakingStepsLightlyOnTheGroundUnderfootInTheArmourWorn()
	{
		Host.Build(() => Make.Collider(Make.Add<LocationTypeTrigger>(Make.Object("Planks"), "_locationType", LocationType.Wood).gameObject, 1.5f));
		_player.GiveItem(Make.Asset<Armour>("plate"));
		Input.SetKey(KeyCode.Q, true);
		Hold(KeyCode.W, 0.5f);
		Input.SetKey(KeyCode.Q, false);
		Assert.True(Heard("plate_lightWalkBase") && Heard("steps_lightWalks_Wood"));
		Assert.False(Heard("steps_Walks"));
		Assert.InRange(_player.transform.position.z, 1.2f, 1.6f);
		Forget();
		Hold(KeyCode.W, 0.5f);
		Assert.True(Heard("plate_WalkBase") && Heard("steps_Walks_Dirt"));

		// The sneak key alone does not walk
		Vector3 standing = _player.transform.position;
		Hold(KeyCode.Q, 0.5f);
		Assert.Equal(standing, _player.transform.position);
	}

	[Fact]
	public void AWallStopsThePlayerWithOneBumpWhileHePushes()
	{
		Host.Build(() =>
		{
			GameObject fence = Make.Object("Fence", null, new Vector3(0, 1, 2));
			fence.layer = 8;
			Make.Collider(fence, 0.5f, false);
			Make.Add<Boundary>(fence, "_surface", Boundary.eSurface.Stone);
		});
		Hold(KeyCode.W, 1.5f);
		Assert.InRange(_player.transform.position.z, 0.5f, 0.8f);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Said(), "steps_HitWalls_Stone"));
		Assert.True(Heard("player_voice_boundaryHit"));
	}

	[Fact]
	public void TheCursorLocksOnAClickAndFreesOnEscape()
	{
		Host.Build(() => Make.Object("Cursor").AddComponent<CursorController>());
		Input.SetMouseButton(0, true);
		Run(0.1f);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Input.SetMouseButton(0, false);
		Press(KeyCode.Escape);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}
}
