/*
 * Runs three missions, one per MissionType in missionTypes, plus a free coins reward earned by
 * clicking ads. Each mission is saved in PlayerPrefs under "Mission_<n>_..." keys, n being its
 * slot index plus one; Start loads them, generates a fresh set if any has a needNumber of 0, and
 * refreshes the panel. IncreaseMission records progress, and once every mission is complete
 * GetReward pays the summed coins and generates a new set. The free coins part counts ad clicks up
 * to BannerClickMax, then pays and locks itself for FreeCoinsUnlockTime seconds through GameTimer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MissionControler : MonoBehaviour {
    private static MissionControler _instance;

    public static MissionControler Instance {
        get {
            return _instance;
        }
    }
    /// <summary>
    /// Slot i of missions gets missionTypes[i], which also fixes its PlayerPrefs key number i + 1;
    /// three entries match the array made in LoadMissionSave.
    /// </summary>
    public MissionType[] missionTypes = { MissionType.cell_level, MissionType.combo, MissionType.idle_item};

    public Mission cellLevel;
    public Mission combo;
    public Mission idleItem;
    public Mission[] missions;
    public int[,] cellLevel_numbers;
    public int[,] combo_numbers;
    public int[] combo_x;
    public Text RunningLine;

    /// <summary>
    /// Upper bound on how many purchases an idle item mission may ask for.
    /// </summary>
    public int maxIdleNeedNumber = 50;
    public Text rewardText;

    public Image Combo_MissionStatus;
    public Text Combo_MissionStatusText;
    public RectTransform Combo_MissionReward;

    public Image CellLevel_MissionStatus;
    public Text CellLevel_MissionStatusText;
    public RectTransform CellLevel_MissionReward;

    public Image IdleItem_MissionStatus;
    public Text IdleItem_MissionStatusText;
    public RectTransform IdleItem_MissionReward;
    public Button RewardButton;
    public Button FreeCoinsButton;
    public Text FreeCoinsTitle;
    public Text FreeCoinsStatus;

    /// <summary>
    /// Ad clicks counted so far; persisted as "BannerClickCounter" and reloaded by UpdateFreeCoins.
    /// </summary>
    public int BannerClickCounter = 0;
    public int BannerClickMax = 10;
    /// <summary>
    /// Used as the GameTimer id and, as text, as the key of its stored availability.
    /// </summary>
    private int FreeCoinsTimerID = 101;
    private long FreeCoinsUnlockTime = 43200; //12 hours
    /// <summary>
    /// Set when FreeCoinsClick opens an ad and cleared by whichever of ClickOnBanner or
    /// CheckIsClickedAfterClose comes first, so one ad adds at most one click.
    /// </summary>
    public bool isFreeCoinsClicked = false;
    public Text coinsSmallPriceText;
    public Text coinsMediumPriceText;
    public Text coinsLargePriceText;
    /// <summary>
    /// Pending RunningLineSetDefault, kept so a newer message or a completed set can stop it.
    /// </summary>
    private Coroutine runningLineCoroutine;

    void Awake() {
        _instance = GetComponent<MissionControler>();

        // Row is picked by the generators' 1-or-2 roll; the generators show which columns each row
        // can reach.
        cellLevel_numbers = new int[,] { { 12, 7, 5, 3, 1, 0 }, { 0, 10, 7, 5, 3, 1 } };
        combo_x = new int[] { 10, 12, 15, 20, 25, 30 };
        combo_numbers = new int[,] { { 20, 10, 7, 5, 3, 1 }, { 40, 20, 10, 7, 5, 3 } };
    }

    // Use this for initialization
    void Start () {
        LoadMissionSave();
        foreach (Mission mission in missions)
        {
            // A needNumber of 0, the default for a never-saved key, marks a set that was never
            // generated, so all three are replaced.
            if(mission.needNumber == 0)
            {
                StartNewMissions();
                break;
            }
        }
        UpdateAllMissions();
        // Fetched again because LoadMissionSave replaced the array.
        cellLevel = GetMissionByType(MissionType.cell_level);
        combo = GetMissionByType(MissionType.combo);
        idleItem = GetMissionByType(MissionType.idle_item);
    }

    public void LoadMissionSave()
    {
        missions = new Mission[3];
        for (int i = 0; i < missions.Length; i++)
        {
            missions[i] = new Mission();
            missions[i].number = i;
            missions[i].type = missionTypes[i];
            // Missing keys default to 0, except isComplete, which defaults to complete.
            missions[i].currentNumber = PlayerPrefs.GetInt("Mission_" + (i + 1) + "_currentNumber", 0);
            missions[i].needNumber = PlayerPrefs.GetInt("Mission_" + (i + 1) + "_needNumber", 0);
            missions[i].needLevel = PlayerPrefs.GetInt("Mission_" + (i + 1) + "_needLevel", 0);
            missions[i].isComplete = PlayerPrefs.GetInt("Mission_" + (i + 1) + "_isComplete", 1) == 1 ? true : false;
            missions[i].coinsReward = PlayerPrefs.GetInt("Mission_" + (i + 1) + "_coinsReward", 0);
            if (missions[i].type == MissionType.idle_item)
            {
                missions[i].idleItemNumber = PlayerPrefs.GetInt("Mission_" + (i + 1) + "_idleItemNumber", 0);
            }
            // A cell level target already reached is raised to the next level: at level 8 a saved
            // needLevel of 8 becomes 9.
            if ((missions[i].type == MissionType.cell_level) && (missions[i].needLevel <= GMDataMngr.GameProgress.Level))
            {
                missions[i].needLevel = GMDataMngr.GameProgress.Level + 1;
            }
            Debug.Log("Load MISSION " + missions[i].number);
            Debug.Log(" - currentNumber= " + missions[i].currentNumber);
            Debug.Log(" - needNumber= " + missions[i].needNumber);
            Debug.Log(" - isComplete= " + missions[i].isComplete);
        }
    }

    public void SaveMission(Mission mission)
    {
        PlayerPrefs.SetInt("Mission_" + (mission.number + 1) + "_currentNumber", mission.currentNumber);
        PlayerPrefs.SetInt("Mission_" + (mission.number + 1) + "_needNumber", mission.needNumber);
        PlayerPrefs.SetInt("Mission_" + (mission.number + 1) + "_needLevel", mission.needLevel);
        PlayerPrefs.SetInt("Mission_" + (mission.number + 1) + "_isComplete", mission.isComplete ? 1 : 0);
        // idleItemNumber is written for every type but read back only for the idle item slot.
        PlayerPrefs.SetInt("Mission_" + (mission.number + 1) + "_idleItemNumber", mission.idleItemNumber);
        PlayerPrefs.SetInt("Mission_" + (mission.number + 1) + "_coinsReward", mission.coinsReward);
        Debug.Log("Save MISSION " + mission.number);
    }

    /// <summary>
    /// True only when every mission is complete.
    /// </summary>
    public bool CheckIsComplete()
    {
        foreach(Mission mission in missions)
        {
            if(!mission.isComplete)
            {
                return false;
            }
        }
        return true;
    }

    public int GetRewardCoinsNumber()
    {
        int sum = 0;
        foreach (Mission mission in missions)
        {
            sum += mission.coinsReward;
        }        
        return sum;
    }

    public void StartNewMissions()
    {
        for (int i = 0; i < missions.Length; i++)
        {
            if (missions[i].type == MissionType.cell_level)
            {
                missions[i] = GenerateNewCellLevelMission(i);
                cellLevel = missions[i];
            }
            else if (missions[i].type == MissionType.combo)
            {
                missions[i] = GenerateNewComboMission(i);
                combo = missions[i];
            }
            else if (missions[i].type == MissionType.idle_item)
            {
                missions[i] = GenerateNewIdleItemMission(i);
                idleItem = missions[i];
            }
        }
        RunningLine.text = "Recieve more coins!";
    }

    public void GetReward()
    {
        if(CheckIsComplete())
        {
            // Pays the sum of coinsReward over all missions, and only when the whole set is done.
            MoneyControl.AddMoney(GetRewardCoinsNumber());
            StartNewMissions();
            UpdateAllMissions();
        }
    }

    public Mission GetMissionByType(MissionType type)
    {
        foreach (Mission mission in missions)
        {
            if (mission.type == type)
            {
                return mission;
            }
        }
        // Null when no mission has that type.
        return null;
    }
		
	public Mission GenerateNewCellLevelMission(int i) {
        // Float Range includes both ends and the cast truncates, so numRan is 1 or 2 and numNeed 1
        // to 5.
        int numRan = (int)Random.Range(1.5f, 2.5f);
        int numNeed = (int)Random.Range(1.5f, 5.5f);
        Mission mission = new Mission();
        mission.type = MissionType.cell_level;
        mission.number = i;
        mission.isComplete= false;
        mission.coinsReward = numRan + 1;
        // Row numRan - 1, column shifted right by numRan - 1, so row 0 uses columns 0-4 and row 1
        // columns 1-5. numRan 2, numNeed 3 gives cellLevel_numbers[1, 3] = 5 merges at current
        // level + 7 for 3 coins; numRan 1, numNeed 1 gives 12 merges at current level + 4 for 2
        // coins.
        mission.needNumber = cellLevel_numbers[numRan - 1, numNeed - 1 + (numRan - 1)];
        mission.needLevel = (GMDataMngr.GameProgress.Level + 3 + numNeed + (numRan - 1));
        // New missions start with a translucent grey status that UpdateTextStatus turns white on
        // completion; the reward bar is 66 units wide per coin.
        CellLevel_MissionStatus.color = new Color(0.6f, 0.6f, 0.6f, 0.3f);
        CellLevel_MissionReward.sizeDelta = new Vector2(66 * mission.coinsReward, CellLevel_MissionReward.sizeDelta.y);
        SaveMission(mission);
        Debug.Log(mission.number + ". Merge " + Constant.ConvertNumberToStringByteForShop(Mathf.Pow(2, mission.needLevel)) + " (" + mission.currentNumber + "/" + mission.needNumber + ")");
        return mission;
    }

    public Mission GenerateNewComboMission(int i) {
        int numRan = (int)Random.Range(1.5f, 2.5f);
        // comboStep is 1 to 6 and needLevel 10 + comboStep is the combo multiplier. numRan 2,
        // comboStep 4 gives 7 combos of x14 for (int)(2 × 1.5) = 3 coins; numRan 1 pays 1 coin.
        int comboStep = (int)Random.Range(1.5f, 6.5f);
        Mission mission = new Mission();
        mission.type = MissionType.combo;
        mission.number = i;
        mission.coinsReward = (int)(numRan * 1.5f);
        mission.needNumber = combo_numbers[numRan - 1, comboStep - 1];
        mission.needLevel = 10 + comboStep;
        mission.isComplete = false;
        Combo_MissionStatus.color = new Color(0.6f, 0.6f, 0.6f, 0.3f);
        Combo_MissionReward.sizeDelta = new Vector2(66 * mission.coinsReward, Combo_MissionReward.sizeDelta.y);
        SaveMission(mission);
        Debug.Log(mission.number + ". Take x" + mission.needLevel + " combos (" + mission.currentNumber + "/" + mission.needNumber + ")");
        return mission;
    }

    public Mission GenerateNewIdleItemMission(int j) {
        int numRan = (int)Random.Range(1.5f, 2.5f);
        // The target count is how many purchases of the chosen device add up to the current cell
        // level-up price.
        float curCellPrice = Core.Grid.Instance.GetLevelUpPrice(GMDataMngr.GameProgress.Level);
        float[] curItemPrice = new float[Shop.Instance.devicesItems.Count];
        for (int i = 0; i < Shop.Instance.devicesItems.Count; i++) {
            curItemPrice[i] = Shop.Instance.devicesItems[i].GetPrice();
        }
        int[] idleItemNumber = { 0, 1 };
        // Tracks the cheapest device in idleItemNumber[0] and the second cheapest in [1] by
        // current price; at least two devices are needed.
        if (curItemPrice[0] > curItemPrice[1]) {
            idleItemNumber = new int[] { 1, 0 };
        }
        for (int i = 2; i < Shop.Instance.devicesItems.Count; i++) {
            // A price below the second cheapest takes its place, or, if also below the cheapest,
            // moves the old cheapest down to second.
            if (curItemPrice[i] < curItemPrice[idleItemNumber[1]]) {
                if (curItemPrice[i] < curItemPrice[idleItemNumber[0]]) {
                    idleItemNumber[1] = idleItemNumber[0];
                    idleItemNumber[0] = i;
                } else {
                    idleItemNumber[1] = i;
                }
            }
        }
        // numRan 1 picks the cheapest device, 2 the second cheapest.
        int randomId = numRan - 1;
        Mission mission = new Mission();
        mission.type = MissionType.idle_item;
        mission.number = j;
        mission.coinsReward = (int)(numRan * 1.5f);
        mission.isComplete = false;
        mission.idleItemNumber = idleItemNumber[randomId];
        float curPrice = curItemPrice[mission.idleItemNumber];
        int purchaseCount = 1;
        // Adds successive prices price × coef^k until the running total reaches the cell price.
        // Price 10, coef 2, cell price 60: 10, then 30, then 70, so 3 purchases; if the first
        // price already reaches it, 1.
        while (curPrice < curCellPrice) {
            curPrice += curItemPrice[mission.idleItemNumber] * Mathf.
                Pow(Shop.Instance.devicesItems[mission.idleItemNumber].PriceCoef, purchaseCount);
            ++purchaseCount;
        }
        if (purchaseCount > maxIdleNeedNumber)
            purchaseCount = maxIdleNeedNumber;
        mission.needNumber = purchaseCount;
        // needLevel holds the device level at which the goal is met: current level plus the
        // purchase count.
        mission.needLevel = Shop.Instance.devicesItems[mission.idleItemNumber].GetCurLevel() + mission.needNumber;
        IdleItem_MissionStatus.color = new Color(0.6f, 0.6f, 0.6f, 0.3f);
        IdleItem_MissionReward.sizeDelta = new Vector2(66 * mission.coinsReward, IdleItem_MissionReward.sizeDelta.y);
        SaveMission(mission);
        Debug.Log(mission.number + ". Buy " + mission.needNumber + " " + Shop.Instance.devicesItems[mission.idleItemNumber].Name + " (" + mission.currentNumber + "/" + mission.needNumber + ")");
        return mission;
    }

    public void IncreaseMission(Mission mission) 
    {
        // Completed missions stay unchanged until GetReward replaces the set.
        if(mission.isComplete)
        {
            return;
        }
        mission.currentNumber++;
        if(mission.currentNumber>= mission.needNumber)
        {
            mission.isComplete = true;
        }
        SaveMission(mission);
        // UpdateRunningLine starts its 10 s reset before UpdateAllMissions, so a now complete set
        // stops it and keeps the completion message.
        UpdateRunningLine(mission);
        UpdateAllMissions();
    }

    public void UpdateAllMissions()
    {
        if (CheckIsComplete())
        {
            RunningLine.text = "MISSION COMPLETE!";
            RewardButton.interactable = true;
            GetComponent<Animation>().Play("MoneyPanelBlinding");
            // Stops the pending reset so the completion text is not replaced after 10 s.
            if (runningLineCoroutine != null)
                StopCoroutine(runningLineCoroutine);
            
        }
        else
        {
            RewardButton.interactable = false;
            GetComponent<Animation>().Stop();
            GetComponent<Image>().color = new Color(0.925f, 0.886f, 0.847f, 1);
        }
        foreach (Mission mission in missions)
        {
            UpdateTextStatus(mission);
        }
        rewardText.text = GetRewardCoinsNumber().ToString();
    }

    public void UpdateRunningLine(Mission mission)
    {
        switch (mission.type)
        {
            case MissionType.cell_level:
                // needLevel is an exponent here: the shown target value is 2^needLevel.
                RunningLine.text = "Merge " + Constant.ConvertNumberToStringByteForShop(Mathf.Pow(2, mission.needLevel)) + " (" + mission.currentNumber + "/" + mission.needNumber + ")";
                break;
            case MissionType.combo:
                RunningLine.text = "Combo x" + mission.needLevel + " (" + mission.currentNumber + "/" + mission.needNumber + ")";
                break;
            case MissionType.idle_item:
                RunningLine.text = "Buy " + mission.needNumber + " " + Shop.Instance.devicesItems[mission.idleItemNumber].Name + " (" + mission.currentNumber + "/" + mission.needNumber + ")";
                break;
        }
        if (runningLineCoroutine != null)
            StopCoroutine(runningLineCoroutine);
        // Restarting the coroutine gives the newest message the full 10 seconds.
        runningLineCoroutine = StartCoroutine(RunningLineSetDefault());
    }

    IEnumerator RunningLineSetDefault()
    {
        yield return new WaitForSeconds(10);
        RunningLine.text = "Recieve more coins!";
    }

    public void UpdateTextStatus(Mission mission)
    {
        switch (mission.type)
        {
            case MissionType.cell_level:
                CellLevel_MissionStatusText.text = "Merge " + Constant.ConvertNumberToStringByteForShop(Mathf.Pow(2, mission.needLevel)) + " (" + mission.currentNumber + "/" + mission.needNumber + ")";
                CellLevel_MissionReward.sizeDelta = new Vector2(66 * mission.coinsReward, CellLevel_MissionReward.sizeDelta.y);
                if (mission.isComplete)
                {
                    CellLevel_MissionStatus.color = new Color(1, 1, 1, 1);
                }
                break;
            case MissionType.combo:
                Combo_MissionStatusText.text = "Take x" + (mission.needLevel + " combos (" + mission.currentNumber + "/" + mission.needNumber + ")");
                Combo_MissionReward.sizeDelta = new Vector2(66 * mission.coinsReward, Combo_MissionReward.sizeDelta.y);
                if (mission.isComplete)
                {
                    Combo_MissionStatus.color = new Color(1, 1, 1, 1);
                }
                break;
            case MissionType.idle_item:
                IdleItem_MissionStatusText.text = "Buy " + mission.needNumber + " " + Shop.Instance.devicesItems[mission.idleItemNumber].Name + " (" + mission.currentNumber + "/" + mission.needNumber + ")";
                IdleItem_MissionReward.sizeDelta = new Vector2(66 * mission.coinsReward, IdleItem_MissionReward.sizeDelta.y);
                if (mission.isComplete)
                {
                    IdleItem_MissionStatus.color = new Color(1, 1, 1, 1);
                }
                break;
        }
    }

    public void FreeCoinsClick()
    {
        // Below the limit each press opens an interstitial and waits for a click on it; at the
        // limit the press pays out instead.
        if(BannerClickCounter < BannerClickMax)
        {
            isFreeCoinsClicked = true;
            GameManager.main_VC.AdType = "Banner";
            if (GameManager.main_VC.CheckAdManager())
            {
                Ads.AdManager.ShowInterstitialAd();
            }
        }
        else
        {
            BannerClickCounter = 0;
            PlayerPrefs.SetInt("BannerClickCounter", BannerClickCounter);
            // Pays BannerClickMax coins, resets the counter and locks the button for
            // FreeCoinsUnlockTime seconds.
            MoneyControl.AddMoney(BannerClickMax);
            StartFreeCoinsTimer(FreeCoinsTimerID, FreeCoinsUnlockTime);
            UpdateFreeCoins();
        }
    }

    public void ClickOnBanner()
    {
        if(isFreeCoinsClicked)
        {
            isFreeCoinsClicked = false;
            // Counts only clicks from an ad opened by FreeCoinsClick, and never beyond
            // BannerClickMax.
            if (BannerClickCounter < BannerClickMax)
            {
                BannerClickCounter++;
            } 
            PlayerPrefs.SetInt("BannerClickCounter", BannerClickCounter);
            UpdateFreeCoins();
        }
    }

    public void CheckIsClickedAfterClose()
    {
        if(isFreeCoinsClicked)
        {
            isFreeCoinsClicked = false;
            // Reached when the ad closed with no click counted for it.
            GameManager.main_VC.error_VC.ShowError("CLICK ON AD!", "YOU NEED TO CLICK ON AD", "TO GET FREE COINS");
        }
    }

    public void SetFreeCoinsButtonAvailability(bool aval)
    {
        FreeCoinsButton.interactable = aval;
    }

    public void SetFreeCoinsStatus()
    {
        if(BannerClickCounter < BannerClickMax)
        {
            // Shows progress such as 3/10 below the limit and just the count once it is reached.
            FreeCoinsStatus.text = BannerClickCounter + "/" + BannerClickMax;
        }
        else
        {
            FreeCoinsStatus.text = BannerClickCounter.ToString();
        }
    }

    public void SetFreeCoinsTitle(bool aval)
    {
        if(aval)
        {
            if(BannerClickCounter < BannerClickMax)
            {
                FreeCoinsTitle.text = "FREE COINS";
            }
            else
            {
                FreeCoinsTitle.text = "GET REWARD";
            }
        }
        else
        {
            FreeCoinsTitle.text = "TRY TOMORROW";
        }
    }

    public void UpdateFreeCoins()
    {
        BannerClickCounter = PlayerPrefs.GetInt("BannerClickCounter", 0);
        bool aval = GameTimer.GetHintAvailability(FreeCoinsTimerID.ToString());
        // Locked with no running timer, as after a restart: a timer is started with the time
        // GameTimer.GetHintAvailabilityTime gives for this id.
        if (!aval) {
            if (GameTimer.GetTimer(FreeCoinsTimerID) == null) {
                StartFreeCoinsTimer(FreeCoinsTimerID, GameTimer.GetHintAvailabilityTime(FreeCoinsTimerID.ToString()));
            }
        }
        SetFreeCoinsButtonAvailability(aval);
        SetFreeCoinsStatus();
        SetFreeCoinsTitle(aval);
    }

    public void StartFreeCoinsTimer(int id, long time)
    {
        // The time is cast to int for the timer, whose FreeCoinsSend callback refreshes the
        // button; SetHintAvailability records it under the id's text, the key UpdateFreeCoins
        // checks.
        GameTimer.AddTimer(id, (int)time, FreeCoinsSend);
        Debug.Log("FREE COINS: Added timer!");
        GameTimer.SetHintAvailability(id.ToString(), time);
        Debug.Log("FREE COINS: save unlock time!");
    }

    public void FreeCoinsSend(object sender, System.EventArgs eventargs, int number)
    {
        Debug.Log("FREE COINS: unlock time gone!");
        UpdateFreeCoins();
    }
}
