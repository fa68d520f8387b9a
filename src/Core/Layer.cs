/*
 * Names four layers, GUI through BACK, numbered zero to three.
 */
namespace Core
{
	public enum Layer
	{
		GUI = 0,
		MENU = 1,
		PLAY = 2,
		BACK = 3,
	}
}
