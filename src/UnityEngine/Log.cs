/*
 * Logging helpers over Unity's Debug class. Every method returns without output unless
 * Settings.IsEditor is true, which Settings sets for desktop editors and players and for unlisted
 * platforms, and not for iPhone or Android. The overloads without a format string build one from
 * the argument count and separate the values with colons.
 */
using System;
using UnityEngine;
namespace UnityEngine
{
	internal static class Log
	{
		public static void Error(string format, params object[] message)
		{
			if (!Util.Settings.IsEditor)
			{
				return;
			}
			Debug.LogError(string.Format(format, message));
		}
		
		public static void Exception(string format, params object[] message)
		{
			if (!Util.Settings.IsEditor)
			{
				return;
			}
			// The formatted text is wrapped in a new Exception, so the logged stack is that of
			// this call.
			Debug.LogException(new Exception(string.Format(format, message)));
		}
		
		public static void Message(string format, params object[] message)
		{
			if (!Util.Settings.IsEditor)
			{
				return;
			}
			Debug.Log(string.Format(format, message));
		}
		
		public static void Warning(string format, params object[] message)
		{
			if (!Util.Settings.IsEditor)
			{
				return;
			}
			Debug.LogWarning(string.Format(format, message));
		}
		
		public static void Error(params object[] message)
		{
			Log.Error(Log.GetFormat(message), message);
		}
		
		public static void Exception(params object[] message)
		{
			Log.Exception(Log.GetFormat(message), message);
		}
		
		public static void Message(params object[] message)
		{
			Log.Message(Log.GetFormat(message), message);
		}
		
		public static void Warning(params object[] message)
		{
			Log.Warning(Log.GetFormat(message), message);
		}
		
		private static string GetFormat(object[] message)
		{
			string format = string.Empty;
			for (int i = 0; i < message.Length; i++)
			{
				format = string.Concat(new object[]
				{
					format,
					"{",
					i,
					"}  :  "
				});
			}
			// Three arguments build "{0}  :  {1}  :  {2}  :  ", and removing the last five
			// characters drops the trailing separator.
			return format.Remove(format.Length - 5);
		}
	}
}
