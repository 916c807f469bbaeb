/// <summary>
/// Ground surface kinds; WeaponMeleeStats tags its drop sounds array with this enum.
/// </summary>
public enum LocationType
{
	Dirt,
	Stone,
	Wet,
	Snow,
	Wood
}
