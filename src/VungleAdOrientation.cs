/// <summary>
/// Two orientation choices: AutoRotate is zero and MatchVideo is one.
/// </summary>
public enum VungleAdOrientation
{
	AutoRotate = 0,
	MatchVideo = 1,
}
