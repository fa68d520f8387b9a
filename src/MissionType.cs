/// <summary>
/// Three mission kinds, idle_item, cell_level and combo, numbered zero to two.
/// </summary>
public enum MissionType
{
	idle_item = 0,
	cell_level = 1,
	combo = 2,
}
