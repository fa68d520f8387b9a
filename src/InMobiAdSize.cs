/// <summary>
/// Four ad unit sizes, named by dimensions, with codes 10, 11, 12 and 15.
/// </summary>
public enum InMobiAdSize
{
	Unit_300x250 = 10,
	Unit_728x90 = 11,
	Unit_468x60 = 12,
	Unit_320x50 = 15,
}
