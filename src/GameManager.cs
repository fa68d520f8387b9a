/*
 * Holds global flags and lazily caches scene components, each found by GameObject name on first
 * access and reused afterwards.
 */
using UnityEngine;

public static class GameManager  {

	public static bool movingCells;
	public static bool lockField =false;

	private static GridSettings _gridSettings;
	public static GridSettings gridSettings{
		get{ 
			// A destroyed Unity object compares equal to null here, so after a scene reload the
			// lookup runs again.
			if (_gridSettings != null) {
				return _gridSettings;
			} else {
				// GameObject.Find returns null when no active object has this name, and
				// GetComponent then throws.
				GridSettings gs = GameObject.Find ("Grid").GetComponent<GridSettings> ();
				_gridSettings = gs;
				return gs;
			}
		}
	}

	private static MainViewController _mainViewController;
	public static MainViewController main_VC{
		get{ 
			if (_mainViewController != null) {
				return _mainViewController;
			} else {
				MainViewController mvc = GameObject.Find ("VeiwManager").GetComponent<MainViewController> ();
				_mainViewController = mvc;
				return mvc;
			}
		}
	}

	private static Statistics _statistics;
	public static Statistics statistics{
		get{ 
			if (_statistics != null) {
				return _statistics;
			} else {
				Statistics vs = GameObject.Find ("SocialHelper").GetComponent<Statistics> ();
				_statistics = vs;
				return vs;
			}
		}
	}



}
