/*
 * Update prompt: showing it locks the field and closing it unlocks the field. The update button
 * opens the store page for the id kept in game progress and leaves the prompt open.
 */
using UnityEngine;

public class UpdateViewController : MonoBehaviour {

	public void SetViewVisible(bool state){
		this.gameObject.active = state;
		GameManager.lockField = state;
	}

	public void UpdateClose(){
		SetViewVisible(false);
	}
	
	public void ButtonUpdate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + GMDataMngr.GameProgress.marketIdAndroid);
	}
}
