using UnityEngine;

/// <summary>
/// The game's data for the run: its progress, the scene's sync tool and the statistics sender.
/// </summary>
public static class GMDataMngr
{
	private static GMProgressMngr _progressMngr;
	private static GMProgress _gameProgress;

	/// <summary>
	/// One progress for the whole run: the local progress, or a new one when none is saved.
	/// </summary>
	public static GMProgress GameProgress{
		get{
			// A new run has no progress manager yet, so it makes one and loads.
			if (_progressMngr == null) {
				LoadGameProgress ();
			}
			return _gameProgress;
		}
	}

	/// <summary>
	/// The progress manager lives on an object kept across scene loads, so it lasts the run.
	/// </summary>
	private static void LoadGameProgress()
	{
		GameObject go = new GameObject ("GMDataMngr");
		Object.DontDestroyOnLoad (go);
		_progressMngr = go.AddComponent<GMProgressMngr> ();
		_gameProgress = _progressMngr.LoadLocalProgress ();
	}

	private static GMSyncProgress _syncTool;
	public static GMSyncProgress SyncTool{
		get{
			// The scene's one; looked up again after a scene reload destroys it.
			if (_syncTool == null) {
				_syncTool = Object.FindObjectOfType<GMSyncProgress> ();
			}
			return _syncTool;
		}
	}

	private static GMStatisticEventsHandler _statisticEventsHandler;
	public static GMStatisticEventsHandler StatisticEventsHandler{
		get{
			if (_statisticEventsHandler == null) {
				_statisticEventsHandler = new GMStatisticEventsHandler ();
				_statisticEventsHandler.statisticsDelegate = new GMStatistics ();
			}
			return _statisticEventsHandler;
		}
	}

	/// <summary>
	/// Deletes the local progress, so the next run starts from a new one. The progress in memory
	/// keeps what the caller has set, and a later SyncProgress saves it again.
	/// </summary>
	public static void ResetLocalProgress()
	{
		if (_progressMngr == null) {
			LoadGameProgress ();
		}
		_progressMngr.DeleteLocalProgress ();
	}
}
