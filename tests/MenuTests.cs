/*
 * Drives the main menu and the pause menu end to end through simulated key presses. After each
 * press the test runs game time, then asserts on manager state and on which sound events were
 * heard. The first test checks the start-up state before any input. The others engage the menu
 * with Return, walk its list with the arrow keys and confirm with Return, so the number of down
 * presses is what picks a button. Private fields are read by name through Get, so renaming them
 * breaks these tests.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void TheGameStartsItsManagersOnPcWithoutDrmAndOpensTheMainMenu()
	{
		// _platform is the platform chosen at start. The checks below require it to be the PC
		// no-DRM one and to be active.
		Platform platform = Get<Platform>(PlatformManager.Instance, "_platform");
		Assert.IsType<PlatformPC_NoDRM>(platform);
		Assert.True(platform.gameObject.activeSelf);
		// Each entry in _platforms must be active exactly when it is the chosen one, so a second
		// active platform fails here.
		Assert.All(Get<Platform[]>(PlatformManager.Instance, "_platforms"), p => Assert.Equal(p == platform, p.gameObject.activeSelf));
		Assert.NotNull(CombatManager.Instance);
		Assert.NotNull(ProjectileManager.Instance);
		Assert.NotNull(CameraManager.HeadMove);
		Assert.NotNull(MenuPause.Instance);
		Assert.NotNull(MusicManager.Instance);
		Assert.Equal(Scenes.MainMenu, SceneController.CurrentLevel);
		Assert.Equal(ControlType.Cinema, PlayerManager.ControlType);
		Assert.True(GameManager.InMenu);
		Assert.True(Heard("opening_press_enter_to_begin"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void EngagingLoadsTheSaveAnnouncesTheListAndNewGameSavesAndLoadsTheFirstLevel()
	{
		// Return engages the menu from the opening prompt and puts input into keyboard mode. The
		// time after the press lets the menu announcement and the up/down prompt play before they
		// are checked.
		Press(KeyCode.Return, 4.0f);
		Assert.True(Heard("menu_main"));
		Assert.True(Heard("prompt_use_up_down"));
		Assert.True(GameManager.KeyboardEngaged);

		// No save yet: continue is hidden, so down goes from new game to difficulty
		Press(KeyCode.DownArrow, 1.0f);
		Assert.True(Heard("prompt_difficulty"));
		// Forgetting here makes the next checks see only what the up press announced.
		Forget();
		Press(KeyCode.UpArrow, 1.5f);
		Assert.True(Heard("prompt_new_game"));
		Assert.True(Heard("prompt_press_confirm"));

		// Confirming new game must play the click, start the adventure music, load the level and
		// write a save that names that level, all before the game leaves the menu.
		Press(KeyCode.Return, 4.0f);
		Assert.True(Heard("menu_click"));
		Assert.True(Heard("music_adventure01"));
		Assert.Equal(Scenes.Level, SceneController.CurrentLevel);
		Assert.True(PlatformManager.SaveDataExists);
		Assert.Equal(Scenes.Level, PlatformManager.SaveDataLevel);
		Assert.False(GameManager.InMenu);
		// The narration is heard in its keyboard variant because the menu was engaged from the
		// keyboard.
		Assert.True(Heard("narrator_the_vale_at_dawn_keyboard"));
	}

	[Fact]
	public void ContinueIsOfferedWithASaveAndLoadsTheSavedLevel()
	{
		// NewGame leaves a save behind. LoadMainMenu then returns to the menu, where continue is
		// offered because of that save.
		NewGame();
		GameManager.LoadMainMenu();
		Run(1.0f);
		Forget();
		Press(KeyCode.Return, 4.0f);
		// With a save present, the first down press from new game lands on continue rather than on
		// difficulty.
		Press(KeyCode.DownArrow, 1.0f);
		Assert.True(Heard("prompt_continue"));
		Press(KeyCode.Return, 4.0f);
		Assert.Equal(Scenes.Level, SceneController.CurrentLevel);
	}

	[Fact]
	public void SubmenusSetDifficultyAndControlsThenReturnToTheMainList()
	{
		Press(KeyCode.Return, 4.0f);
		// No save exists in this test, so one down reaches difficulty and Return opens its
		// submenu.
		Press(KeyCode.DownArrow, 1.0f);
		Forget();
		Press(KeyCode.Return, 3.0f);
		Assert.True(Heard("menu_difficulty"));
		// Two down presses from the submenu's starting entry reach hard.
		Press(KeyCode.DownArrow, 1.0f);
		Press(KeyCode.DownArrow, 1.0f);
		Press(KeyCode.Return, 3.0f);
		Assert.Equal(CombatManager.Difficulties.Hard, CombatManager.Instance.Difficulty);
		Assert.True(Heard("confirm_difficulty_hard"));
		// Choosing an entry applies it, confirms it aloud and returns to the main list, which
		// announces itself again.
		Assert.True(Heard("menu_main"));

		// Back on the main list, from its first button: down to controls, choose the controller
		Forget();
		Press(KeyCode.DownArrow, 1.0f);
		Press(KeyCode.DownArrow, 1.0f);
		Press(KeyCode.Return, 3.0f);
		Assert.True(Heard("menu_controls"));
		// One down in the controls submenu reaches the controller entry. Choosing it clears
		// KeyboardEngaged even though keys are still being pressed.
		Press(KeyCode.DownArrow, 1.0f);
		Press(KeyCode.Return, 3.0f);
		Assert.False(GameManager.KeyboardEngaged);
		Assert.True(Heard("confirm_controller_set"));

		// Cancel leaves a submenu without choosing
		Press(KeyCode.DownArrow, 1.0f);
		// After the controller choice, the main list restarts at its first button, so this down
		// and Return reopen the difficulty submenu.
		Press(KeyCode.Return, 3.0f);
		Forget();
		// Backspace is the cancel key.
		Press(KeyCode.Backspace, 3.0f);
		Assert.True(Heard("menu_main"));
	}

	[Fact]
	public void TheJumpMenuLoadsALevelByNameAndQuitEndsTheGame()
	{
		Press(KeyCode.Return, 4.0f);
		// Without a save, three downs from new game reach the jump-to-level entry.
		for (int i = 0; i < 3; i++)
		{
			Press(KeyCode.DownArrow, 0.5f);
		}
		Assert.True(Heard("prompt_jump_to_level"));
		// The three Returns in a row must end with the level loaded.
		Press(KeyCode.Return, 1.0f);
		Press(KeyCode.Return, 1.0f);
		Press(KeyCode.Return, 3.0f);
		Assert.Equal(Scenes.Level, SceneController.CurrentLevel);

		GameManager.LoadMainMenu();
		Run(1.0f);
		Press(KeyCode.Return, 4.0f);
		// Four downs from the first button must reach quit. Confirming it makes the host quit and
		// the sound manager flag that it is quitting.
		for (int i = 0; i < 4; i++)
		{
			Press(KeyCode.DownArrow, 0.5f);
		}
		Press(KeyCode.Return, 1.0f);
		Assert.True(Host.HasQuit);
		Assert.True(SoundManager.IsQuitting);
	}

	[Fact]
	public void PauseStopsTimeAndSoundBeforeTheHeadAndResumeOrQuitUndoIt()
	{
		NewGame();
		MenuPause pause = MenuPause.Instance;
		GameObject menu = Get<GameObject>(pause, "_pauseMenu");
		// Escape opens the pause menu, which stops game time (timeScale 0) and announces itself.
		Press(KeyCode.Escape, 1.0f);
		Assert.True(menu.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Heard("menu_pause"));
		Transform head = CameraManager.HeadMove;
		// The menu is placed one unit in front of the head along its facing. Its expected position
		// is the head position plus the head rotation applied to forward (0, 0, 1).
		Assert.Equal(head.position + head.rotation * new Vector3(0, 0, 1.0f), menu.transform.position);
		// _soundWrappers is the voice pool. The running adventure music must be among its entries
		// and be flagged as paused.
		AudioWrapper[] voices = Get<AudioWrapper[]>(SoundManager.Instance, "_soundWrappers");
		Assert.Contains(voices, v => v.SoundEvent != null && v.SoundEvent.name == "music_adventure01" && Get<bool>(v, "_paused"));

		// Return on the first pause entry resumes play. The menu hides, timeScale goes back to 1
		// and no voice remains paused.
		Press(KeyCode.Return, 1.0f);
		Assert.False(menu.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain(voices, v => Get<bool>(v, "_paused"));

		Press(KeyCode.Escape, 1.0f);
		// The second pause entry quits to the main menu, and time must be back at 1 there as well.
		Press(KeyCode.DownArrow, 1.0f);
		Press(KeyCode.Return, 2.0f);
		Assert.Equal(Scenes.MainMenu, SceneController.CurrentLevel);
		Assert.Equal(1, Time.timeScale);
	}
}
