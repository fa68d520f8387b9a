using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Reads and writes the local progress file, LocalProgressFileName under
/// Application.persistentDataPath. GMProgress is written with BinaryFormatter, so its
/// NonSerialized fields are left out and come back as 0.
/// </summary>
public class GMProgressMngr : GMProgressHelper
{
	string LocalProgressPath{
		get { return Path.Combine (Application.persistentDataPath, LocalProgressFileName); }
	}

	/// <summary>
	/// The saved progress, or a new one when there is no file. A file that can't be read as a
	/// GMProgress is logged and a new progress is returned.
	/// </summary>
	public GMProgress LoadLocalProgress()
	{
		if (!File.Exists (LocalProgressPath)) {
			return new GMProgress ();
		}
		using (FileStream stream = File.OpenRead (LocalProgressPath)) {
			try {
				GMProgress progress = new BinaryFormatter ().Deserialize (stream) as GMProgress;
				if (progress != null) {
					return progress;
				}
			} catch (SerializationException e) {
				Debug.LogException (e);
			}
		}
		Debug.LogError ("Local progress " + LocalProgressPath + " can't be read, starting a new one");
		return new GMProgress ();
	}

	public void SaveLocalProgress(GMProgress progress)
	{
		using (FileStream stream = File.Create (LocalProgressPath)) {
			new BinaryFormatter ().Serialize (stream, progress);
		}
	}

	public void DeleteLocalProgress()
	{
		File.Delete (LocalProgressPath);
	}
}
