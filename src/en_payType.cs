/// <summary>
/// What a shop item is paid with.
/// </summary>
public enum en_payType
{
	free,
	gold,
	diamond,
	cash,
	spirite_fire,
	spirite_water,
	spirite_earth,
	spirite_wind,
	spirite_light,
	spirite_dark,
}
