/*
 * Handles the options menu. SetVisible toggles the menu's VisualNode, records the state on main_VC
 * and disables touch on the game view while the menu is open. The buttons reset or restart the
 * grid, toggle sound, or open the achievements and leaderboard screens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UIEditor.Node;
using UnityEngine.SocialPlatforms;
using Assets.Sources.Data;

public class OptionsViewController : MonoBehaviour
{
	public Text	soundText;
	public Text gctext;
	public GameObject ResetWindow;

	public int cheatCounter = 0;

	void Awake()
	{
	}

	public void SetInvisible()
	{
		SetVisible(false);
	}

	public void SetVisible(bool visible)
	{
		
		GetComponent<VisualNode>().IsVisible = visible;
		GameManager.main_VC.IsOptions = visible;
		GameManager.main_VC.game_VC.SetViewTouchable(!visible);
		// The reset confirmation window is hidden on every open and close, so it never carries
		// over to the next opening.
		ResetWindow.active = false;

		if(visible){
			gctext.text = "ACHIEVEMENTS";
		}		
	}

	public void OptionBack()
	{
		SetVisible (false);
	}

	public void ResetField()
	{
		// The grid is reset before the menu closes, and closing the menu re-enables touch on the
		// game view.
		Core.Grid.Instance.Reset ();
		SetVisible (false);
	}

	public void ClearField()
	{
		print("Clear Field");
		Core.Grid.Instance.RestartAll ();
		SetVisible (false);
	}


	public void ButtonIcloud()
	{	

	}

	IEnumerator Cheat()
	{
		yield return new WaitForSeconds(2);
		cheatCounter=0;
	}


	//Social services
	//*****************
	public void GameCenter()
	{
		// Authentication is asynchronous, so the achievements UI is requested once it succeeds.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) =>
			{
				Debug.Log("User Authenticate: " +  success ); 
				if (success) Social.ShowAchievementsUI ();
			});
		}
		else
			Social.ShowAchievementsUI ();
	}

	public void Sound(){	
		// SoundOnOff's return value is shown as the new sound state.
		if(SoundManager.Active.SoundOnOff()) {
			soundText.text = "SOUND: ON";
		}else{
			soundText.text = "SOUND: OFF";
		}
	}	
	
	public void LeaderBoard(){
		Assets.Sources.Data.SocialServicesHelper.ShowLeaderboardUI ();
	}
}
