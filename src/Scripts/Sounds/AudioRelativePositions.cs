/// <summary>
/// Named audio source positions: Root, FrontLeft and BackRight, valued 0 to 2.
/// </summary>
public enum AudioRelativePositions
{
	Root,
	FrontLeft,
	BackRight,
}
