/// <summary>
/// Device-neutral gamepad buttons: stick clicks, D-pad directions, four action buttons, bumpers,
/// Back and Start; None is 0.
/// </summary>
public enum InputGenericButton
{
    None,
    LeftStickButton,
    RightStickButton,
    DPadLeft,
    DPadRight,
    DPadUp,
    DPadDown,
    ActionLeft,
    ActionRight,
    ActionUp,
    ActionDown,
    LeftBumper,
    RightBumper,
    Back,
    Start
}
