/// <summary>
/// Gender values with None at -1, Male at 0 and Female at 1.
/// </summary>
public enum VungleGender
{
	None = -1,
	Male = 0,
	Female = 1,
}
