/*
 * Resolves two base folders. Resources is set once in the static constructor. Sandbox is a
 * Documents folder beside the application's data folder, computed on first use, and Loader writes
 * into it. The directory helpers log failures through Log and return false instead of throwing.
 */
using System;
using System.IO;
namespace Util
{
	internal static class Finder
	{
		private static readonly string _resources;
		
		private static string _sandbox;
		
		public static string Resources
		{
			get
			{
				return Finder._resources;
			}
		}
		
		public static string Sandbox
		{
			get
			{
				if (string.IsNullOrEmpty(Finder._sandbox))
				{
					// For a dataPath of "/a/b/App.app/Data", dropping five characters gives
					// "/a/b/App.app", cutting at the last '/' gives "/a/b", and the result is
					// "/a/b/Documents/".
					Finder._sandbox = UnityEngine.Application.dataPath.Substring(0, UnityEngine.Application.dataPath.Length - 5);
					Finder._sandbox = Finder._sandbox.Substring(0, Finder._sandbox.LastIndexOf('/'));
					Finder._sandbox += "/Documents/";
				}
				return Finder._sandbox;
			}
		}
		
		public static bool CreateDirectory(string path)
		{
			if (Directory.Exists(path))
			{
				return true;
			}
			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch (Exception ex)
			{
				UnityEngine.Log.Exception(ex.Message, new object[0]);
			}
			return false;
		}
		
		public static bool DeleteDirectory(string path)
		{
			if (!Directory.Exists(path))
			{
				UnityEngine.Log.Message("No such file or directory", new object[0]);
				return false;
			}
			try
			{
				Directory.Delete(path, true);
				return true;
			}
			catch (Exception ex)
			{
				UnityEngine.Log.Exception(ex.Message, new object[0]);
			}
			return false;
		}
		
		static Finder()
		{
			Finder._resources = (Settings.IsEditor ? (UnityEngine.Application.dataPath + "/Resources/") : Extension.RemoveOccurance(UnityEngine.Application.dataPath, "Data"));
			// Reading Sandbox here computes and caches it as soon as Finder is first used.
			string temp = Finder.Sandbox;
		}
	}
}
