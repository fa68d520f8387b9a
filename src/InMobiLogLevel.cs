/// <summary>
/// Three log levels, None, Debug and Verbose, numbered zero to two.
/// </summary>
public enum InMobiLogLevel
{
	None = 0,
	Debug = 1,
	Verbose = 2,
}
