using UnityEngine;

/// <summary>
/// Base of the scene's sync tool (GMSyncProgress): saves the progress, takes the server's
/// configuration and checks the ad keys.
/// </summary>
public class GMSyncHelper : MonoBehaviour
{
	public enum syncType
	{
		dontMerge
	}

	/// <summary>
	/// Writes GMDataMngr.GameProgress to the local progress file through the GMProgressMngr on
	/// this object.
	/// </summary>
	public void SyncProgress()
	{
		GetComponent<GMProgressMngr> ().SaveLocalProgress (GMDataMngr.GameProgress);
	}

	/// <summary>
	/// Runs when the FuseBoxx session starts. The service hands back no game configuration here
	/// (there is no server), so the progress keeps its values.
	/// </summary>
	public void ConfigureProgressFromServer()
	{
		Debug.Log ("No progress configuration from the server");
	}

	/// <summary>
	/// Runs when the FuseBoxx session starts. An ad key still at "0" (or empty) is not set; the
	/// status names those, and is sent with SendAdKeyCheckEvent.
	/// </summary>
	public void StartCheckAdvertisementKeys()
	{
		GMProgress progress = GMDataMngr.GameProgress;
		string[] names = { "AdColony", "Chartboost", "InMobi", "HeyZap", "UnityAds" };
		string[] keys = { progress.AdColonyAppId, progress.CBAppId, progress.Inmobiappid, progress.HeyZapAppId, progress.UnityAdsAndroidAppId };

		string missing = "";
		for (int i = 0; i < keys.Length; i++) {
			if (string.IsNullOrEmpty (keys [i]) || keys [i] == "0") {
				missing += " " + names [i];
			}
		}
		progress.adKeyStatus = missing.Length == 0 ? "AD KEYS OK" : "NO AD KEYS:" + missing;
		GMDataMngr.StatisticEventsHandler.SendAdKeyCheckEvent ();
	}
}
