/// <summary>
/// Three item kinds, consumable, durable and personalization, numbered zero to two.
/// </summary>
public enum IMItemType
{
	CONSUMABLE = 0,
	DURABLE = 1,
	PERSONALIZATION = 2,
}
