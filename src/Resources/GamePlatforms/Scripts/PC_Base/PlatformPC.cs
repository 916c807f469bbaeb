using XInputDotNetPure;

/// <summary>
/// Platform PC common items
/// </summary>
public abstract class PlatformPC : Platform
{
	#region Variables
	PlayerIndex _playerIndex;

	bool _hasXInput = false;
	#endregion

	public override void PlatformStart()
	{
		try
		{
			GamePad.GetState(_playerIndex);

			// No exception so it has it
			_hasXInput = true;
		}
		catch
		{
			_hasXInput = false;
		}
	}

	public override void SetVibration(float intensity)
	{
		if (_hasXInput)
		{
			GamePad.SetVibration(_playerIndex, intensity, intensity);
		}
	}
}
