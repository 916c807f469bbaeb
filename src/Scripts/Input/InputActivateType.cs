/// <summary>
/// When an input fires: on press, on release, or while held.
/// </summary>
public enum InputActivateType
{
    Pressed,
    Released,
    Held
};
