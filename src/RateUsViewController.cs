/*
 * Rate-us prompt that locks the field while shown. Closing it, either directly or through the rate
 * button, adds 7 through MoneyControl.AddMoney; the rate button also opens the store page.
 */
using UnityEngine;

public class RateUsViewController : MonoBehaviour {

	public void SetViewVisible(bool state){
		this.gameObject.active = state;
		GameManager.lockField = state;
	}

	public void RateUsClose(){
		SetViewVisible(false);
		MoneyControl.AddMoney(7);
	}

	public void ButtonRateUs(){
		RateUsClose();
		Application.OpenURL("market://details?id=" + GMDataMngr.GameProgress.marketIdAndroid);
	}
}
