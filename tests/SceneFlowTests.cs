/*
 * Follows scene transitions through three cases: a scene-end event that saves and swaps music, a
 * death followed by the premonition reload, and which objects survive a level load. Tests build
 * scene objects inside Host.Build, advance time with Run and assert on SceneController,
 * MusicManager and the sounds heard. The lengths passed to Run are part of what is checked,
 * because music must finish fading out before the next track starts and the next scene loads.
 */
using UnityEngine;
using Xunit;

public class SceneFlowTests : Game
{
	[Fact]
	public void MusicFadesOutBeforeTheNextPlaysOnNewGameSceneEndAndDeath()
	{
		NewGame();
		Assert.True(Heard("music_adventure01"));
		Forget();

		// The scene end saves, fades the adventure music out, then plays victory in the main menu
		GameObject end = null;
		Host.Build(() =>
		{
			end = Make.Object("End");
			Make.Add<EventManager>(end);
			// The scene end is added disabled. The scene to load and the music transition to play
			// there are set through its private fields.
			Make.AddDisabled<EventSceneEnd>(end, "newSceneToLoad", Scenes.MainMenu, "_transitionMusic", MusicTransitionList.Victory);
		});
		// At 0.3 s the adventure music is still fading, so neither the scene change nor the
		// victory music may have happened yet.
		Run(0.3f);
		Assert.False(MusicManager.TransitionOutComplete);
		Assert.Equal(Scenes.Level, SceneController.CurrentLevel);
		Assert.False(Heard("music_victory"));
		// By 1.8 s in total the fade is complete, victory plays, the main menu is loaded and the
		// save records the main menu as its level.
		Run(1.5f);
		Assert.True(MusicManager.TransitionOutComplete);
		Assert.True(Heard("music_victory"));
		Assert.Equal(Scenes.MainMenu, SceneController.CurrentLevel);
		Assert.Equal(Scenes.MainMenu, PlatformManager.SaveDataLevel);

		// None is silence; a level load doesn't stop music
		MusicManager.StartTransition(MusicTransitionList.None);
		Run(1.5f);
		// Combat music starts after the 1.5 s silence. The load follows 0.2 s later, and the music
		// must still be playing under MusicManager's own instance id afterwards.
		MusicManager.StartTransition(MusicTransitionList.Combat01);
		Run(0.2f);
		SceneController.LoadScene(Scenes.MainMenu);
		Run(0.5f);
		Assert.True(Heard("music_combat01"));
		// _music is indexed by the MusicTransitionList value, so the entry at Combat01 is the
		// combat sound event.
		Assert.True(SoundManager.IsSoundPlaying(Get<SoundEvent[]>(MusicManager.Instance, "_music")[(int)MusicTransitionList.Combat01], MusicManager.Instance.GetInstanceID()));
	}

	[Fact]
	public void LevelLoadsResetThePlayerAndADeathReloadsTheLevelAsAPremonition()
	{
		int loading = 0, loaded = 0;
		// The counters are attached before NewGame, so its single load shows up once in each
		// event.
		SceneController.OnLevelLoading += () => loading++;
		SceneController.OnLevelLoaded += () => loaded++;
		NewGame();
		Assert.Equal(1, loading);
		Assert.Equal(1, loaded);
		Assert.False(GameManager.UsePremonition);
		Assert.True(Heard("narrator_the_vale_at_dawn"));

		// Death: the player falls, the death music plays, the level reloads as a premonition
		Player player = PlayerManager.Player;
		player.ForceDamage(100);
		Assert.True(player.Dead);
		Forget();
		// Five seconds cover the death music and the reload. The reload counts as the second
		// loading and revives the same Player object in cinema control.
		Run(5.0f);
		Assert.True(Heard("music_death"));
		Assert.Equal(2, loading);
		Assert.False(player.Dead);
		Assert.Equal(ControlType.Cinema, PlayerManager.ControlType);
		Assert.True(GameManager.UsePremonition);
		// On this load the premonition narration replaces the dawn narration.
		Assert.True(Heard("narrator_a_premonition_of_the_ambush"));
		Assert.False(Heard("narrator_the_vale_at_dawn"));

		// The premonition is used by that one load only
		SceneController.Reload();
		Run(1.0f);
		Assert.False(GameManager.UsePremonition);
		Assert.Equal(Scenes.Level, SceneController.CurrentLevel);
	}

	[Fact]
	public void PersistentCamerasStayOnceAndSceneObjectsReport()
	{
		MainCamera first = null, second = null;
		NeverDie firstControls = null, secondControls = null;
		LocationName location = null;
		Host.Build(() =>
		{
			first = Make.Add<MainCamera>(Make.Object("Camera A"));
			second = Make.Add<MainCamera>(Make.Object("Camera B"));
			location = Make.Add<LocationName>(Make.Object("Old Mill"));
			firstControls = Make.Add<NeverDie>(Make.Object("HRTF A"));
			secondControls = Make.Add<NeverDie>(Make.Object("HRTF B"));
			Make.Add<SceneTest>(Make.Object("SceneTest"));
		});
		Run(Frame * 2);
		Assert.Equal("Old Mill", location.locationName);
		// The text checked is what the SceneTest object is expected to log about the main menu
		// scene.
		Assert.Contains("MainMenu (Loaded, Clean,  in build)", Said());
		SceneController.LoadScene(Scenes.Level);
		Run(Frame * 2);
		// After the load, the first MainCamera and the first NeverDie remain, while the duplicates
		// and the scene-bound location object are gone. Unity's overloaded == makes destroyed
		// objects compare equal to null, which is why these checks use explicit comparisons.
		Assert.True(first != null);
		Assert.True(second == null);
		Assert.True(firstControls != null);
		Assert.True(secondControls == null);
		Assert.True(location == null);
	}
}
