/*
 * Caches assets from Resources subfolders and reads and writes files under the sandbox. The static
 * constructor loads every material, image, prefab and Recs text asset into dictionaries keyed by
 * asset name, and a later asset with the same key replaces an earlier one. Its first step reaches
 * Finder, and through Finder, Settings. Recs are kept as raw bytes and turned back into object
 * arrays by BinaryFormatter on each GetRec call. WriteData replaces a file and AppendData extends
 * it; both create the folder first, log any failure and return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Util
{
	internal static class Loader
	{
		private const string _materialsPath = "Materials";
		
		private const string _imagesPath = "Images";
		
		private const string _prefabsPath = "Prefabs";
		
		private const string _recsPath = "Recs";
		
		private static readonly string _recFolder;
		
		private static readonly Dictionary<string, UnityEngine.Material> _materials;
		
		private static readonly Dictionary<string, UnityEngine.Texture2D> _images;
		
		private static readonly Dictionary<string, UnityEngine.GameObject> _prefabs;
		
		private static readonly Dictionary<string, byte[]> _recs;
		
		public static string MaterialsPath
		{
			get
			{
				return Loader._materialsPath;
			}
		}
		
		public static string ImagesPath
		{
			get
			{
				return Loader._imagesPath;
			}
		}
		
		public static string PrefabsPath
		{
			get
			{
				return Loader._prefabsPath;
			}
		}
		
		public static string RecsPath
		{
			get
			{
				return Loader._recsPath;
			}
		}
		
		public static UnityEngine.Texture2D GetImage(string name)
		{
			UnityEngine.Texture2D tex;
			// An unknown name returns null rather than throwing.
			if (!Loader._images.TryGetValue(name, out tex))
			{
				return null;
			}
			return tex;
		}
		
		public static UnityEngine.GameObject GetPrefab(string name)
		{
			UnityEngine.GameObject prefab;
			if (!Loader._prefabs.TryGetValue(name, out prefab))
			{
				return null;
			}
			return prefab;
		}
		
		public static Dictionary<string, object[]> GetRecs(string pattern)
		{
			Dictionary<string, object[]> matches = new Dictionary<string, object[]>();
			foreach (KeyValuePair<string, byte[]> valuePair in Loader._recs)
			{
				// Keys match on any substring, so the pattern "lvl1" also picks "lvl10", and each
				// match is deserialized anew.
				if (valuePair.Key.Contains(pattern))
				{
					matches.Add(valuePair.Key, Loader.GetRec(valuePair.Key));
				}
			}
			return matches;
		}
		
		public static object[] GetRec(string name)
		{
			byte[] data;
			if (!Loader._recs.TryGetValue(name, out data))
			{
				return null;
			}
			object[] rec;
			using (MemoryStream stream = new MemoryStream(data))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				// The as-cast gives null when the stored data isn't an object array.
				rec = (formatter.Deserialize(stream) as object[]);
				stream.Close();
			}
			return rec;
		}
		
		public static void CreateRec(string name, object[] data)
		{
			// Nothing is written if the folder below Finder.Resources can't be created. The record
			// goes to name plus ".txt", and File.Create overwrites any older file.
			if (Finder.CreateDirectory(Loader._recFolder))
			{
				using (FileStream fileStream = File.Create(Path.Combine(Loader._recFolder, name + ".txt")))
				{
					new BinaryFormatter().Serialize(fileStream, data);
					fileStream.Close();
				}
			}
		}
		
		public static T[] LoadAssetsOfType<T>(string path) where T : class
		{
			UnityEngine.Object[] resources = UnityEngine.Resources.LoadAll(path, typeof(T));
			return Array.ConvertAll<UnityEngine.Object, T>(resources, (UnityEngine.Object x) => x as T);
		}
		
		public static bool CopyFilesToSandbox(string subFolder, string dstFolder = "", string extension = null)
		{
			TextAsset[] textAssets = Loader.LoadAssetsOfType<TextAsset>(subFolder);
			bool copied = true;
			foreach (TextAsset textAsset in textAssets)
			{
				// A failed write is remembered, and the rest are still tried.
				copied &= Loader.WriteData(dstFolder, textAsset.name + (extension ?? ".xml"), textAsset.bytes);
			}
			return copied;
		}
		
		public static bool CopyImagesToSandbox(string subFolder, string dstFolder = "", string extension = null)
		{
			UnityEngine.Texture2D[] textures = Loader.LoadAssetsOfType<UnityEngine.Texture2D>(subFolder);
			bool copied = true;
			foreach (UnityEngine.Texture2D texture in textures)
			{
				// Each texture is re-encoded with EncodeToPNG and saved under its asset name plus
				// ".png", unless another extension is given.
				copied &= Loader.WriteData(dstFolder, texture.name + (extension ?? ".png"), texture.EncodeToPNG());
			}
			return copied;
		}
		
		public static bool WriteData(string subDirectory, string fileName, string data)
		{
			// The text is stored as UTF-8 without a byte order mark.
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
			return bytes != null && Loader.WriteData(subDirectory, fileName, bytes);
		}
		
		public static bool WriteData(string subDirectory, string fileName, byte[] data)
		{
			string path = Path.Combine(Finder.Sandbox, subDirectory);
			// The result of CreateDirectory isn't checked; if the folder can't be made, opening
			// the file fails and the catch returns false.
			Finder.CreateDirectory(path);
			string full = Path.Combine(path, fileName);
			try
			{
				// FileMode.Create truncates an existing file, so the data replaces its content.
				FileStream file = new FileStream(full, FileMode.Create);
				file.Write(data, 0, data.Length);
				file.Close();
				return true;
			}
			catch (Exception ex)
			{
				UnityEngine.Log.Exception(ex.Message, new object[0]);
			}
			return false;
		}
		
		public static bool AppendData(string subDirectory, string fileName, string data)
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
			return bytes != null && Loader.AppendData(subDirectory, fileName, bytes);
		}
		
		public static bool AppendData(string subDirectory, string fileName, byte[] data)
		{
			string path = Path.Combine(Finder.Sandbox, subDirectory);
			Finder.CreateDirectory(path);
			string full = Path.Combine(path, fileName);
			try
			{
				// FileMode.Append adds to the end of the file or creates it. URLLoader calls this
				// once per chunk, so a file left from an earlier download keeps its old bytes in
				// front.
				FileStream file = new FileStream(full, FileMode.Append, FileAccess.Write);
				BinaryWriter bw = new BinaryWriter(file);
				// BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix.
				bw.Write(data);
				bw.Close();
				file.Close();
				return true;
			}
			catch (Exception ex)
			{
				UnityEngine.Log.Exception(ex.Message, new object[0]);
			}
			return false;
		}
		
		static Loader()
		{
			Loader._recFolder = Path.Combine(Finder.Resources, Loader._recsPath);
			Loader._materials = new Dictionary<string, UnityEngine.Material>();
			Loader._images = new Dictionary<string, UnityEngine.Texture2D>();
			Loader._prefabs = new Dictionary<string, UnityEngine.GameObject>();
			Loader._recs = new Dictionary<string, byte[]>();
			UnityEngine.Material[] materials = Loader.LoadAssetsOfType<UnityEngine.Material>(Loader._materialsPath);
			foreach (UnityEngine.Material material in materials)
			{
				Loader._materials[material.name] = material;
			}
			UnityEngine.Texture2D[] images = Loader.LoadAssetsOfType<UnityEngine.Texture2D>(Loader._imagesPath);
			foreach (UnityEngine.Texture2D image in images)
			{
				// Image keys drop everything from the first '@', so "icon@2x" is stored as "icon",
				// and variants with the same stem replace each other.
				Loader._images[Extension.RemoveToEnd(image.name, "@")] = image;
			}
			UnityEngine.GameObject[] prefabs = Loader.LoadAssetsOfType<UnityEngine.GameObject>(Loader._prefabsPath);
			foreach (UnityEngine.GameObject prefab in prefabs)
			{
				Loader._prefabs[prefab.name] = prefab;
			}
			TextAsset[] recs = Loader.LoadAssetsOfType<TextAsset>(Loader._recsPath);
			foreach (UnityEngine.TextAsset rec in recs)
			{
				Loader._recs[rec.name] = rec.bytes;
			}
		}
	}
}
