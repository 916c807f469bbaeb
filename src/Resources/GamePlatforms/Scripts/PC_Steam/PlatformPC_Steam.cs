/// <summary>
/// PC steam platform support
/// </summary>
public class PlatformPC_Steam : PlatformPC
{
	public override bool ActivatePlatform()
	{
		return false;
	}
}
