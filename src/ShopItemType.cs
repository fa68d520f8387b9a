/// <summary>
/// Four shop item kinds, Energy, Device, DeviceBuff and EnergyBuff, numbered zero to three.
/// </summary>
public enum ShopItemType
{
	Energy = 0,
	Device = 1,
	DeviceBuff = 2,
	EnergyBuff = 3,
}
