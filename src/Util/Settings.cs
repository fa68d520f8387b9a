/*
 * Detects the platform once and reads the screen size. The static constructor sets IsEditor to
 * false only for iPhone and Android players. It stays true for desktop editors and players and for
 * any other platform.
 */
using UnityEngine;

namespace Util
{
	internal static class Settings
	{
		private static readonly bool _isEditor;

		private static Vector2 _screen;
		
		public static bool IsEditor
		{
			get
			{
				return Settings._isEditor;
			}
		}

		public static Vector2 Screen
		{
			get
			{
				_screen = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);

				// The size is re-read on every get. If either side is 0, the fixed size 450 by 600
				// is returned, and _screen keeps the zeros.
				if (_screen.x == 0 || _screen.y == 0)
				{
					Debug.Log("Error load screen settings!");
					return new Vector2(450, 600);
				}
				return _screen;
			}
		}
		
		static Settings()
		{
			switch (UnityEngine.Application.platform)
			{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
				Settings._isEditor = true;
				break;
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				Settings._isEditor = false;
				break;
			default:
				Settings._isEditor = true;
				break;
			}

			_screen = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
		}
	}
}
