/// <summary>
/// Four farm item states, empty, device, locked and unlock, numbered zero to three.
/// </summary>
public enum FarmItemType
{
	empty = 0,
	device = 1,
	locked = 2,
	unlock = 3,
}
