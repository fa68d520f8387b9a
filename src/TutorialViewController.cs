/*
 * Shows tutorial overlays. SetViewVisible toggles the overlay, locks the field and records the
 * state on main_VC, and each Show method opens it with its own title, text, sprite and arrow. The
 * capacity screens show the drip arrow, the level-up screen shows the level-up arrow, and
 * HideTutorial closes the overlay and hides the extra arrow. tutorialView0 is a separate start
 * screen toggled on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialViewController : MonoBehaviour {

	public GameObject tutorialView;
	public GameObject tutorialView0;
	public Text tutorialTitle;
	public Text tutorialText;
	public Image tutorialImage;
	public GameObject tutorialArrow;

	public GameObject arrowLevelUp;
	public GameObject arrowCapacityDrip;
	public Sprite capacity1;
	public Sprite capacity2;

	public void SetStartTutorialVisible(bool state){
		tutorialView0.active = state;
	}

	public bool GetViewVisible()
	{
		return this.gameObject.active;
	}

	public void SetViewVisible(bool state){
		this.gameObject.active = state;
		GameManager.lockField = state;
		GameManager.main_VC.IsTutorial = state;
	}


	public void ShowCapacityTutorial(){
		Debug.Log("ShowCapacityTutorial");
		SetViewVisible(true);
		tutorialTitle.text= "DRIP MEMORY";
		tutorialText.text= "TO INCREASE YOUR CAPACITY";
		tutorialImage.sprite = capacity2;
		arrowLevelUp.active = false;
		arrowCapacityDrip.active = true;
	}


	/// <summary>
	/// Same layout as the first capacity screen, with different wording.
	/// </summary>
	public void ShowCapacityTutorial2(){
		Debug.Log("ShowCapacityTutorial2");
		SetViewVisible(true);
		tutorialTitle.text= "YOU CAN DRIP";
		tutorialText.text= "ANYTIME";
		tutorialImage.sprite = capacity2;
		arrowLevelUp.active = false;
		arrowCapacityDrip.active = true;
	}

	/// <summary>
	/// Only shows the extra arrow; it does not open the overlay or lock the field.
	/// </summary>
	public void ShowCapacityTutorial3(){
		tutorialArrow.active = true;
	}

	public void ShowLevelUpTutorial(){
		Debug.Log("ShowLevelUpTutorial");
		SetViewVisible(true);
		tutorialTitle.text= "TAP \"LEVEL UP\" TO REACH NEXT LEVEL";
		tutorialText.text= "LEVEL INDICATOR IS FULL";
		tutorialImage.sprite = capacity1;
		arrowLevelUp.active = true;
		arrowCapacityDrip.active = false;
	}

	public void HideTutorial(){
		Debug.Log("HideTutorial");
		SetViewVisible(false);
		// The null check lets HideTutorial run when no extra arrow is assigned.
		if(tutorialArrow != null)
		{
			tutorialArrow.active = false;
		}
	}

}
