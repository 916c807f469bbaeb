/// <summary>
/// Input control categories; UI follows three Unused slots, giving it value 8.
/// </summary>
public enum ControlType
{
    Unused,
    Locomotion,
    Combat,
    Hunting,
    Cinema,
    Unused1,
    Unused2,
    Unused3,
    UI
};
