/// <summary>
/// Five loader states, OPEN through ERROR, numbered zero to four.
/// </summary>
internal enum LoaderStatus
{
	OPEN = 0,
	PROGRESS = 1,
	DONE = 2,
	STOP = 3,
	ERROR = 4,
}
