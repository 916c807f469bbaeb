using UnityEngine;
using XInputDotNetPure;
using Xunit;

public class InputTests : Game
{
	static ButtonKey Key(KeyCode key, InputGenericButton button = InputGenericButton.None)
	{
		ButtonKey buttonKey = new ButtonKey();
		buttonKey.key = key;
		buttonKey.button = button;
		return buttonKey;
	}

	static ButtonAction Action(string name, InputActivateType type, InputCombineType combine, params ButtonKey[] keys)
	{
		ButtonAction action = new ButtonAction();
		action.action = name;
		action.activateType = type;
		action.combineType = combine;
		action.buttonKeys = keys;
		return action;
	}

	[Fact]
	public void ButtonsArePressedHeldOrReleasedFromAnyOrAllOfTheirKeysAndPadButtons()
	{
		InputActions actions = ScriptableObject.CreateInstance<InputActions>();
		actions.ButtonActions = new ButtonAction[]
		{
			Action("TestHeld", InputActivateType.Held, InputCombineType.Any, Key(KeyCode.T), Key(KeyCode.None, InputGenericButton.ActionLeft)),
			Action("TestReleased", InputActivateType.Released, InputCombineType.Any, Key(KeyCode.T)),
			Action("TestAll", InputActivateType.Pressed, InputCombineType.All, Key(KeyCode.T), Key(KeyCode.Y)),
		};
		InputManager.RegisterActions(ref actions);

		UnityEngine.Input.SetKey(KeyCode.T, true);
		Run(Frame * 2);
		Assert.True(InputManager.GetButton("TestHeld"));
		Assert.False(InputManager.GetButton("TestReleased"));
		Assert.False(InputManager.GetButton("TestAll"));
		Assert.False(InputManager.GetButton("MenuConfirm"));

		UnityEngine.Input.SetKey(KeyCode.Y, true);
		Run(Frame);
		Assert.True(InputManager.GetButton("TestAll"));
		Run(Frame);
		Assert.False(InputManager.GetButton("TestAll"));

		UnityEngine.Input.SetKey(KeyCode.T, false);
		UnityEngine.Input.SetKey(KeyCode.Y, false);
		Run(Frame);
		Assert.True(InputManager.GetButton("TestReleased"));
		Assert.False(InputManager.GetButton("TestHeld"));

		// The pad's button counts for the held action through Unity's input name
		UnityEngine.Input.SetButton("ActionLeft", true);
		Run(Frame * 2);
		Assert.True(InputManager.GetButton("TestHeld"));
	}

	[Fact]
	public void AxesReadPadAxesPastTheDeadZoneElseKeys()
	{
		UnityEngine.Input.SetAxis("TriggerRight", 0.2f);
		UnityEngine.Input.SetKey(KeyCode.DownArrow, true);
		UnityEngine.Input.SetKey(KeyCode.W, true);
		UnityEngine.Input.SetKey(KeyCode.D, true);
		Run(Frame * 2);
		Assert.Equal(0, InputManager.GetAxis("MenuConfirm"));
		Assert.Equal(-1, InputManager.GetAxis("MenuVertical"));
		Assert.Equal(new Vector2(1, 1), InputManager.GetTwoAxis("Move"));

		UnityEngine.Input.SetAxis("TriggerRight", 0.95f);
		UnityEngine.Input.SetAxis("LeftStickH", -0.5f);
		UnityEngine.Input.SetAxis("LeftStickV", 0.1f);
		UnityEngine.Input.SetKey(KeyCode.UpArrow, true);
		Run(Frame * 2);
		Assert.Equal(0.95f, InputManager.GetAxis("MenuConfirm"));
		Assert.Equal(0, InputManager.GetAxis("MenuVertical"));
		Assert.Equal(new Vector2(-0.5f, 0.1f), InputManager.GetTwoAxis("Move"));
	}

	[Fact]
	public void AHigherPriorityHidesGameInputAndConsumeTakesThePress()
	{
		UnityEngine.Input.SetKey(KeyCode.Return, true);
		Run(Frame * 2);
		InputManager.SetInputPriority(InputPriority.UI);
		Assert.False(InputManager.GetButton("MenuConfirmHeld"));
		Assert.True(InputManager.GetButton("MenuConfirmHeld", InputPriority.UI));
		InputManager.UnsetInputPriority(InputPriority.UI);
		Assert.True(InputManager.GetButton("MenuConfirmHeld", InputPriority.Game, true));
		Assert.False(InputManager.GetButton("MenuConfirmHeld"));
		Assert.False(InputManager.GetButton("NoSuchAction"));
		Assert.Contains("NoSuchAction not registered", Said());

		// A consumed press is not pressed again while its key stays down
		InputActions actions = ScriptableObject.CreateInstance<InputActions>();
		actions.ButtonActions = new ButtonAction[] { Action("TestPressed", InputActivateType.Pressed, InputCombineType.Any, Key(KeyCode.T)) };
		InputManager.RegisterActions(ref actions);
		UnityEngine.Input.SetKey(KeyCode.T, true);
		Run(Frame);
		Assert.True(InputManager.GetButton("TestPressed", InputPriority.Game, true));
		Run(Frame);
		Assert.False(InputManager.GetButton("TestPressed"));
	}

	[Fact]
	public void RumbleReachesThePadOnceOrInALoopAndStops()
	{
		ForceFeedback hit = Make.Asset<ForceFeedback>("Hit", "_strength", 0.8f, "_time", 0.3f);
		ForceFeedback heartbeat = Make.Asset<ForceFeedback>("Heartbeat", "_strength", 0.3f, "_time", 0.2f, "_loop", true, "_waitTime", 0.4f);

		InputManager.SetRumble(hit);
		Run(Frame * 2);
		Assert.Equal(0.8f, GamePad.LastLeftMotor);
		Run(0.5f);
		Assert.Equal(0, GamePad.LastLeftMotor);

		InputManager.SetRumble(heartbeat);
		Run(Frame * 2);
		Assert.Equal(0.3f, GamePad.LastRightMotor);
		Run(0.3f);
		Assert.Equal(0, GamePad.LastRightMotor);
		Run(0.5f);
		Assert.Equal(0.3f, GamePad.LastRightMotor);

		InputManager.UseRumble = false;
		Run(Frame);
		Assert.Equal(0, GamePad.LastRightMotor);
		InputManager.UseRumble = true;
		InputManager.StopRumble(heartbeat);
		Run(Frame);
		Assert.Equal(0, GamePad.LastRightMotor);
	}
}
