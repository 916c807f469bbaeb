/// <summary>
/// Target platforms: PC without DRM, PC via Steam, and PS4.
/// </summary>
public enum ePlatform
{
    PC_NoDRM, //PC
    PC_Steam,
    PS4
}
