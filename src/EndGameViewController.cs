/*
 * Drives the end-of-game panel. Each player choice after losing (replay, promo, save field) stores
 * a choice string in game progress and sends a wasted event before acting. Replay counts the score
 * down over a delay that grows with the score, then a coroutine resets the grid and hides the end
 * views. SetViewVisible sets the shared IsEndView flag that PlayScoreBarAnimation reads, so call
 * it before the animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Assets.Sources.Data;

public class EndGameViewController : MonoBehaviour
{
    public GameObject EndWastedText;
    public GameObject EndGameSaveField;
    public Button SaveFieldButton;
	public Button SaveFieldBuyButton;
	public Text SaveFieldPrice;

    // Use this for initialization
	void Start () 
    {

	}

    public void ClearField()
    {
        // The delay grows with score relative to capacity, e.g. score 300 and capacity 100 give 4
        // seconds.
        float time = 1 + Constant.curScore / GMDataMngr.GameProgress.Capacity;
        GameManager.main_VC.game_VC.ScoreSetAndIndicate(0, true, time);
        // The reset waits the same delay so the grid is cleared only after the score countdown has
        // run.
        StartCoroutine(ClearFieldAfter(time));
        GMDataMngr.GameProgress.choiceAfterWasted = "Replay_Level";
        GMDataMngr.StatisticEventsHandler.SendWastedEvent();
    }

    public void PlayScoreBarAnimation()
    {
		if(GameManager.main_VC.IsEndView)
        {
            GameManager.main_VC.game_VC.TopBar.GetComponent<Animation>().Play();
            GameManager.main_VC.game_VC.capacityFill.GetComponent<Animation>().Play();
            GameManager.main_VC.game_VC.capacityFull.GetComponent<Animation>().Play();
        }
        else
        {
            // Stopping leaves the images at whatever colour the animation reached, so both are
            // reset to opaque white.
            GameManager.main_VC.game_VC.capacityFill.GetComponent<Animation>().Stop();
            GameManager.main_VC.game_VC.capacityFill.GetComponent<Image>().color = new Color(1,1,1,1);
            GameManager.main_VC.game_VC.capacityFull.GetComponent<Animation>().Stop();
            GameManager.main_VC.game_VC.capacityFull.GetComponent<Image>().color = new Color(1,1,1,1);

        }
    }

    public void ShowAds()
    {
        GameManager.main_VC.endGamePromo_VC.SetViewVisible(true);
        GMDataMngr.GameProgress.choiceAfterWasted = "Save_Progress";
        GMDataMngr.StatisticEventsHandler.SendWastedEvent();
    }

    public void ShowSaveField()
    {
		SaveFieldPrice.text = SocialServicesHelper.savefieldprice;
		// The buy button is enabled only when the player's money covers the save-field price.
		SaveFieldBuyButton.interactable = MoneyControl.GetMoney () >= Constant.saveFeildPrice;
        Core.Grid.Instance.Show3BackField();
        GMDataMngr.GameProgress.choiceAfterWasted = "Save_Field";
        GMDataMngr.StatisticEventsHandler.SendWastedEvent();
    }

    private IEnumerator ClearFieldAfter(float time)
    {
        yield return new WaitForSeconds(time);
        Core.Grid.Instance.RestartAll();
        GameManager.main_VC.option_VC.SetVisible(false);
        GameManager.main_VC.endGamePromo_VC.SetViewVisible(false);
        EndGameSaveField.active = false;
        Trigger endTimer = GameTimer.GetTimer(Constant.endGameTimerId);
        // The end-game timer may not exist, so it is destroyed only if found.
        if (endTimer != null)
        {
            endTimer.DestroyTrigger();
        }
        GameTimer.SetHintAvailability(Constant.endGameTimerId.ToString(), 0);
    }

    public void SaveProgress()
    {
        Core.Grid.Instance.Restart();
    }

    public void ShowMenu()
    {
        GetComponent<Animation>().Play("ShowEndView");
    }

    public void SetViewVisible(bool state)
    {
        GetComponent<UIEditor.Node.VisualNode>().IsVisible = state;
		GameManager.main_VC.IsEndView = state;
        // Saving the field is enabled only with at least three back moves, matching
        // Show3BackField.
        SaveFieldButton.interactable = Core.Grid.Instance.backMovesCounter >= 3;
    }

    public void SetViewTouchable(bool state)
    {

    }
}
