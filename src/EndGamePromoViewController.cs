/*
 * Drives the end-game promo panel, which offers three ways to shorten the end-game timer: a
 * purchase, an interstitial ad or a video ad. The panel's labels are filled from Constant and
 * SocialServicesHelper each time it is enabled, and while it is shown the end-game view beneath it
 * takes no touches. A reduction passed to ReduceEndGameTime reaches the shared timer one second
 * later, and Update reads that timer every frame to redraw the countdown.
 */
using Assets.Sources.Data;
using UnityEngine;
using UnityEngine.UI;
using UIEditor.Node;

public class EndGamePromoViewController : MonoBehaviour {
	
	public View endPromoView;
	public View errorView;
    public Text EndTimerText;
    public Text endPriceText;
    public Text endVideoReduceTime;
    public Text endBannerReduceTime;

	void Start () {
	
	}

    void OnEnable()
    {
        endVideoReduceTime.text = "-" + Constant.ConvertTimeHHMM(Constant.GetVideoReduceTimeValue());
        endBannerReduceTime.text = "-" + Constant.ConvertTimeHHMM(Constant.GetBannerReduceTimeValue());
        endPriceText.text = SocialServicesHelper.endgameprice;
    }

	public void SetViewVisible (bool state)
	{
		this.gameObject.active = state;
		// Touches on the end-game view are allowed only while this panel is hidden.
		GameManager.main_VC.endGame_VC.SetViewTouchable(!state);
	}

	public void ShowError (bool state){
		errorView.gameObject.active = state;
	}

	public void errorClose(){
		ShowError(false);
	}

	public void ButtonBack ()
	{
		SetViewVisible(false);
	}

	public void ButtonPayMoney ()
	{
		SocialServicesHelper.PurchaseProduct (SocialServicesHelper.endGamePurchaseSKU);
	}

    public void ViewBanner()
    {
        print("ViewBanner");
		// When CheckAdManager is false no ad is shown, and only the wanted ad type is recorded in
		// AdType.
		if (GameManager.main_VC.CheckAdManager())
            Ads.AdManager.ShowInterstitialAd();
        else
            GameManager.main_VC.AdType = "Banner";
    }


    public void WatchVideo()
    {
        print("WatchVideo");
		if (GameManager.main_VC.CheckAdManager())
            Ads.AdManager.ShowVideoAd();
        else
            GameManager.main_VC.AdType = "Video";
    }

    public void ReduceEndGameTime(int time)
    {
        StartCoroutine(ReduceEndGameTimeDelay(1, time));
    }

    System.Collections.IEnumerator ReduceEndGameTimeDelay(float sec, int reduceTime)
    {
        yield return new WaitForSeconds(sec);
         
        EndTimerText.GetComponent<Animation>().Play();
        Trigger aa = GameTimer.GetTimer(Constant.endGameTimerId);
        if (aa != null)
        {
            // The trigger's interval is lowered in place, and the new value, truncated to int, is
            // stored again with SetHintAvailability under the timer id as a string. If no timer
            // exists, nothing changes but the animation still plays.
            aa.interval -= reduceTime;
            GameTimer.SetHintAvailability(Constant.endGameTimerId.ToString(), (int)aa.interval);
        }

    }

    void Update()
    {
        // The interval is cast to int before formatting, so any fractional part is dropped from
        // the display.
        this.EndTimerText.text = Constant.ConvertTimeHHMMSS(
			(int)GameTimer.GetTimer(Constant.endGameTimerId).interval);
    }
}
