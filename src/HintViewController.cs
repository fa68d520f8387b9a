/*
 * Drives the hint panel. ShowHintMenu stores which hint is selected, shows the panel and fills it,
 * and while GameManager.main_VC.IsHintView is set, Update refills it every frame. Each refill uses
 * the same test as HintButton: the player's level must be at least Constant.HintsPrice for the
 * hint and Constant.HintsAvailability must be above zero. When the test fails, the panel shows a
 * countdown if GameTimer holds a timer for the hint, and a level or connection message if it does
 * not. Every method reads the stored hint index, so it must be set before the panel is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UIEditor.Core;
using UnityEngine;
using UnityEngine.UI;


public class HintViewController : MonoBehaviour
{
	/// <summary>
	/// Index of the hint being shown. It indexes the Constant hint arrays, hint and
	/// hintTutorialPiclist, and is passed to GameTimer.
	/// </summary>
	int hintNumber;
	
	public List<HintItem> hint;
	public Text hintTitle;
	public Text hintText;
	public Text hintBuyText;
	public Text hintUseText;
	public Text hintPriceText;
	public Image hintTutorialPic;
	public List<Sprite> hintTutorialPiclist;
	public RectTransform hintArrow;
	public RectTransform HintButtonViewAds;
	public RectTransform HintButtonUnlock;

	/// <summary>
	/// Looks up each reference left unset in the Inspector by scene object name. hintPriceText,
	/// hint and hintTutorialPiclist have no lookup, so they must be assigned in the Inspector.
	/// </summary>
	void Start()
	{
		if(hintTitle == null)
		{
			hintTitle = GameObject.Find("HintTitle").GetComponent<Text>();
		}
		if(hintText == null)
		{
			hintText = GameObject.Find("HintText").GetComponent<Text>();
		}
		if(hintBuyText == null)
		{
			hintBuyText = GameObject.Find("HintBuyText").GetComponent<Text>();
		}
	
		if(hintUseText == null)
		{
		hintUseText = GameObject.Find("HintUseText").GetComponent<Text>();
		}
		if(hintTutorialPic == null)
		{
			hintTutorialPic = GameObject.Find("HintTutorialPic").GetComponent<Image>();
		}
		if(hintArrow == null)
		{
			hintArrow = GameObject.Find("HintArrow").GetComponent<RectTransform>();
		}
		if(HintButtonViewAds == null)
		{
			HintButtonViewAds = GameObject.Find("HintButtonViewAds").GetComponent<RectTransform>();
		}
		if(HintButtonUnlock == null)
		{
			HintButtonUnlock = GameObject.Find("HintButtonUnlock").GetComponent<RectTransform>();
		}

	}
	/// <summary>
	/// Refreshes the panel every frame while it is open, which keeps the countdown text moving.
	/// </summary>
	void Update()
	{
		if(GameManager.main_VC.IsHintView)
		{
			UpdateHintMenu();
		}
	}
	public void HintClose()
	{
		SetHintViewVisible(false);
	}
	/// <summary>
	/// If the ad manager object is inactive, CheckAdManager shows the wait view and activates the
	/// manager shortly after, so no ad plays on this press and AdType is set to "Some" instead.
	/// </summary>
	public void HintButtonAds()
	{
		if(GameManager.main_VC.CheckAdManager())
		{
			Ads.AdManager.ShowSomeAd();
		}else{
			GameManager.main_VC.AdType = "Some";
		}	
	}
	/// <summary>
	/// Example: with level 5, HintsPrice 3 and HintsAvailability 1 the hint is used; with level 2,
	/// or with availability 0, a purchase starts instead.
	/// </summary>
	public void HintButton()
	{
		if(GMDataMngr.GameProgress.Level >= Constant.HintsPrice[hintNumber] && Constant.HintsAvailability[hintNumber] > 0)
		{
			HintUse();
		}
		else
		{
			HintUnlock();
		}
	}

	private void HintUnlock()
	{
		Assets.Sources.Data.SocialServicesHelper.PurchaseHint(
			Assets.Sources.Data.SocialServicesHelper.hintPurchaseSKU, 
			hintNumber);
	}

	private void HintUse()
	{
		// Hiding first restores the z position of the game's button for the current hintNumber,
		// before game_VC acts on the hint.
		SetHintViewVisible(false);
		GameManager.main_VC.game_VC.HintUse(Constant.GetHintName(hintNumber));
	}

	public bool GetHintViewVisible()
	{
		return this.gameObject.active;
	}
	/// <summary>
	/// Besides toggling the panel, this moves the game's button for this hint to z -10 while shown
	/// and back to 10 when hidden.
	/// </summary>
	public void SetHintViewVisible(bool state)
	{
		this.gameObject.active = state;
		GameManager.main_VC.IsHintView = state;
		if(state)
		{
			GameManager.main_VC.game_VC.SetHintButtonZposition(Constant.GetHintName(hintNumber),-10);
		}else{
			GameManager.main_VC.game_VC.SetHintButtonZposition(Constant.GetHintName(hintNumber),10);
		}
	}

	/// <summary>
	/// hintNumber must be assigned before SetHintViewVisible(true), because activating the object
	/// runs OnEnable, which reads hintNumber to place the arrow and pick the picture.
	/// </summary>
	public void ShowHintMenu(int hintId)
	{
		hintNumber = hintId;
		SetHintViewVisible(true);
		UpdateHintMenu();
	}

	/// <summary>
	/// Runs each time the panel becomes active, so the arrow and picture follow the current
	/// hintNumber. The arrow takes the x of the matching hint item and keeps its own y.
	/// </summary>
	public void OnEnable(){
		SetHintArrowPosition();
		SetHintTutorialPic();
	}

	public void UpdateHintMenu()
	{	
		if(GMDataMngr.GameProgress.Level >= Constant.HintsPrice[hintNumber] && Constant.HintsAvailability[hintNumber] > 0)
		{	
			SetAvalibleHintMenu();
		}
		else
		{
			SetUnAvalibleHintMenu();
		}
	}


	private void SetHintTutorialPic()
	{	
		hintTutorialPic.sprite = hintTutorialPiclist[hintNumber];
	}

	private void SetHintArrowPosition()
	{
		float x = hint[hintNumber].GetComponent<RectTransform>().anchoredPosition.x;
		hintArrow.anchoredPosition = new Vector2(x, hintArrow.anchoredPosition.y); 
	}


	private void SetAvalibleHintMenu()
	{
		hintTitle.text = "HINT \"" + Constant.GetHintName(hintNumber) + "\" IS AVAILABLE";
		hintText.text = string.Empty;
		hintBuyText.gameObject.active = false ;
		hintPriceText.gameObject.active = false;
		hintUseText.gameObject.active = true;
		HintButtonViewAds.gameObject.active = false;
		// The unlock button is centred at x 0 because the ad button is hidden in this layout.
		HintButtonUnlock.anchoredPosition = new Vector2(0,HintButtonUnlock.anchoredPosition.y);
	}
	
	private void SetUnAvalibleHintMenu()
	{	
		hintPriceText.text = Assets.Sources.Data.SocialServicesHelper.hintprice;
		hintBuyText.gameObject.active = true ;
		hintPriceText.gameObject.active = true;
		hintUseText.gameObject.active = false;
	
		// A timer for this hint means the hint is on a cooldown; with no timer, the block comes
		// from level or connection.
		if(GameTimer.GetTimer(hintNumber) != null){
			SetHintMenuTimer();
		}
		else
		{
			SetHintMenuLevel();
		}
	}

	private void SetHintMenuTimer()
	{
		hintTitle.text = "HINT \"" + Constant.GetHintName(hintNumber) + "\" WILL BE AVAILABLE IN…";
		// In double mode, the countdown is read from the timer at Constant.hintDuobleId instead of
		// this hint's own timer.
		if(GameManager.main_VC.game_VC.isDouble)
		{
			hintText.text = Constant.ConvertTimeHHMMSS((int)GameTimer.GetTimer(Constant.hintDuobleId).interval);
		}
		else
		{
			hintText.text = Constant.ConvertTimeHHMMSS((int)GameTimer.GetTimer(hintNumber).interval);
		}
		
		HintButtonViewAds.gameObject.active = true;
		// With the ad button shown, the unlock button moves to x 255 to sit beside it.
		HintButtonUnlock.anchoredPosition = new Vector2(255,HintButtonUnlock.anchoredPosition.y);
	}

	private void SetHintMenuLevel()
	{
		hintTitle.text = "HINT \"" + Constant.GetHintName(hintNumber) + "\" IS NOT AVAILABLE" ;
		HintButtonViewAds.gameObject.active = false;
		HintButtonUnlock.anchoredPosition = new Vector2(0,HintButtonUnlock.anchoredPosition.y);

		// Availability 0 is reported as a connection problem. Otherwise the required level comes
		// from HintsStartPrice, a different array from the HintsPrice used in the availability
		// test.
		if(Constant.HintsAvailability[hintNumber] == 0){
			hintText.text = "NO INTERNET CONNECTION" ;
		}else{
			hintText.text = "REACH LEVEL " + Constant.HintsStartPrice[hintNumber];
		}
	}

	/// <summary>
	/// Starts the delayed reduction as a coroutine, so the caller returns at once.
	/// </summary>
	public void ReduceHintTime(int time){
		StartCoroutine(ReduceHintTimeDelay(1,time));
	}

	/// <summary>
	/// Waits sec seconds, plays the hint text's animation, then shortens the current hint's timer.
	/// For example, an interval of 120 reduced by 30 leaves 90, which is also written through
	/// GameTimer.SetHintAvailability, keyed by the hint index as a string. Nothing changes if no
	/// timer exists.
	/// </summary>
	IEnumerator ReduceHintTimeDelay(float sec, int reduceTime)
	{
		yield return new WaitForSeconds(sec);
		this.hintText.GetComponent<Animation>().Play();
		var timer = GameTimer.GetTimer(hintNumber);
		if(timer != null)
		{
			timer.interval -= reduceTime;
			GameTimer.SetHintAvailability(hintNumber.ToString(), (int)timer.interval);
		}
	}
}
