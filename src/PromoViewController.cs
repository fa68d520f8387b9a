/*
 * Shows a promo view and a promo banner, and keeps each one's dismissed state in PlayerPrefs; both
 * show by default when no key is stored. Clicking either opens a store page. The banner click
 * hides only the banner, while the view click closes the view permanently and adds promoReward
 * through MoneyControl.AddMoney.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromoViewController : MonoBehaviour {

	public GameObject promoBanner;
	public int promoReward = 25;
	public string promoLink = "com.jalnotia.bytemaster";

	public void Start(){
		SetViewVisible(PlayerPrefs.GetInt("promoView1On", 1) == 1);
		promoBanner.SetActive(PlayerPrefs.GetInt("promoBanner1On", 1) == 1);
	}

	public void SetViewVisible(bool state){
		this.gameObject.active = state;
	}

	public void ClickOnBanner()
	{
		GotoLink();
		promoBanner.SetActive(false);
		PlayerPrefs.SetInt("promoBanner1On", 0);
	}

	public void ClickOnPromoView()
	{
		GotoLink();
		PromoClose();
		MoneyControl.AddMoney(promoReward);
	}

	public void PromoClose()
	{
		SetViewVisible(false);
		PlayerPrefs.SetInt("promoView1On",0);
	}	

	public void GotoLink(){
		Application.OpenURL("market://details?id=" + promoLink);
	}
}
