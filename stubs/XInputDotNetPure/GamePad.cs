// Stand-in for XInputDotNetPure: there is no pad, so GetState reports none connected and SetVibration keeps the last motor values.
namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One
	}

	public struct GamePadState
	{
		public bool IsConnected { get; }
	}

	public static class GamePad
	{
		public static float LastLeftMotor { get; private set; }
		public static float LastRightMotor { get; private set; }

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			return new GamePadState();
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			LastLeftMotor = leftMotor;
			LastRightMotor = rightMotor;
		}
	}
}
