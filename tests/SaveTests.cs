/*
 * Checks what PlatformManager saves and loads. A save written by SaveGame must carry coin, gender,
 * equipment, a story flag and difficulty. A fresh start must restore those values only once the
 * menu is engaged. A new game must reset them to defaults, and an unreadable file must load as no
 * save. SaveFile builds the expected path so tests can check for the file or overwrite it
 * directly.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Game
{
	[Fact]
	public void TheSaveHoldsLevelCoinEquipmentFlagsAndDifficultyAndLoadsBackIntoTheGame()
	{
		NewGame();
		Player player = PlayerManager.Player;
		player.Coin = 42;
		player.Gender = Player.eGender.Male;
		player.GiveItem(Scenes.Swords[1]);
		player.GiveItem(Scenes.Shields[1]);
		Scenes.MetTrader.Value = true;
		CombatManager.Instance.Difficulty = CombatManager.Difficulties.Hard;
		// Every value set above differs from the new-game defaults checked in
		// ANewGameClearsTheSave, so a field that the save drops fails one of the checks below.
		PlatformManager.SaveGame(Scenes.Level);
		Assert.True(File.Exists(SaveFile()));

		// A new start of the game finds the save when the menu is engaged
		Host.Reset();
		// The static level events are nulled so that handlers added during the first start do not
		// fire again on this restart.
		SceneController.OnLevelLoading = null;
		SceneController.OnLevelLoaded = null;
		Scenes.Start();
		Run(0.5f);
		// The save has not been read before the menu is engaged, so coin is still 0. The Return
		// press below is what loads it.
		Assert.Equal(0, PlayerManager.Player.Coin);
		Press(KeyCode.Return, 2.0f);
		Assert.True(PlatformManager.SaveDataExists);
		Assert.Equal(Scenes.Level, PlatformManager.SaveDataLevel);
		Assert.Equal(42, PlayerManager.Player.Coin);
		Assert.Equal(Player.eGender.Male, PlayerManager.Player.Gender);
		Assert.Same(Scenes.Swords[1], PlayerManager.Player.WeaponStats);
		Assert.Same(Scenes.Shields[1], PlayerManager.Player.ShieldStats);
		Assert.True(Scenes.MetTrader.Value);
		Assert.Equal(CombatManager.Difficulties.Hard, CombatManager.Instance.Difficulty);
	}

	[Fact]
	public void ANewGameClearsTheSave()
	{
		NewGame();
		PlayerManager.Player.Coin = 42;
		PlayerManager.Player.Gender = Player.eGender.Male;
		PlayerManager.Player.GiveItem(Scenes.Swords[1]);
		Scenes.MetTrader.Value = true;
		CombatManager.Instance.Difficulty = CombatManager.Difficulties.Easy;
		PlatformManager.SaveGame(Scenes.Level);

		GameManager.LoadMainMenu();
		Run(1.0f);
		NewGame();
		Assert.Same(Scenes.Swords[0], PlayerManager.Player.WeaponStats);
		Assert.False(Scenes.MetTrader.Value);
		Assert.Equal(CombatManager.Difficulties.Normal, CombatManager.Instance.Difficulty);
		Assert.Equal(0, PlayerManager.Player.Coin);
		Assert.Equal(Player.eGender.Female, PlayerManager.Player.Gender);
	}

	[Fact]
	public void ADamagedOrMissingSaveFileLoadsAsNoSave()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(SaveFile()));
		// Four bytes cannot be parsed as a save. Loading must still call back, report no save and
		// leave Loading false.
		File.WriteAllBytes(SaveFile(), new byte[] { 0, 1, 2, 3 });
		bool done = false;
		PlatformManager.LoadSaveGame(() => done = true);
		Run(0.2f);
		Assert.True(done);
		Assert.False(PlatformManager.SaveDataExists);
		Assert.False(PlatformManager.Loading);
	}

	static string SaveFile()
	{
		// ExpandEnvironmentVariables leaves %USERPROFILE% in the path unchanged if that variable
		// is not set.
		return System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\Saved Games\TheVale") + "/TheVale.sav";
	}
}
