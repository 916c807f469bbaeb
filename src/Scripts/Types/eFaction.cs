/// <summary>
/// The two factions; weapon stats and melee weapons each report one of them.
/// </summary>
public enum eFaction
{
    Player,
    Enemy
}
