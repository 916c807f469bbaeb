/*
 * Each test builds a scene with Host.Build and the Make helpers, moves time on with Run or
 * Host.RunFrame, and then reads the log that Said() returns. In that log, started clips appear as
 * lines of the form "Sound: <clip> ..." that end in a position. Count and HeardAt parse those
 * lines to check which clips started, how many times and where. Tests that set up disabled event
 * components expect silence until PlatformManager.SaveGame(Scenes.Level) is called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AmbientSoundTests : Game
{
	/// <summary>
	/// The space after the clip name stops a clip such as "drip" from also counting lines for a
	/// longer name that starts with it.
	/// </summary>
	int Count(string clip)
	{
		return Said().Split('\n').Count(l => l.StartsWith("Sound: " + clip + " "));
	}

	bool HeardAt(string clip, string at)
	{
		// The position must close the line. For at = "(3.0, 0.0, 0.0)", the trimmed line has to
		// end in "(3.0, 0.0, 0.0))", the one-decimal form that the stub's Vector3.ToString gives.
		return Said().Split('\n').Any(l => l.StartsWith("Sound: " + clip + " ") && l.TrimEnd().EndsWith(at + ")"));
	}

	[Fact]
	public void AmbientObjectsAreHeardWhereTheyStand()
	{
		AudioSource radio = null;
		Host.Build(() =>
		{
			Make.Add<EnvironmentSound>(Make.Object("Brook", null, new Vector3(3, 0, 0)), "_sound", Make.Sound("brook", 2.0f, true));
			Make.Add<OneShotPlay>(Make.Object("Bell", null, new Vector3(0, 0, 5)), "soundEvent", Make.Sound("bell"));
			Make.Add<Horse>(Make.Object("Horse", null, new Vector3(-2, 0, 1)), "soundEvent", Make.Sound("neigh"));
			Make.Add<SoundPlayer>(Make.Object("Crow", null, new Vector3(0, 4, 0)), "soundEvent", Make.Sound("caw", 0.5f), "delayBeforePlay", 1.0f);
			Make.Add<RepeatingSound>(Make.Object("Owl"), "_sound", Make.Sound("hoot", 0.5f), "_delayMin", 0.5f, "_delayMax", 0.5f);
			GameObject go = Make.Object("Radio");
			radio = go.AddComponent<AudioSource>();
			radio.clip = Make.Clip("radio", 2.0f);
			radio.enabled = false;
			Make.Add<VolumeIncreaser>(go, "timer", 1.0f);
		});
		Forget();
		// At 0.3 s the brook, bell and horse should have started. The crow still waits out its 1.0
		// s delayBeforePlay, the owl its repeat delay, and the radio is disabled at build time.
		Run(0.3f);
		Assert.True(HeardAt("brook", "(3.0, 0.0, 0.0)"));
		Assert.True(HeardAt("bell", "(0.0, 0.0, 5.0)"));
		Assert.True(HeardAt("neigh", "(-2.0, 0.0, 1.0)"));
		Assert.False(Heard("caw") || Heard("hoot") || Heard("radio"));
		// By 1.3 s the crow, owl and radio should be heard, the radio at the origin where its
		// object stands.
		Run(1.0f);
		Assert.True(HeardAt("caw", "(0.0, 4.0, 0.0)"));
		Assert.True(Heard("hoot"));
		Assert.True(HeardAt("radio", "(0.0, 0.0, 0.0)"));
		// By 4.3 s, the 2.0 s looping brook and the delayed crow must each still show one start,
		// so neither restarts.
		Run(3.0f);
		Assert.Equal(1, Count("caw"));
		Assert.Equal(1, Count("brook"));
		Assert.DoesNotContain("Exception", Said());
	}

	[Fact]
	public void RepeatingSoundWaitsItsClipAndARandomDelayBetweenPlays()
	{
		Host.Build(() =>
		{
			Make.Add<RepeatingSound>(Make.Object("Cave"), "_sound", Make.Sound("drip", 0.5f), "_delayMin", 1.0f, "_delayMax", 2.0f);
			Make.Add<RepeatingSound>(Make.Object("Fire"), "_sound", Make.Sound("crackle", 1.0f, true), "_delayMin", 1.0f, "_delayMax", 1.0f);
		});
		// The Fire sound is built looping, and RepeatingSound is expected to reject that with a
		// logged message.
		Assert.Contains("can't be set to looping", Said());
		Forget();
		List<float> starts = new List<float>();
		for (int frame = 0; frame < 600; frame++)
		{
			Host.RunFrame(Frame);
			if (Count("drip") > starts.Count)
			{
				starts.Add(Time.time);
			}
		}
		// Time.time minus the 600 frames just run gives the time the loop began, so first is the
		// wait before the first drip. It should fall in the 1 to 2 s delay range, with two frames
		// of slack.
		float first = starts[0] - (Time.time - 600 * Frame);
		Assert.InRange(first, 1.0f, 2.0f + 2 * Frame);
		float[] gaps = starts.Zip(starts.Skip(1), (a, b) => b - a).ToArray();
		Assert.True(gaps.Length >= 6);
		// Each gap is the 0.5 s clip plus a delay of 1 to 2 s, so 1.5 to 2.5 s. A spread above 0.2
		// s shows the delay is drawn anew each time.
		Assert.All(gaps, gap => Assert.InRange(gap, 1.5f, 2.5f + 2 * Frame));
		Assert.True(gaps.Max() - gaps.Min() > 0.2f);
	}

	[Fact]
	public void RepeatingSoundEventsStartWaitForTheEndAndStopAtOnce()
	{
		RepeatingSound drip = null;
		Host.Build(() =>
		{
			drip = Make.Add<RepeatingSound>(Make.Object("Cave"), "_sound", Make.Sound("drip", 1.0f), "_delayMin", 3.0f, "_delayMax", 3.0f, "_allowPlaySound", false);
			GameObject go = Make.Object("Events");
			Make.Add<EventManager>(go);
			Make.AddDisabled<EventControlRepeatingSound>(go, "_sound", drip, "_control", Make.EnumValue(typeof(EventControlRepeatingSound), "eControl", "StartAgain"));
			Make.AddDisabled<EventControlRepeatingSound>(go, "_sound", drip, "_control", Make.EnumValue(typeof(EventControlRepeatingSound), "eControl", "StopAfterFinish"), "delay", 0.2f);
			Make.AddDisabled<EventControlRepeatingSound>(go, "_sound", drip, "_control", Make.EnumValue(typeof(EventControlRepeatingSound), "eControl", "StartAgain"));
			Make.AddDisabled<EventControlRepeatingSound>(go, "_sound", drip, "_control", Make.EnumValue(typeof(EventControlRepeatingSound), "eControl", "StopImmediately"), "delay", 0.3f);
		});
		// Nothing plays before the save. After it, one drip is expected within 0.9 s, then a
		// second by 1.4 s that is still playing, then silence 0.3 s later. No further drip is
		// expected over 5 s, even though the repeat delay is 3 s.
		Run(0.5f);
		Assert.False(Heard("drip"));
		PlatformManager.SaveGame(Scenes.Level);
		Run(0.9f);
		Assert.Equal(1, Count("drip"));
		Run(0.5f);
		Assert.Equal(2, Count("drip"));
		Assert.True(drip.IsSoundPlaying());
		Run(0.3f);
		Assert.False(drip.IsSoundPlaying());
		Run(5.0f);
		Assert.Equal(2, Count("drip"));
	}

	[Fact]
	public void EnvironmentSoundEventsPlayOnceAndStopWithAFade()
	{
		EnvironmentSound brook = null;
		EnvironmentSound wind = null;
		Host.Build(() =>
		{
			brook = Make.Add<EnvironmentSound>(Make.Object("Brook"), "_sound", Make.Sound("brook", 2.0f, true), "_playOnStart", false);
			wind = Make.Add<EnvironmentSound>(Make.Object("Wind"), "_sound", Make.Sound("wind", 2.0f, true), "_playOnStart", false);
			GameObject go = Make.Object("Events");
			Make.Add<EventManager>(go);
			object play = Make.EnumValue(typeof(EventControlEnvironmentSound), "eControl", "Play");
			Make.AddDisabled<EventControlEnvironmentSound>(go, "_sound", brook, "_sounds", new EnvironmentSound[] { wind }, "_control", play, "_fadeTime", 0.5f);
			Make.AddDisabled<EventControlEnvironmentSound>(go, "_sound", brook, "_sounds", new EnvironmentSound[0], "_control", play, "delay", 0.5f);
			Make.AddDisabled<EventControlEnvironmentSound>(go, "_sounds", new EnvironmentSound[] { brook, wind }, "_fadeTime", 1.0f, "delay", 0.5f,
				"_control", Make.EnumValue(typeof(EventControlEnvironmentSound), "eControl", "Stop"));
		});
		// Both loops must start within 0.3 s of the save. 1.2 s later the brook must still show
		// one start, so the second Play event does not restart it. After another 0.8 s, both must
		// have stopped.
		Run(0.3f);
		Assert.False(Heard("brook") || Heard("wind"));
		PlatformManager.SaveGame(Scenes.Level);
		Run(0.3f);
		Assert.True(Heard("brook") && Heard("wind"));
		Run(1.2f);
		Assert.Equal(1, Count("brook"));
		Assert.True(IsPlaying(brook) && IsPlaying(wind));
		Run(0.8f);
		Assert.False(IsPlaying(brook) || IsPlaying(wind));
	}

	bool IsPlaying(EnvironmentSound env)
	{
		// Get reads the private _sound field, and the component's instance ID is the key passed to
		// SoundManager.
		return SoundManager.IsSoundPlaying(Get<SoundEvent>(env, "_sound"), env.GetInstanceID());
	}

	[Fact]
	public void CalledSoundObjectsPlayTheChosenSound()
	{
		EnemyVOController bandit = null;
		ExtendedSoundManager stable = null;
		Host.Build(() =>
		{
			bandit = Make.Add<EnemyVOController>(Make.Object("Bandit"), "soundEvents", new SoundEvent[] { Make.Sound("grunt"), Make.Sound("taunt", 2.0f) });
			GameObject go = Make.Object("Stable");
			go.AddComponent<AudioSource>();
			stable = Make.Add<ExtendedSoundManager>(go, "sfx", new AudioClip[] { Make.Clip("stomp", 1.0f), Make.Clip("hooves", 1.0f) });
			Make.Add<TestingWrapper>(Make.Object("Tester"), "soundEvent", Make.Sound("tab_sound"), "soundEvent1", Make.Sound("zero_sound"),
				"soundEvent2", Make.Sound("nine_sound"), "control", 2, "moveLocation", 1.0f);
		});
		// Index 1 picks the second entry of each array, so taunt and hooves should be heard, and
		// grunt and stomp should not.
		bandit.PlaySound(1);
		stable.PlaySound(1);
		Run(0.5f);
		Assert.True(Heard("taunt") && Heard("hooves"));
		Assert.False(Heard("grunt") || Heard("stomp"));
		Assert.True(bandit.IsSoundPlaying(1));
		Assert.False(bandit.IsSoundPlaying(0));
		// With control 2, Tab and 0 are expected to play nothing, and 9 to play nine_sound at a
		// position ending in 0.0, 4.0.
		Press(KeyCode.Tab);
		Press(KeyCode.Alpha0);
		Assert.False(Heard("tab_sound") || Heard("zero_sound"));
		Press(KeyCode.Alpha9);
		Assert.True(Heard("nine_sound"));
		Assert.Contains(", 0.0, 4.0))", Said().Split('\n').First(l => l.StartsWith("Sound: nine_sound")));
	}
}
