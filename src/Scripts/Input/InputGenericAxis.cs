/// <summary>
/// Device-neutral analog axes for sticks, triggers, D-pad and mouse, with None at 0.
/// </summary>
public enum InputGenericAxis
{
    None,
    LeftTrigger,
    RightTrigger,
    LeftStickX,
    LeftStickY,
    RightStickX,
    RightStickY,
    DPadX,
    DPadY,
    MouseX,
    MouseY
}
