using UnityEngine;

/// <summary>
/// Plays the game's named clips. The on/off switch is kept in PlayerPrefs ("soundOn", 1 or 0),
/// so it survives a restart; sound starts on.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _active;
	public static SoundManager Active{
		get{
			// The scene's one; looked up again after a scene reload destroys it.
			if (_active == null) {
				_active = FindObjectOfType<SoundManager> ();
			}
			return _active;
		}
	}

	public void PlayClip(string clipName)
	{
		// There is no audio output here, so playing a clip is a log line.
		if (PlayerPrefs.GetInt ("soundOn", 1) == 1) {
			Debug.Log ("PlayClip " + clipName);
		}
	}

	/// <summary>
	/// Switches sound on or off and returns true when it is now on.
	/// </summary>
	public bool SoundOnOff()
	{
		bool on = PlayerPrefs.GetInt ("soundOn", 1) == 0;
		PlayerPrefs.SetInt ("soundOn", on ? 1 : 0);
		return on;
	}
}
