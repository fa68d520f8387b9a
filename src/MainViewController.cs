/*
 * Holds references to the view controllers, plus flags that record which overlay is open; other
 * controllers reach them through GameManager.main_VC. SetViewPositions fits the layout to the
 * screen's width-to-height ratio by enabling a banner, scaling views and moving the main camera.
 * CheckAdManager activates the ad manager object on first use.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;

public class MainViewController : MonoBehaviour {
	
	/// <summary>
	/// Each view sets its flag as it opens or closes; IsHintView, for example, gates the hint
	/// panel's per-frame refresh.
	/// </summary>
	[HideInInspector]public bool IsEndView = false;
	[HideInInspector]public bool IsHintView = false;
	[HideInInspector]public bool IsOptions = false;
	[HideInInspector]public bool IsTutorial = false;
	[HideInInspector]public bool IsShop = false;  
	[HideInInspector]public bool IsMissionView = false;  

	[HideInInspector] public string AdType ="Some";
	
	public GameViewController game_VC;
	public HintViewController hint_VC;
	public OptionsViewController option_VC;
	public ErrorViewController error_VC;
	public EndGameViewController endGame_VC;
	public EndGamePromoViewController endGamePromo_VC;
	public UpdateViewController update_VC;
	public RateUsViewController rateUs_VC;
	public TutorialViewController tutorial_VC;
	public NeedUpdateViewController needUpdate_vc;

	public GameObject wait_VC;
	public GameObject adManager;
	public GameObject banner1;
	public GameObject banner2;
	public GameObject banner3;
	public RectTransform viewAll;
	public RectTransform gridBack;	

	/// <summary>
	/// coef grows as the screen gets narrower than 3:4. A ratio of 0.5625 gives 1 - 0.75 = 0.25,
	/// while a ratio of 0.75 or wider is clamped to 0.
	/// </summary>
	public void SetViewPositions()
	{
		Constant.ratio = (Util.Settings.Screen.x / Util.Settings.Screen.y); 
		float coef = 1 - Constant.ratio/0.75f;
		if(coef <= 0){coef = 0;}
		Debug.Log("coef=" + coef);

        Debug.Log("resol=" + Util.Settings.Screen.x + "x" + Util.Settings.Screen.y);
        
		float offsetScale = 0.85f * coef;
		float offsetPosition = 50;


		// This chain sets banner and camera offsets for tall screens. The separate if below sets
		// grid scale and edge sizes, so any ratio under 0.67 or from 0.85 up takes that if's else
		// branch.
		if(Constant.ratio >=0.55f && Constant.ratio < 0.57f){
			Debug.Log("Ratio: 9:16");
			offsetScale = 0.26f;
			offsetPosition = 80;
			banner1.active=true;
		}else if(Constant.ratio >=0.57f && Constant.ratio < 0.61f){
			Debug.Log("Ratio: 3:5");
			banner2.active=true;			
		}else if(Constant.ratio >=0.61f && Constant.ratio < 0.63f){
			Debug.Log("Ratio: 10:16");				
			banner3.active=true;
		}
		else if(Constant.ratio >=0.63f && Constant.ratio < 0.67f){
			Debug.Log("Ratio: 2:3");		
			offsetScale = 0.06f;
			offsetPosition = 8;
		}

		if(Constant.ratio >=0.67f && Constant.ratio < 0.76f){
			Debug.Log("Ratio: 3:4");		
			offsetScale = 0.06f;
			offsetPosition = 8;				
			viewAll.localScale = new Vector3(0.9f, 0.9f, 1);
			gridBack.localScale = new Vector3(0.45f, 0.45f, 1); 
			Constant.outerEdgeSize = new Vector2(0.077f * Screen.width, 0);
			Constant.gridOfset = 0.5f * Screen.height / Screen.width - 0.57f;				
		}else
		if(Constant.ratio >=0.76f && Constant.ratio < 0.85f){
			Debug.Log("Ratio: 3:3.8");
			offsetScale = 0.06f;
			offsetPosition = 8;	
			viewAll.localScale = new Vector3(0.85f, 0.85f, 1);			
			gridBack.localScale = new Vector3(0.425f, 0.425f, 1);
			Constant.outerEdgeSize = new Vector2(0.105f * Screen.width, 0);
			Constant.gridOfset = 0.5f * Screen.height / Screen.width - 0.55f;									
		}else{
			Constant.outerEdgeSize = new Vector2(0.03f * Screen.width, 0);
			Constant.gridOfset = 0.5f * Screen.height / Screen.width-0.62f;				
		} 

 		// Example: ratio 0.5625 gives coef 0.25, so with offsetScale 0.26 the orthographic size
 		// grows by 26% and the camera rises 80 × 0.25 = 20 units. Calling this method again
 		// compounds both changes.
 		Camera.main.orthographicSize += Camera.main.orthographicSize * offsetScale;

		Camera.main.transform.position = new Vector3(
			Camera.main.transform.position.x,
			Camera.main.transform.position.y + (offsetPosition * coef),
			Camera.main.transform.position.z
			);
	}

	/// <summary>
	/// Returns true only when the ad manager is already active. Otherwise it shows the wait view,
	/// schedules activation 0.1 s later and returns false, so the caller's action does not run on
	/// that call.
	/// </summary>
	public bool CheckAdManager()
	{
		if(!adManager.active)
		{
			wait_VC.active = true;
			StartCoroutine(StartAdManager());
            return false;
        }
		return true;
	}

    private IEnumerator StartAdManager()
    {
        yield return new WaitForSeconds(0.1f);
        adManager.active = true;
    }
}
