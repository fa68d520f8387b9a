/*
 * When useFuseBoxx is set, Start turns on FuseBoxx logging and opens a session using the
 * configured API string.
 */
using System;
using UnityEngine;

public class GMModulesMngr : MonoBehaviour
{

	public bool useFuseBoxx;
	public string FuseBoxxApiString;

	void Start(){

		if(useFuseBoxx){
			Debug.Log("Try to start session!");
			FuseBoxx.enableLogs = true;
			// Both SyncTool handlers are subscribed before StartSession is called.
			FuseBoxx.SessionStartAction += GMDataMngr.SyncTool.ConfigureProgressFromServer;
			FuseBoxx.SessionStartAction += GMDataMngr.SyncTool.StartCheckAdvertisementKeys;

			FuseBoxx.StartSession(FuseBoxxApiString);
		}
	}

}
