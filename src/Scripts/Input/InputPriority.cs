/// <summary>
/// Input priority levels in order MessageBox, UI, Game, numbered 0 to 2.
/// </summary>
public enum InputPriority
{
    MessageBox,
    UI,
    Game
}
