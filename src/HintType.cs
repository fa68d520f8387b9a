/// <summary>
/// Hint numbers as Constant's hint table gives them, 1 to 7.
/// </summary>
public enum HintType
{
	Undo = 1,
	Create = 2,
	Delete = 3,
	Drip = 4,
	Swap = 5,
	LevelUp = 6,
	Booster = 7
}
