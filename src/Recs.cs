/// <summary>
/// Twelve values: drop_1 to drop_9 equal 1 to 9, then blow, shrink and grow equal 10 to 12.
/// </summary>
public enum Recs
{
	drop_1 = 1,
	drop_2 = 2,
	drop_3 = 3,
	drop_4 = 4,
	drop_5 = 5,
	drop_6 = 6,
	drop_7 = 7,
	drop_8 = 8,
	drop_9 = 9,
	blow = 10,
	shrink = 11,
	grow = 12,
}
