/*
 * Drives the in-game HUD: the score/capacity and level bars, the capacity, level-up, shop, option
 * and mission buttons, the hint buttons with their cooldown timers, and the timed booster. Every
 * score change goes through ScoreSetAndIndicate, which clamps Constant.curScore to
 * GMDataMngr.GameProgress.Capacity, switches the full-capacity state and redraws both bars through
 * BarIndicate. HintClick opens the hint menu or cancels a selection, and HintUse starts a hint.
 * HintUsed then starts a GameTimer cooldown, whose callback Send unlocks the hint again. Most
 * state lives in static fields of Constant, in GameManager.main_VC and in PlayerPrefs, all shared
 * with other classes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UIEditor;
using UIEditor.Node;
using Core;
using Assets.Sources.Data;

public class GameViewController : MonoBehaviour
{
    public GameObject TopBar;
    public Text TextScores;
    public Text TextCapacity;
    public Text TextCurLevel;
    public Text MoneyText;
    public Text ComboText;

    public GameObject ButtonLevelUp;
    public GameObject ButtonLevelUpRound;
    public GameObject ButtonDribCapacity;
    public Image iconDribCapacity;
    public GameObject capacityFill;
    public GameObject capacityFull;
    public GameObject levelFill;
    public GameObject levelFull;
    public Text ResetCoins;
    public GameObject BuyMoneyPanel;
    public GameObject RechargeEnergyPanel;
    public GameObject ByteSpeedPlus;
    /// <summary>
    /// True from the start of HintDoubleStart until HintDoubleEnd begins; while set, Update shrinks
    /// the booster mask and LevelIndicate leaves the level label untouched.
    /// </summary>
    public bool isDouble;
    /// <summary>
    /// Reads Grid.Instance on each access, so it follows whatever the singleton holds at that
    /// moment.
    /// </summary>
    private Grid grid { get { return Grid.Instance; } }

    void Awake()
    {
    }
    public void Update()
    {
        
        // While the booster runs, the vertical scale of its mask is (duration - interval) /
        // duration: a duration of 60 with an interval of 15 gives 0.75. Once the timer is gone,
        // the mask returns to full height.
        if (isDouble)
        {
			Vector3 scale = GameManager.main_VC.hint_VC.hint[(int) HintType.Booster].mask.GetComponent<RectTransform>().localScale;
            if (GameTimer.GetTimer(Constant.hintDuobleId) != null)
            {

				scale.y = (((float)Constant.hintDuobleTime - GameTimer.GetTimer(Constant.hintDuobleId).interval ) / ((float)Constant.hintDuobleTime));

            }
            else
            {
                scale.y = 1;
            }
			GameManager.main_VC.hint_VC.hint[(int) HintType.Booster].mask.GetComponent<RectTransform>().localScale = scale;
        }

        // Each open overlay is checked on its own, so options, hint view and shop can all close on
        // the same Escape press.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (GameManager.main_VC.IsOptions)
            {
                GameManager.main_VC.option_VC.SetVisible(false);
            }

            if (GameManager.main_VC.IsHintView)
            {
                GameManager.main_VC.hint_VC.SetHintViewVisible(false);
            }

            if (GameManager.main_VC.IsShop == true)
            {
                Idle.Instance.SetShopVisible(false);

            }
        }
        // The menu key opens options after closing the hint view, unless options or the end view
        // is already showing; in that case it hides options instead.
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            if (!GameManager.main_VC.IsOptions && !GameManager.main_VC.IsEndView)
            {

                if (GameManager.main_VC.IsHintView)
                {
                    GameManager.main_VC.hint_VC.SetHintViewVisible(false);
                }
                OptionMenu(true);
            }
            else
            {
                GameManager.main_VC.option_VC.SetVisible(false);
            }
        }
    }


    void Start()
    {   
        // Draws both bars from the stored score with a 0.1 s fill, restores hint cooldowns and
        // picks the capacity icon before choosing a banner.
        BarIndicate(true, 0.1f);
        CheckHintsAvailability();
        SetNewCapacityIcon(GMDataMngr.GameProgress.Capacity);
        // At most one banner is enabled, because the half-open ratio ranges do not overlap; a
        // ratio below 0.55 or at 0.63 and above leaves all three off.
        GameManager.main_VC.banner1.active = false;
        GameManager.main_VC.banner2.active = false;
        GameManager.main_VC.banner3.active = false;
        if (Constant.ratio >= 0.55f && Constant.ratio < 0.57f)
            GameManager.main_VC.banner1.active = true;
        if (Constant.ratio >= 0.57f && Constant.ratio < 0.61f)
            GameManager.main_VC.banner2.active = true;
        if (Constant.ratio >= 0.61f && Constant.ratio < 0.63f)
            GameManager.main_VC.banner3.active = true;
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Regaining focus re-reads the saved unlock times, so cooldowns that ran out in the
        // background show as available.
        if (focusStatus)
        {
            CheckHintsAvailability();
        }
    }

    public void LevelUpClick()
    {


        // Below the price for the current level, the click does nothing.
        if (Constant.curScore >= grid.GetLevelUpPrice(GMDataMngr.GameProgress.Level))
        {
            grid.LevelUp();

        }

    }

    void OptionClick(ICall call)
    {
        OptionMenu(true);
    }

    public void OptionMenu(bool visible)
    {
        GameManager.main_VC.option_VC.SetVisible(visible);
    }

    public void ShopClick()
    {
        Idle.Instance.SetShopVisible(!GameManager.main_VC.IsShop);
    }

    /// <summary>
    /// Picks the icon by the power-of-1024 band the value falls in: 5000 is at least 2^10 = 1024
    /// but below 2^20, so the second icon is used. A NaN value fails every comparison, so icon
    /// stays null and only the warning is printed.
    /// </summary>
    public Sprite SetNewCapacityIcon(float points)
    {
        Sprite icon = null;
        if (points < Mathf.Pow(2, 10))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripByte1");
        }
        else if (points < Mathf.Pow(2, 20))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripKByte2");
        }
        else if (points < Mathf.Pow(2, 30))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripMByte3");
        }
        else if (points < Mathf.Pow(2, 40))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripGByte4");

        }
        else if (points < Mathf.Pow(2, 50))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripTByte5");
        }
        else if (points < Mathf.Pow(2, 60))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripPByte6");
        }
        else if (points < Mathf.Pow(2, 70))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripEByte7");
        }
        else if (points < Mathf.Pow(2, 80))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripZByte8");
        }
        else if (points < Mathf.Pow(2, 90))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripYByte9");
        }
        else if (points >= Mathf.Pow(2, 90))
        {
            icon = Resources.Load<Sprite>("Images/icons/iconDripXByte10");
        }

        if (icon != null)
        {
            iconDribCapacity.sprite = icon;
        }
        else
        {
            print("No icon for Capacity Button!");
        }
        return icon;
    }

    public void CapacityClick()
    {
        // Dripping is blocked while the hint view or the mission panel is open.
        if (GameManager.main_VC.IsHintView || GameManager.main_VC.IsMissionView)
        {
            return;
        }

        // This persisted counter is read by CheckCapacityTutorial and ScoreSetAndIndicate to
        // choose and retire the capacity tutorials.
        Constant.capacityTutorialCount++;
        PlayerPrefs.SetInt("capacityTutorialCount", Constant.capacityTutorialCount);

        // Compares against the capacity stored at the previous drip; a capacity more than ten
        // times that value only writes a log line and the drip goes on.
        if (Constant.preCapacity * 10 < GMDataMngr.GameProgress.Capacity)
        {
            Debug.Log("CHEATER: Wrong Capacity");
        }

        Constant.preCapacity = GMDataMngr.GameProgress.Capacity;
        PlayerPrefs.SetFloat("preCapacity", Constant.preCapacity);


        // The animation receives the score and capacity before either changes below; floats are
        // passed by value, so it counts from the old numbers while the real fields are updated at
        // once.
        StartCoroutine(DripCapacity(Constant.curScore, GMDataMngr.GameProgress.Capacity));
        // Draining a full bar earns one coin; the capacity then grows by the drained score, so a
        // full 1024 of 1024 becomes a capacity of 2048.
        if (Constant.curScore >= GMDataMngr.GameProgress.Capacity)
        {
			MoneyControl.AddMoney(1);
            Camera.main.backgroundColor = Color.white;

        }
		GMDataMngr.GameProgress.Capacity += Constant.curScore;
        PlayerPrefs.SetFloat("Progress_Capacity", GMDataMngr.GameProgress.Capacity);
        SetNewCapacityIcon(GMDataMngr.GameProgress.Capacity);

        // Achievement and leaderboard reports stop once capacity reaches 2^80 * 100. Each
        // larger-unit board is reported only after capacity reaches that unit, divided by it
        // first: 3 * 2^40 passes 3 to the TBYTE board.
        if (GMDataMngr.GameProgress.Capacity < Mathf.Pow(2,80)*100)
        {
            SocialServicesHelper.CheckAchievementsUnlock(GMDataMngr.GameProgress.Capacity);
            if (GMDataMngr.GameProgress.Capacity >= Mathf.Pow(2, 10))
                SocialServicesHelper.ReportScoreToLeaderboard(Constant.ConvertFloatToLong(GMDataMngr.GameProgress.Capacity / Mathf.Pow(2, 10)), "YOUR_KBYTE_LEADERBOARD_ID");
            SocialServicesHelper.ReportScoreToLeaderboard(Constant.ConvertFloatToLong(GMDataMngr.GameProgress.Capacity));
            if (GMDataMngr.GameProgress.Capacity >= Mathf.Pow(2, 40))
                SocialServicesHelper.ReportScoreToLeaderboard(Constant.ConvertFloatToLong(GMDataMngr.GameProgress.Capacity / Mathf.Pow(2, 40)), "YOUR_TBYTE_LEADERBOARD_ID");
            if (GMDataMngr.GameProgress.Capacity >= Mathf.Pow(2, 60))
                SocialServicesHelper.ReportScoreToLeaderboard(Constant.ConvertFloatToLong(GMDataMngr.GameProgress.Capacity / Mathf.Pow(2, 60)), "YOUR_EBYTE_LEADERBOARD_ID");


			// The stored rank is integer-divided by 1000 and reported only while that quotient
			// stays below 99999.
			if (PlayerPrefs.GetInt("curRank") / 1000 < 99999)
                SocialServicesHelper.ReportScoreToLeaderboard((int)Mathf.Ceil(PlayerPrefs.GetInt("curRank") / 1000), "YOUR_BYTEENERGY_LEADERBOARD_ID");
            // Для рейтинга ShowStoper
            SocialServicesHelper.ReportScoreToLeaderboard((int)Mathf.Ceil(Shop.Instance.GetByteSpeed()), "YOUR_SHOWSTOPPER_LEADERBOARD_ID");
        }


        // The score is reset to 0 without rewriting the labels, which DripCapacity updates; the
        // bar shrinks over 2 s while capacity is under four times the starting capacity and over 1
        // s after that.
        if (GMDataMngr.GameProgress.Capacity < Constant.startCapacity * 4)
        {
            ScoreSetAndIndicate(0, false, 2.0f);
        }
        else
        {
            ScoreSetAndIndicate(0, false, 1.0f);
        }


        Constant.SaveScore();
        //ENGAGE MONEY
        FuseBoxx.RegisterCurrency(5, Constant.curRank);
    }

    public IEnumerator DripCapacity(float score, float capacity)
    {
        // Drains the score in twentieths: for 100 the step is 5, and the loop runs while more than
        // 5 remains, about 19 steps. A score of 0 gives a step of 0 and skips the loop. Only the
        // labels change here; CapacityClick has already set the real values.
        float step = score / 20;
        while (score > step)
        {
            capacity += step;
            score -= step;
            if (GMDataMngr.GameProgress.Capacity < Constant.startCapacity * 4)
                yield return new WaitForSeconds(0.05f);
            else
                yield return new WaitForSeconds(0.025f);

            ScoreTextIndicate(Mathf.Floor(score), Mathf.Floor(capacity));
        }
		// The last redraw shows the real score and capacity in place of the rounded intermediate
		// labels, and progress is synced only after it.
		ScoreSetWithTime(Constant.curScore, 0.1f);

        
		GMDataMngr.SyncTool.SyncProgress();
    }

    //hints
    public void HintCreateClick()
    {
        // Each wrapper passes the name that Constant.GetHintNumber maps to a hint index;
        // UnSelectHint and HintUse match the same strings, so the spellings must stay identical.
        HintClick("CREATE");
    }
    public void HintDeleteClick()
    {
        HintClick("DELETE");
    }
    public void HintBackClick()
    {
        HintClick("UNDO");
    }
    public void HintRegresClick()
    {
        HintClick("DRIP CELL");
    }
    public void HintFlipClick()
    {
        HintClick("SWAP");
    }
    public void HintLevelUpClick()
    {
        HintClick("LVL-UP CELL");
    }
    public void HintDoubleClick()
    {
        HintClick("BOOSTER");
    }

    public void HintClick(string hintName)
    {
        // Any hint click first closes the mission panel, which also releases the field lock.
        HideMissionPanel();
        // Clicking the selected hint cancels it; otherwise an open hint menu is closed; otherwise,
        // with nothing selected, the menu opens for this hint. If a different hint is selected and
        // the menu is closed, only the indicator below is refreshed.
        if (Constant.hintTypeNumber != 0 && Constant.hintTypeNumber == Constant.GetHintNumber(hintName))
        {
            UnSelectHint(hintName);
        }
        else if (GameManager.main_VC.hint_VC.GetHintViewVisible() == true)
        {
            GameManager.main_VC.hint_VC.SetHintViewVisible(false);
        }
        else if (Constant.hintTypeNumber == 0)
        {
            GameManager.main_VC.hint_VC.ShowHintMenu(Constant.GetHintNumber(hintName));
        }
        IndicateHintAvailability(Constant.GetHintNumber(hintName));
    }

    public void UnSelectHint(string hintName)
    {
        // The selection is cleared first; the grid mode matching the name is stopped next, and the
        // button colour is restored last.
        Constant.hintTypeNumber = 0;
        if (hintName == "CREATE")
        {
            Grid.Instance.StopAddCellAnimation();
        }
        if (hintName == "DELETE")
        {
            grid.StopDeleteCellAnimation();
        }
        if (hintName == "UNDO")
        {
            grid.StopUseBackHint();
        }
        if (hintName == "DRIP CELL")
        {
            grid.StopRegressionAnimation();
        }
        if (hintName == "SWAP")
        {
            // (-1, -1) means no cell is picked; a picked cell has its scale reset to 1 and the
            // marker is cleared before the animations stop.
            if (Constant.tmpPos != new Vector2(-1, -1))
            {
                grid.Cells[(int)Constant.tmpPos.x][(int)Constant.tmpPos.y].transform.localScale = new Vector3(1, 1, 1);
                Constant.tmpPos = new Vector2(-1, -1);
                grid.StopChangeCellAnimation();
            }
            grid.StopSwapAnimation();
        }
        if (hintName == "LVL-UP CELL")
        {
            grid.StopSwapAnimation();
        }
        if (hintName == "BOOSTER")
        {
        }
        SetHintButtonPressed(Constant.GetHintNumber(hintName), false);
    }

    public void SetHintButtonZposition(string hintName, float z)
    {
    }

    /// <summary>
    /// Grey (0.5) when pressed and white otherwise; indices at or past the end of the hint list are
    /// ignored.
    /// </summary>
    public void SetHintButtonPressed(int hintnum, bool pressed)
    {
        if (hintnum < GameManager.main_VC.hint_VC.hint.Count)
        {
			Image item = GameManager.main_VC.hint_VC.hint[hintnum].GetComponent<Image>();
            if (pressed)
                item.color = new Color(0.5f, 0.5f, 0.5f, 1);
            else
                item.color = new Color(1, 1, 1, 1);
        }
    }

    public void HintUse(string hintName)
    {
        // Every branch except BOOSTER stores the hint in Constant.hintTypeNumber, greys its button
        // and starts a grid mode that stays on until UnSelectHint or HintUsed clears it. CREATE
        // needs an empty cell, DELETE needs grid.IsThereMoreCell(1) and UNDO needs a stored back
        // move; if the check fails, nothing changes.
        if (hintName == "CREATE")
        {
            if (Grid.Instance.IsAnyEmptyCell())
            {
                Constant.hintTypeNumber = Constant.GetHintNumber(hintName);
                SetHintButtonPressed(Constant.GetHintNumber(hintName), true);
                Grid.Instance.StartAddCellAnimation();
            }
        }
        else if (hintName == "DELETE")
        {

            if (grid.IsThereMoreCell(1))
            {
                Constant.hintTypeNumber = Constant.GetHintNumber(hintName);
                SetHintButtonPressed(Constant.GetHintNumber(hintName), true);
                grid.StartDeleteCellAnimation();
            }
        }
        else if (hintName == "UNDO")
        {
            if (grid.backMovesCounter > 0)
            {
                Constant.hintTypeNumber = Constant.GetHintNumber(hintName);
                SetHintButtonPressed(Constant.GetHintNumber(hintName), true);
                grid.StartBackCellsAnimation();
            }
        }
        else if (hintName == "DRIP CELL")
        {
            Constant.hintTypeNumber = Constant.GetHintNumber(hintName);
            SetHintButtonPressed(Constant.GetHintNumber(hintName), true);
            grid.StartRegressionAnimation();
        }
        else if (hintName == "SWAP")
        {
            Constant.hintTypeNumber = Constant.GetHintNumber(hintName);
            SetHintButtonPressed(Constant.GetHintNumber(hintName), true);
            grid.StartSwapAnimation();
        }
        else if (hintName == "LVL-UP CELL")
        {
            Constant.hintTypeNumber = Constant.GetHintNumber(hintName);
            SetHintButtonPressed(Constant.GetHintNumber(hintName), true);
            grid.StartSwapAnimation();
        }
        else if (hintName == "BOOSTER")
        {
            // The booster is spent at once: its level animation starts, its end timer is set to
            // Constant.hintDuobleTime and HintUsed puts it on cooldown.
            StartCoroutine(HintDoubleStart());

            grid.StartSwapAnimation();
			StartDoubleHintTimer(Constant.hintDuobleTime);
            HintUsed(Constant.GetHintNumber(hintName));
        }
    }
    /// <summary>
    /// Locks the field and plays the level-up animation on each non-empty cell, row by row with 0.2
    /// s between rows. It then raises the level by one and unlocks 0.5 s later; with 4 rows, the
    /// field stays locked about 1.3 s.
    /// </summary>
    private IEnumerator HintDoubleStart()
    {
		isDouble = true;
		GameManager.lockField = true;
        
        for (int i = 0; i < grid.Cells.Count; i++)
        {
            yield return new WaitForSeconds(0.2f);
            for (int j = 0; j < grid.Cells[i].Count; j++)
            {
                if (grid.Cells[i][j].level > 0)
                {
                    grid.Cells[i][j].PlayUpdateLevelAnimation();
                }
            }
        }
        GMDataMngr.GameProgress.Level++;

		yield return new WaitForSeconds (0.5f);
		GameManager.lockField = false;
    }

	/// <summary>
	/// DoubleSend starts this when the booster timer fires. It mirrors HintDoubleStart: rows are
	/// animated from last to first, the level drops by one and the field unlocks after 0.5 s.
	/// </summary>
	private IEnumerator HintDoubleEnd()
	{	
		isDouble = false;

		GameManager.lockField = true;
		for (int i = grid.Cells.Count - 1; i >= 0; i--)
		{
			yield return new WaitForSeconds(0.2f);
			for (int j = 0; j < grid.Cells[i].Count; j++)
			{
				if (grid.Cells[i][j].level > 0)
				{
					grid.Cells[i][j].PlayDecreaseLevelAnimation();
				}
			}
		}
		GMDataMngr.GameProgress.Level--;

		yield return new WaitForSeconds (0.5f);
		GameManager.lockField = false;
	}

    public void CheckHintAvailability(int i)
    {
        if (GameTimer.GetHintAvailability(i.ToString()))
        {
            Constant.HintsAvailability[i] = 1;
        }
        else
        {
            Constant.HintsAvailability[i] = 0;

            // An unavailable hint gets its remaining time pushed into a timer: an existing timer
            // has its interval overwritten, otherwise StartTimer creates a timer and saves the
            // time again. Times of 0 or less, or above the bound, leave the hint unavailable with
            // no timer.
            long time = GameTimer.GetHintAvailabilityTime(i.ToString());
            if(time > 0 && time < 315360000) // 10 years max
            {
                if( GameTimer.GetTimer(i) == null)
                {
                    StartTimer(i, time);
                }else
                {
                    GameTimer.GetTimer(i).interval = time; // set new time to prev interval
                }
            }
        }
    }
    public void CheckHintsAvailability()
    {
        // Only indices 1 to 7 are handled; 0 is left out, and 0 is also the hintTypeNumber value
        // for no selection.
        for (int i = 1; i < 8; i++)
        {
            CheckHintAvailability(i);
            IndicateHintAvailability(i);
        }
    }

    public void IndicateHintsAvailability()
    {
        for (int i = 1; i < 8; i++)
        {
            IndicateHintAvailability(i);
        }
    }

    public void HintUsed(int i)
    {
        // The hint is unpressed, deselected and marked unavailable before Constant.SaveAll, so the
        // save holds the spent state. The statistics event follows, and the cooldown from
        // Constant.HintsCoolDown starts last.
        string hintName = Constant.GetHintName(i);
        SetHintButtonPressed(i, false);
        Constant.hintTypeNumber = 0;
        Constant.HintsAvailability[i] = 0;
        IndicateHintAvailability(i);
        Constant.SaveAll();
		GMDataMngr.GameProgress.HintNumber = i;
        GMDataMngr.StatisticEventsHandler.SendHintUseEvent();

        StartTimer(i, Constant.HintsCoolDown[i]);

        Debug.Log("HINT: Hint Used Succefull");
    }

    public void StartTimer(int id, long time)
    {
        // The timer calls Send with this id when it expires, and the unlock time is stored so
        // CheckHintAvailability can restore it. The long is cast to int; times within
        // CheckHintAvailability's 315360000 bound fit.
        GameTimer.AddTimer(id, (int)time, new Trigger.EventHandler(Send));
        Debug.Log("HINT: Added timer!");
        GameTimer.SetHintAvailability(id.ToString(), time);
        Debug.Log("HINT: save unlock time!");
    }

    public void Send(object sender, System.EventArgs eventargs, int number)
    {
        //number is identifier of the timer.
        UnlockHint(number);
    }


    public void StartDoubleHintTimer(int time)
    {
		// The booster timer has its own id and calls DoubleSend rather than Send, so its expiry
		// ends the booster and does not unlock a hint.
		GameTimer.AddTimer(Constant.hintDuobleId, time, new Trigger.EventHandler(DoubleSend));
        Debug.Log("HINT DOUBLE: Added timer!");
    }

    public void DoubleSend(object sender, System.EventArgs eventargs, int number)
    {
		print ("DobleEnd");
		StartCoroutine (HintDoubleEnd());
    }


    public void UnlockHint(int number)
    {
        // Destroys any running timer, marks the hint available, resets its price to 1 and clears
        // the saved unlock time so a restart does not bring the cooldown back. With price 1, the
        // hint shows as unlocked from level 1 upward.
        if (GameTimer.GetTimer(number) != null)
        {
            GameTimer.GetTimer(number).DestroyTrigger();
        }
        Constant.HintsAvailability[number] = 1;
        Constant.HintsPrice[number] = 1;
        GameTimer.SetHintAvailability(number.ToString(), 0);
		IndicateHintAvailability(number);
		GameManager.main_VC.hint_VC.UpdateHintMenu();        
    }

    public void IndicateHintAvailability(int i)
    {
        // Three looks: a hint on cooldown shows the timer and mask; an available hint priced above
        // the current level shows the lock and mask (price 5 at level 3); an available, affordable
        // hint hides every overlay.
        List<HintItem> hints = GameManager.main_VC.hint_VC.hint;
        if (Constant.HintsAvailability[i] == 1)
        {
            hints[i].timerImage.SetActive(false);
            if (GMDataMngr.GameProgress.Level < Constant.HintsPrice[i])
            {
                hints[i].lockImage.SetActive(true);
                hints[i].mask.SetActive(true);
            }
            else
            {
                hints[i].lockImage.SetActive(false);
                hints[i].mask.SetActive(false);
            }
        }
        else
        {
            hints[i].timerImage.SetActive(true);
            hints[i].lockImage.SetActive(false);
            hints[i].mask.SetActive(true);
        }
    }

    public void ScoreAdd(float score)
    {
        ScoreSet(Constant.curScore + score);
    }
    public void ScoreSet(float score)
    {
        ScoreSetAndIndicate(score, true, 0.5f);
    }
    public void ScoreSetWithTime(float score, float time)
    {
        ScoreSetAndIndicate(score, true, time);
    }
    public void ScoreSetAndIndicate(float score, bool indicete, float time)
    {
        // The value is clamped to [0, capacity], so 1200 against a capacity of 1000 becomes 1000.
        // The full state is switched only when it changes, then the score is saved and both bars
        // are redrawn.
        Constant.curScore = score;
        if (Constant.curScore < 0)
        {
            Constant.curScore = 0;
        }
        if (Constant.curScore >= GMDataMngr.GameProgress.Capacity)
        {
            Constant.curScore = GMDataMngr.GameProgress.Capacity;
            // The first time capacity is reached, the tutorial check runs before the full state is
            // set; while fullCapacity is already true, further hits do nothing more.
            if (Grid.Instance.fullCapacity != true)
            {
                CheckCapacityTutorial();
                SetFullCapacity(true);
            }
        }
        if (Constant.curScore < GMDataMngr.GameProgress.Capacity)
        {
            // Leaving the full state restores the white background; the capacity text pulses only
            // while capacity is under four times the starting capacity.
            if (Grid.Instance.fullCapacity == true)
            {
                SetFullCapacity(false);
				if (GMDataMngr.GameProgress.Capacity < Constant.startCapacity * 4)
                    TextCapacity.GetComponent<Animation>().Play("TextScale");
            }
            if (GameManager.main_VC.tutorial_VC.GetViewVisible())
            {
                // An open tutorial is hidden and the field unlocked once the score falls below the
                // level-up price.
                if (Constant.curScore < grid.GetLevelUpPrice(GMDataMngr.GameProgress.Level))
                {
                    GameManager.main_VC.tutorial_VC.HideTutorial();
                    GameManager.lockField = false;

                }
            }
            // At a count of exactly 3, the next score below capacity raises the count to 4 and
            // hides the tutorial, so this branch fires once.
            if (Constant.capacityTutorialCount == 3)
            {
                Constant.capacityTutorialCount++;
                PlayerPrefs.SetInt("capacityTutorialCount", Constant.capacityTutorialCount);
                GameManager.main_VC.tutorial_VC.HideTutorial();
            }
        }
        PlayerPrefs.SetFloat("curScore", Constant.curScore);
        BarIndicate(indicete, time);

    }

    public void SetFullCapacity(bool isFull)
    {
        // A full bar darkens the camera background to 0.18 grey; leaving the full state restores
        // white.
        Grid.Instance.fullCapacity = isFull;
        GameManager.main_VC.game_VC.ShowCapacity(isFull);
        if (isFull)
            Camera.main.backgroundColor = new Color(0.18f, 0.18f, 0.18f, 1);
        else
            Camera.main.backgroundColor = new Color(1, 1, 1, 1);
    }

    public void CheckCapacityTutorial()
    {
        // Runs only while the tutorial view is inactive; the checks are not exclusive, so more
        // than one show call can happen in the same pass.
        if (GameManager.main_VC.tutorial_VC.gameObject.active == false)
        {
            if (Constant.curScore < 2 * Constant.startCapacity)
            {
                GameManager.main_VC.tutorial_VC.ShowCapacityTutorial();
            }
            if (Constant.capacityTutorialCount == 1)
            {
                GameManager.main_VC.tutorial_VC.ShowCapacityTutorial2();
            }
            if (Constant.capacityTutorialCount == 2)
            {
                GameManager.main_VC.tutorial_VC.ShowCapacityTutorial3();
            }

        }
    }

    public void PlayHintUnlockAnimation()
    {
        for (int i = 1; i < GameManager.main_VC.hint_VC.hint.Count; i++)
        {
            // A hint shines only on the level equal to its start price.
            if (GMDataMngr.GameProgress.Level == Constant.HintsStartPrice[i])
            {
                GameManager.main_VC.hint_VC.hint[i].GetComponent<Animation>().Play("HintUnlockShine");
            }
        }
    }

    public void LevelIndicate()
    {
        MoneyText.text = MoneyControl.GetMoney().ToString();
        if (!isDouble)
        {
            TextCurLevel.text = (GMDataMngr.GameProgress.Level).ToString();
        }
        // The fill is score over level-up price, clamped to [0, 1]: 300 against a price of 1200
        // fills a quarter of levelFull's width. At level 1, a full bar also opens the level-up
        // tutorial if no tutorial is showing.
        float scale = Constant.curScore / grid.GetLevelUpPrice(GMDataMngr.GameProgress.Level);
        if (scale >= 1)
        {
            scale = 1;
            ShowLevel(true);
            if (!GameManager.main_VC.tutorial_VC.GetViewVisible())
                if (GMDataMngr.GameProgress.Level == 1)
                {
                    GameManager.main_VC.tutorial_VC.ShowLevelUpTutorial();
                }
        }
        else
        {
            if (scale < 0)
                scale = 0;
            ShowLevel(false);

        }
        float width = levelFull.GetComponent<RectTransform>().sizeDelta.x * scale;
        levelFill.GetComponent<RectTransform>().sizeDelta = new Vector2(width, levelFill.GetComponent<RectTransform>().sizeDelta.y);
    }
    public void ScoreIndicate(bool indicate, float time)
    {
        // Uses the string forms because StopCoroutine(string) only cancels coroutines started by
        // name; this stops an earlier fill before the new one starts.
        StopCoroutine("ScoreScaleWithTime");
        if (indicate)
        {
            ScoreTextIndicate(Constant.curScore, GMDataMngr.GameProgress.Capacity);
        }
        StartCoroutine("ScoreScaleWithTime", time);
    }

    private IEnumerator ScoreScaleWithTime(float time)
    {
        float time_pass = 0;
        // The width moves linearly from its current value to score/capacity of the full width:
        // full width 400, score 250 and capacity 1000 end at 100. A time of 0 skips the loop and
        // snaps to the end width.
        float endWidth = capacityFull.GetComponent<RectTransform>().sizeDelta.x * Constant.curScore / GMDataMngr.GameProgress.Capacity;
        float startWidth = capacityFill.GetComponent<RectTransform>().sizeDelta.x;
        while (time_pass < time)
        {

            capacityFill.GetComponent<RectTransform>().sizeDelta = new Vector2(startWidth + (endWidth - startWidth) * time_pass / time, capacityFill.GetComponent<RectTransform>().sizeDelta.y);
            time_pass += Time.deltaTime;
            yield return null;
        }
        capacityFill.GetComponent<RectTransform>().sizeDelta = new Vector2(endWidth, capacityFill.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void ScoreTextIndicate(float score, float capacity)
    {
        TextScores.text = Constant.ConvertNumberToStringByte(score) + "/";
		TextCapacity.text = Constant.ConvertNumberToStringByte(capacity);
    }

    public void BarIndicate(bool indicate = true, float time = 0.5f)
    {
        ScoreIndicate(indicate, time);
        LevelIndicate();
    }

    public void SetViewTouchable(bool state)
    {
    }

    public void ShowCapacity(bool isFull)
    {
        // Leaving the full state stops the drip button animation and then sets the button colour
        // explicitly.
        if (isFull)
        {
            capacityFull.SetActive(true);
            if (ButtonDribCapacity.GetComponent<Animation>() != null)
                ButtonDribCapacity.GetComponent<Animation>().Play();
        }
        else
        {
            capacityFull.SetActive(false);
            if (ButtonDribCapacity.GetComponent<Animation>() != null)
                ButtonDribCapacity.GetComponent<Animation>().Stop();
            ButtonDribCapacity.GetComponent<Image>().color = new Color(0.6f, 0.55f, 0.52f, 1);

        }
    }

    public void ShowLevel(bool isFull)
    {
        // A full level bar plays the level-up animations, the round one only below maxLevel.
        // Otherwise they stop, the round button shrinks to 0.001 scale and the button colour is
        // reset.
        if (isFull)
        {
            if (ButtonLevelUp.GetComponent<Animation>() != null)
                ButtonLevelUp.GetComponent<Animation>().Play();
            if (ButtonLevelUpRound.GetComponent<Animation>() != null)
				if (GMDataMngr.GameProgress.Level < GMDataMngr.GameProgress.maxLevel)
                    ButtonLevelUpRound.GetComponent<Animation>().Play();
            levelFull.SetActive(true);
        }
        else
        {
            levelFull.SetActive(false);
            if (ButtonLevelUp.GetComponent<Animation>() != null)
                ButtonLevelUp.GetComponent<Animation>().Stop();
            if (ButtonLevelUpRound.GetComponent<Animation>() != null)
            {
                ButtonLevelUpRound.GetComponent<Animation>().Stop();
                ButtonLevelUpRound.transform.localScale = new Vector3(0.001f, 0.001f, 1);
            }
            ButtonLevelUp.GetComponent<Image>().color = new Color(0.6f, 0.55f, 0.52f, 1);
        }

    }

    public void ShowRechargeEnergyPanel()
    {
        RechargeEnergyPanel.SetActive(!RechargeEnergyPanel.active);
    }
    public void BuyRechargeEnergy()
    {
        // Costs one coin and refills the current energy to Shop's value; with no coins, nothing
        // happens.
        if (MoneyControl.GetMoney() >= 1)
        {
            MoneyControl.AddMoney(-1);
            Constant.byteEnergyCurValue = Shop.Instance.GetByteEnergy();
        }
    }

    public void ShowMissionPanel()
    {
        // With the shop open, it closes first and the panel appears after 0.3 s; from the hint
        // view, the menu closes and the panel shows at once. In every case the mission flag is
        // set, free coins and pack prices refresh, and the field stays locked until
        // HideMissionPanel.
        if (GameManager.main_VC.IsShop == true)
        {
            Idle.Instance.SetShopVisible(false);
            StartCoroutine(OpenMissionPanelWithTime(0.3f));
        }
        else if(GameManager.main_VC.IsHintView == true)
        {
            GameManager.main_VC.hint_VC.SetHintViewVisible(false);
            BuyMoneyPanel.SetActive(true);
        }
		else
            BuyMoneyPanel.SetActive(true);

        GameManager.main_VC.IsMissionView = true;
        MissionControler.Instance.UpdateFreeCoins();

        MissionControler.Instance.coinsSmallPriceText.text = SocialServicesHelper.coinsSmallprice;
        MissionControler.Instance.coinsMediumPriceText.text = SocialServicesHelper.coinsMediumprice;
        MissionControler.Instance.coinsLargePriceText.text = SocialServicesHelper.coinsLargeprice;
        GameManager.lockField = true;
    }

    public void HideMissionPanel()
    {
        // Reverses ShowMissionPanel and also clears the free-coins click flag; every hint click
        // calls it.
        GameManager.lockField = false;
        GameManager.main_VC.IsMissionView = false;
        MissionControler.Instance.isFreeCoinsClicked = false;
        BuyMoneyPanel.SetActive(false);
    }

    private IEnumerator OpenMissionPanelWithTime(float time)
    {
        yield return new WaitForSeconds(time);
		BuyMoneyPanel.SetActive(true);
    }

    public void BuySmallPack()
    {
		// Each pack button passes its own SKU from SocialServicesHelper to the purchase call.
		SocialServicesHelper.PurchaseProduct(SocialServicesHelper.coinsSmallPackPurchaseSKU);
    }

    public void BuyMediumPack()
    {
		SocialServicesHelper.PurchaseProduct(SocialServicesHelper.coinsMediumPackPurchaseSKU);
    }
    public void BuyLargePack()
    {
		SocialServicesHelper.PurchaseProduct(SocialServicesHelper.coinsLargePackPurchaseSKU);
    }
}
