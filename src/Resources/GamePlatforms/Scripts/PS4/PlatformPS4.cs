/// <summary>
/// PLatform PS4
/// </summary>
public class PlatformPS4 : Platform
{
	public override bool ActivatePlatform()
	{
		return false;
	}
}
