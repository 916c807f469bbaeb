/*
 * Exercises SoundManager and SoundEvent directly, using events and clips built by Make. The tests
 * cover playing, pausing, fading, stopping on a level load, pool exhaustion, clip shuffling,
 * gender and keyboard clip variants, and reflection snapshot fallback. A playing sound is
 * identified by its event together with an integer id, and the same pair is passed to
 * IsSoundPlaying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundTests : Game
{
	[Fact]
	public void SoundsPlayStopWithAFadePauseAndStopOnALevelLoad()
	{
		GameObject source = null;
		Host.Build(() => source = Make.Object("Source", null, new Vector3(3, 0, 4)));
		SoundEvent bell = Make.Sound("bell", 2.0f);
		SoundEvent wind = Make.Sound("wind", 5.0f, true);
		// bell lasts 2 s. wind lasts 5 s, is made with its extra flag set and is played with the
		// extra arguments 0 and false. The end of the test expects wind to survive a level load.
		SoundManager.PlaySound(bell, 1, source.transform);
		SoundManager.PlaySound(wind, 1, source.transform, 0, false);
		Run(Frame * 2);
		Assert.Contains("Sound: bell  (from \"Voice", Said());
		Assert.Contains("at (3.0, 0.0, 4.0)", Said());
		Assert.True(SoundManager.IsSoundPlaying(bell, 1));
		// Id 2 was never played, so the same event under that id is not playing.
		Assert.False(SoundManager.IsSoundPlaying(bell, 2));

		// Paused sounds stay playing through time, and end after their length once resumed
		SoundManager.PauseAllSounds(true);
		// While paused, 3 s pass without the 2 s bell ending. After resuming, 2.2 s is just over
		// its full length, so the paused time did not count toward it.
		Run(3.0f);
		Assert.True(SoundManager.IsSoundPlaying(bell, 1));
		SoundManager.PauseAllSounds(false);
		Run(2.2f);
		Assert.False(SoundManager.IsSoundPlaying(bell, 1));

		// A fade out keeps the sound until the fade is over
		SoundManager.PlaySound(bell, 1, source.transform);
		// One frame lets the bell start before it is stopped with a 0.5 s fade. It is still
		// playing 0.3 s in and has stopped by 0.6 s.
		Run(Frame);
		SoundManager.StopSound(bell, 1, 0.5f);
		Run(0.3f);
		Assert.True(SoundManager.IsSoundPlaying(bell, 1));
		Run(0.3f);
		Assert.False(SoundManager.IsSoundPlaying(bell, 1));

		// A level load stops the sounds that stop on load; the looping wind goes on
		SoundManager.PlaySound(bell, 1, source.transform);
		SceneController.LoadScene(Scenes.MainMenu);
		Run(0.5f);
		Assert.False(SoundManager.IsSoundPlaying(bell, 1));
		Assert.True(SoundManager.IsSoundPlaying(wind, 1));
	}

	[Fact]
	public void AFullPoolRefusesTheSoundWithAWarning()
	{
		SoundEvent hum = Make.Sound("hum", 10.0f);
		int voices = Get<AudioWrapper[]>(SoundManager.Instance, "_soundWrappers").Length;
		// The loop runs voices + 1 times with distinct ids from 100 to 100 + voices. That is one
		// more 10 s hum than the pool has wrappers, so the last one is refused.
		for (int i = 0; i <= voices; i++)
		{
			SoundManager.PlaySound(hum, 100 + i, PlayerManager.Player.transform);
		}
		Assert.Contains("because pool is full", Said());
		Assert.False(SoundManager.IsSoundPlaying(hum, 100 + voices));
	}

	[Fact]
	public void ClipsShuffleWithoutRepeatsAndFemaleAndNarratorClipsFollowThePlayer()
	{
		SoundEvent steps = Make.Sound("step_a");
		AudioClip[] clips = { Make.Clip("step_a", 0.5f), Make.Clip("step_b", 1.5f), Make.Clip("step_c", 0.7f) };
		Make.Set(steps, "_audioClips", clips);
		List<AudioClip> played = new List<AudioClip>();
		for (int i = 0; i < 30; i++)
		{
			// Each read of AudioClip picks a clip.
			played.Add(steps.AudioClip);
		}
		// The checks require that no clip is picked twice in a row and that each block of three
		// contains all three clips. With 3 clips and 30 draws, that is ten full rounds with no
		// repeat across round boundaries.
		for (int i = 1; i < played.Count; i++)
		{
			Assert.NotSame(played[i - 1], played[i]);
		}
		for (int i = 0; i < played.Count; i += 3)
		{
			Assert.Equal(3, new HashSet<AudioClip>(played.GetRange(i, 3)).Count);
		}
		// LongestLength is the longest clip, step_b at 1.5 s.
		Assert.Equal(1.5f, steps.LongestLength, 3);

		// Effects follow the player's gender, narration the keyboard choice
		SoundEvent grunt = Make.Sound("grunt", 1.0f, false, false, "grunt_female");
		SoundEvent narration = Make.Narration("line", 1.0f);
		PlayerManager.Player.Gender = Player.eGender.Male;
		GameManager.KeyboardEngaged = false;
		// Male gender gets the base grunt and female gender gets grunt_female. Narration gets its
		// _keyboard clip only while KeyboardEngaged is true.
		Assert.Equal("grunt", grunt.AudioClip.name);
		Assert.Equal("line", narration.AudioClip.name);
		PlayerManager.Player.Gender = Player.eGender.Female;
		GameManager.KeyboardEngaged = true;
		Assert.Equal("grunt_female", grunt.AudioClip.name);
		Assert.Equal("line_keyboard", narration.AudioClip.name);

		// An unassigned slot has no length
		Make.Set(grunt, "_audioClipsFemale", new AudioClip[] { Make.Clip("grunt_female", 2.0f), null });
		// The result of 2.0 is the only real female clip's length, and the null entry must not
		// break the calculation.
		Assert.Equal(2.0f, grunt.LongestLength, 3);
	}

	[Fact]
	public void ReflectionLayersFallBackFromZoneToLevelToGlobal()
	{
		NewGame();
		Forget();
		GameObject room = null;
		Host.Build(() =>
		{
			// The cave's 2-unit collider sits at z 30, well away from the origin. Moving the
			// player there enters it.
			room = Make.Object("Cave", null, new Vector3(0, 0, 30));
			Make.Collider(room, 2.0f);
			Make.Add<ReflectionZoneTrigger>(room, "_reflectionSnapShot", new AudioMixerSnapshot { name = "Cave Reflections" }, "_transitionTime", 0.5f);
		});
		PlayerManager.Player.transform.position = new Vector3(0, 0, 30);
		Run(Frame * 2);
		Assert.Contains("Mixer snapshot: Cave Reflections (over 0.5 s)", Said());
		// Back at the origin, the level's own valley snapshot applies again over 0.5 s.
		PlayerManager.Player.transform.position = Vector3.zero;
		Run(Frame * 2);
		Assert.Contains("Mixer snapshot: Valley Reflections (over 0.5 s)", Said());

		// Leaving the level clears its layer: the global one is heard again
		GameManager.LoadMainMenu();
		Run(0.5f);
		Assert.Contains("Mixer snapshot: Global Reflections", Said());
	}
}
