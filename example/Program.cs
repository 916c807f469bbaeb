using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's part: builds the game, then runs frames at a steady rate and hands the player's keys to the engine's input.
/// </summary>
public static class Program
{
	const float FrameTime = 1.0f / 30.0f;

	public static void Main()
	{
		// The PC platform saves under the user's profile, as Windows names it
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("USERPROFILE")))
		{
			Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".thevale"));
		}

		Console.WriteLine("The Vale: everything is heard. Each 'Sound:' line is a sound the game plays.");
		Console.WriteLine("Enter confirm, Backspace cancel, Up/Down choose, W/S walk, A/D turn, Q sneak,");
		Console.WriteLine("I/J/L swing, K charge, F magic, Space bow, Escape pause, Ctrl+C leave.");
		Console.WriteLine();

		Scenes.Start();

		Keyboard keyboard = new Keyboard();
		Stopwatch clock = Stopwatch.StartNew();
		double next = 0;
		while (!Host.HasQuit)
		{
			while (Console.KeyAvailable)
			{
				keyboard.Press(Console.ReadKey(true).Key);
			}
			keyboard.Update(FrameTime);
			Host.RunFrame(FrameTime);

			next += FrameTime;
			double wait = next - clock.Elapsed.TotalSeconds;
			if (wait > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
		}
	}
}

/// <summary>
/// A terminal sends presses, not releases: each press holds its key a moment, and auto-repeat keeps it held.
/// </summary>
public class Keyboard
{
	public const float HoldTime = 0.55f;

	readonly Dictionary<KeyCode, float> _held = new Dictionary<KeyCode, float>();

	public void Press(ConsoleKey key)
	{
		KeyCode code = ToKeyCode(key);
		if (code != KeyCode.None)
		{
			_held[code] = HoldTime;
			UnityEngine.Input.SetKey(code, true);
		}
	}

	public void Update(float deltaTime)
	{
		foreach (KeyCode code in new List<KeyCode>(_held.Keys))
		{
			_held[code] -= deltaTime;
			if (_held[code] <= 0)
			{
				_held.Remove(code);
				UnityEngine.Input.SetKey(code, false);
			}
		}
	}

	public static KeyCode ToKeyCode(ConsoleKey key)
	{
		if (key >= ConsoleKey.A && key <= ConsoleKey.Z)
		{
			return KeyCode.A + (key - ConsoleKey.A);
		}
		if (key >= ConsoleKey.D0 && key <= ConsoleKey.D9)
		{
			return KeyCode.Alpha0 + (key - ConsoleKey.D0);
		}
		switch (key)
		{
			case ConsoleKey.Enter: return KeyCode.Return;
			case ConsoleKey.Backspace: return KeyCode.Backspace;
			case ConsoleKey.Escape: return KeyCode.Escape;
			case ConsoleKey.Spacebar: return KeyCode.Space;
			case ConsoleKey.Tab: return KeyCode.Tab;
			case ConsoleKey.UpArrow: return KeyCode.UpArrow;
			case ConsoleKey.DownArrow: return KeyCode.DownArrow;
			case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
			case ConsoleKey.RightArrow: return KeyCode.RightArrow;
			default: return KeyCode.None;
		}
	}
}
