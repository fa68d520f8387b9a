/*
 * Compares the build's bundle version with the one stored in game progress. When the build is
 * older, it shows an update panel that also locks the field.
 */
using UnityEngine;
using System;

public class NeedUpdateViewController : MonoBehaviour {

	public void SetViewVisible(bool state){
		this.gameObject.active = state;
		GameManager.lockField = state;
	}

	public void ButtonUpdate(){
		Application.OpenURL("market://details?id=" + GMDataMngr.GameProgress.marketIdAndroid);
	}

	public void CheckVersion(){
		Debug.Log("********* Current Version - " + Constant.bundleVersion);
		Debug.Log("********* Store Version - " + GMDataMngr.GameProgress.bundleVersion);


		// Equal versions hide the panel; only a strictly lower local version shows it.
		if (Constant.bundleVersion < GMDataMngr.GameProgress.bundleVersion){
			SetViewVisible(true);
		}
		else {
			SetViewVisible(false);
		}
	}

}
