/*
 * Works out the app's storage folders once and offers file and directory helpers that log
 * exceptions to the Unity console. Most of them report failure as false or null instead of
 * throwing. The static constructor fixes the resources, caches and sandbox paths on first use of
 * Finder. The caches folder is under StreamingAssets in the data path when Setup.IsEditor is true,
 * and otherwise beside the app folder found by GetAppPath. The write and append helpers create
 * their directory first, and the listing helpers resolve their argument against the sandbox path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UIEditor;
using UIEditor.ID;
using UnityEngine;
using FileMode = System.IO.FileMode;

namespace UIEditor.Util
{
	public static class Finder
	{
		private static readonly string _resourcesPath;
		private static readonly string _cachesPath;
		private static readonly string _sandboxPath;
		
		/// <summary>
		/// Runs once, before the first member access, so the paths cannot change afterwards.
		/// </summary>
		static Finder()
		{
			_resourcesPath = Path.Combine(DataPath, "Resources/");
			if (Setup.IsEditor)
			{
				_cachesPath = Path.Combine(DataPath, "StreamingAssets/Library/Caches/");
			}
			else
			{
				string appPath = GetAppPath();
				_cachesPath = Path.Combine(appPath, "Library/Caches/");
			}
			_sandboxPath = Application.persistentDataPath;
		}

		public static string SandboxPath
		{
			get { return _sandboxPath; }
		}

		/// <summary>
		/// A null filename gives the sandbox root itself.
		/// </summary>
		public static string GetSandboxPath(string filename = null)
		{
			if (filename == null)
				return SandboxPath;
			return Path.Combine(SandboxPath, filename);
		}

		public static string DataPath
		{
			get { return Application.dataPath; }
		}

		public static string ResourcesPath
		{
			get { return _resourcesPath; }
		}

		public static string CachesPath
		{
			get { return _cachesPath; }
		}

		#region file

		/// <summary>
		/// Encodes the text as UTF-8 bytes without a byte order mark.
		/// </summary>
		public static bool AppendData(string fileDirectory, string fileName, string data)
		{
			byte[] buff = Encoding.UTF8.GetBytes(data);

			if (buff != null)
				return AppendData(fileDirectory, fileName, buff);
			return false;
		}

		/// <summary>
		/// BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so repeated calls
		/// join their data end to end; any exception is logged and gives false.
		/// </summary>
		public static bool AppendData(string fileDirectory, string fileName, byte[] data)
		{
			CreateDirectory(fileDirectory);
			string path = Path.Combine(fileDirectory, fileName);
			try
			{
				// FileMode.Append creates the file when it is missing.
				// using closes the file also when a write throws.
				using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
				{
					BinaryWriter operStream = new BinaryWriter(fs);
					operStream.Write(data);

					operStream.Close();
					fs.Close();
				}

				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}

			return false;
		}

		/// <summary>
		/// Renames the file on disk as well as the path: "a/b.txt" with "json" becomes "a/b.json".
		/// File.Move throws if the target exists, which is logged and gives null.
		/// </summary>
		public static string ChangeExtension(string filePath, string extension)
		{
			string newFilePath;
			try
			{
				newFilePath = Path.ChangeExtension(filePath, extension);
				File.Move(filePath, newFilePath);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}

			return newFilePath;
		}

		/// <summary>
		/// Empties the folder but keeps it, deleting subfolders recursively; a missing path throws
		/// inside the try, so it gives false.
		/// </summary>
		public static bool ClearDirectory(string path)
		{
			try
			{
				var files = new DirectoryInfo(path);

				foreach (var child in files.GetDirectories())
					child.Delete(true);
				foreach (var child in files.GetFiles())
					child.Delete();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// An existing folder gives true without change; Directory.CreateDirectory also creates
		/// missing parent folders.
		/// </summary>
		public static bool CreateDirectory(string path)
		{
			bool directoryExists = Directory.Exists(path);
			if (directoryExists)
				return true;

			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}

		public static bool DeleteDirectory(string path)
		{
			bool directoryExists = Directory.Exists(path);
			if (!directoryExists)
			{
				Debug.Log("No such file or directory");
				return false;
			}

			try
			{
				// The true argument deletes all contents recursively.
				Directory.Delete(path, true);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}

		public static bool DeleteFile(string path)
		{
			bool fileExists = File.Exists(path);
			if (!fileExists)
			{
				Debug.Log("No such file");
				return false;
			}

			try
			{
				File.Delete(path);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}

		/// <summary>
		/// Drops the last five characters of the data path, then cuts at the last '/' that remains,
		/// keeping only the part before it.
		/// </summary>
		public static string GetAppPath()
		{
			var subStr = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			return subStr.Substring(0, subStr.LastIndexOf('/'));
		}

		public static string[] GetDirectoriesInDirectory(string subDirectory)
		{
			subDirectory = Path.Combine(SandboxPath, subDirectory);
			return Directory.GetDirectories(subDirectory);
		}

		/// <summary>
		/// The filter holds extensions separated by '|', such as ".png|.jpg". Each must include the
		/// dot and match Path.GetExtension exactly, including case. A null filter returns every
		/// file in the top level only.
		/// </summary>
		public static string[] GetFilesInDirectory(string subDirectory, string filter = null)
		{
			subDirectory = Path.Combine(SandboxPath, subDirectory);
			var extensions = filter != null ? filter.Split('|') : new string[0];
			return Directory.GetFiles(subDirectory)
				.Where(s =>
					extensions.Length < 1 || extensions.Contains(Path.GetExtension(s))
				).ToArray();
		}

		public static string GetLastDirectory(string directory)
		{
			var dir = new DirectoryInfo(directory);
			return dir.Name;
		}

		/// <summary>
		/// The path is relative to a Resources folder, and only assets of type T are loaded.
		/// </summary>
		public static T[] LoadAssetsOfType<T>(string path) where T : class
		{
			var assets = Resources.LoadAll(path, typeof (T));
			return Array.ConvertAll(assets, x => x as T);
		}

		/// <summary>
		/// When the source is missing or the target already exists, nothing moves, yet the result
		/// is still true; only an exception gives false.
		/// </summary>
		public static bool Move(string filePath, string directory)
		{
			try
			{
				var targetPath = Path.Combine(directory, Path.GetFileName(filePath));
				if (File.Exists(filePath) && !File.Exists(targetPath))
				{
					CreateDirectory(directory);
					File.Move(filePath, targetPath);
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}

			return true;
		}

		/// <summary>
		/// File.Move does not overwrite, so an existing destination is deleted first; exceptions
		/// here propagate to the caller.
		/// </summary>
		public static void MoveReplace(string sourceFileName,string destFileName)
		{
			if (File.Exists(destFileName))
				File.Delete(destFileName);
			File.Move(sourceFileName, destFileName);
		}

		public static bool WriteData(string fileDirectory, string fileName, string data)
		{
			byte[] buff = Encoding.UTF8.GetBytes(data);

			if (buff != null)
				return WriteData(fileDirectory, fileName, buff);
			return false;
		}

		public static bool WriteData(string fileDirectory, string fileName, byte[] data)
		{
			CreateDirectory(fileDirectory);
			string path = Path.Combine(fileDirectory, fileName);
			try
			{
				// FileMode.Create truncates an existing file, so the data replaces the old
				// contents.
				using (FileStream fs = new FileStream(path, FileMode.Create))
				{
					fs.Write(data, 0, data.Length);
					fs.Close();
				}
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return false;
		}

		#endregion //file
	}
}
