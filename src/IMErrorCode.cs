/// <summary>
/// Six error codes, INVALID_REQUEST through NETWORK_ERROR, numbered zero to five.
/// </summary>
public enum IMErrorCode
{
	INVALID_REQUEST = 0,
	INTERNAL_ERROR = 1,
	NO_FILL = 2,
	DO_MONETIZE = 3,
	DO_NOTHING = 4,
	NETWORK_ERROR = 5,
}
