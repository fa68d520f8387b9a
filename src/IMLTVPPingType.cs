/// <summary>
/// Four ping kinds, impression, click, goal success and goal failure, numbered zero to three.
/// </summary>
public enum IMLTVPPingType
{
	IMPRESSION = 0,
	CLICK = 1,
	GOAL_SUCCESS = 2,
	GOAL_FAILURE = 3,
}
