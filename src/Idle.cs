/*
 * Runs the idle economy: byte income from the shop's byte speed, and a byte energy pool that caps
 * how many offline seconds pay out. On Start it refreshes the shop, pays for the time since
 * SetIdleTime last stored a timestamp and energy, drains that time from energy, then starts a
 * coroutine that refills energy every quarter second and adds one second of income each second.
 * Pausing or quitting stores timestamp and energy, and resuming pays again. It also toggles the
 * shop panel with its animations and hint arrows, and maps speed and energy capacity to status
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Globalization;

public class Idle : MonoBehaviour {
    private static Idle _instance;

    public static Idle Instance {
        get {
            return _instance;
        }
    }
    /// <summary>
    /// Loop condition of UpdateBytePerSec; the coroutine ends once this is false.
    /// </summary>
    private static bool IdleEnabled = true;
    public GameObject ShopMenu;
    public Text ByteSpeedText;
    public Text ByteEnergyText;
    public RectTransform ByteEnergyPanel;
    public RectTransform ByteEnergyIndicator;
    public GameObject ShopArrow;
    public GameObject ShopItemArrow;

    /// <summary>
    /// 1 enables the shop hint arrows in Update and SetShopVisible; loaded in Awake with a default
    /// of 1.
    /// </summary>
    public static int IdleArrowShow = 1;
    public static float ByteSpeed = 0;
    /// <summary>
    /// Set at the end of Start so a resume callback does not pay offline gain before Start has done
    /// its own pass.
    /// </summary>
    private bool IsStartedIdle = false;

    void Awake () {
        _instance = GetComponent<Idle>();

        // Empty inspector references are looked up by object name; ShopItemArrow, ByteEnergyPanel
        // and ByteEnergyIndicator have no fallback and must be assigned.
        if (ShopMenu == null) { ShopMenu = GameObject.Find("Shop"); }
        if (ByteSpeedText == null) { ByteSpeedText = GameObject.Find("ByteSpeedText").GetComponent<Text>(); }
        if (ByteEnergyText == null) { ByteEnergyText = GameObject.Find("ByteEnergyText").GetComponent<Text>(); }
        if (ShopArrow == null) { ShopArrow = GameObject.Find("ShopArrow"); }

        IdleArrowShow = PlayerPrefs.GetInt("IdleArrowShow", 1);
    }
	
	void Start () {
        Shop.Instance.UpdateShopItems();
        UpdateByteSpeed();
        // Order matters: AddIdleBytes reloads the saved energy and pays ByteSpeed for at most that
        // many seconds, then the idle seconds are drained from it. Saved energy 3600, 600 idle
        // seconds and speed 2 pay 1200 and leave 3000; 5000 idle seconds pay 7200 and leave 0.
        AddIdleBytes(GetIdleTime());
        AddByteEnergy(-GetIdleTime());
        StartCoroutine(UpdateBytePerSec());
        // Hide Shop Menu despite all
        Shop.Instance.OnInvisible();
        IsStartedIdle = true;
    }

    void Update() {
        if (IdleArrowShow == 1) {
            // Arrows show only past level 1 once the score exceeds the first device's start price;
            // the shop arrow stays hidden while the shop is open.
            if (GMDataMngr.GameProgress.Level > 1 && Constant.curScore > Shop.Instance.devicesItems[0].StartPrice) {
                if (!GameManager.main_VC.IsShop && !ShopArrow.active) {
                    ShopArrow.active = true;
                }
                if (!ShopItemArrow.active) {
                    ShopItemArrow.active = true;
                }
            } else {
                if (ShopArrow.active) {
                    ShopArrow.active = false;
                }
                if (ShopItemArrow.active) {
                    ShopItemArrow.active = false;
                }
            }
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            SetIdleTime();
        } else {
            if (IsStartedIdle) {
                AddIdleBytes(GetIdleTime());
                AddByteEnergy(-GetIdleTime());
            }
        }
    }

    void OnApplicationQuit() {
        SetIdleTime();
    }

    public void SetShopVisible(bool visible) {
        GameManager.main_VC.IsShop = visible;
        GameManager.main_VC.game_VC.SetViewTouchable(!visible);
        if (IdleArrowShow == 1)
            ShopArrow.active = !visible;
        if (visible) {
            GameManager.main_VC.game_VC.HideMissionPanel();
            // Showing plays ByteSpeedPlus forward from its start; hiding sets speed -1 and time to
            // the clip length so the same clip runs backward.
            GameManager.main_VC.game_VC.ByteSpeedPlus.GetComponent<Animation>()["ByteSpeedPlus"].speed = 1.0f;
            Shop.Instance.gameObject.GetComponent<Animation>().Play("ShopVisible");
        } else {
            GameManager.main_VC.game_VC.ByteSpeedPlus.GetComponent<Animation>()["ByteSpeedPlus"].speed = -1.0f;
            GameManager.main_VC.game_VC.ByteSpeedPlus.GetComponent<Animation>()["ByteSpeedPlus"].time
                = GameManager.main_VC.game_VC.ByteSpeedPlus.GetComponent<Animation>()["ByteSpeedPlus"].length;
            Shop.Instance.gameObject.GetComponent<Animation>().Play("ShopInvisible");
        }
        GameManager.main_VC.game_VC.ByteSpeedPlus.GetComponent<Animation>().Play("ByteSpeedPlus");
    }

    public void UpdateByteSpeed() {
        ByteSpeed = Shop.Instance.GetByteSpeed();
        ByteSpeedText.text = Constant.ConvertNumberToStringByteForShop(ByteSpeed) + "/s";
        UpdateByteEnergy();
    }

    public void UpdateByteEnergy() {
        ByteEnergyText.text = Constant.ConvertTimeHHMMSS((long)Constant.byteEnergyCurValue);
        // Bar width is panel width times current over maximum energy: panel 300 with 1800 of 3600
        // gives 150.
        ByteEnergyIndicator.sizeDelta = new Vector2(ByteEnergyPanel.sizeDelta.x * Constant.byteEnergyCurValue  / Shop.Instance.GetByteEnergy(), ByteEnergyIndicator.sizeDelta.y);
    }

    public void AddByteEnergy(float energy) {
        // Clamped to between 0 and Shop.Instance.GetByteEnergy(), so draining idle time never
        // leaves energy negative.
        Constant.byteEnergyCurValue += energy;
        if (Constant.byteEnergyCurValue < 0.0f)
            Constant.byteEnergyCurValue = 0.0f;
        if (Constant.byteEnergyCurValue > Shop.Instance.GetByteEnergy())
            Constant.byteEnergyCurValue = Shop.Instance.GetByteEnergy();
    }

    IEnumerator UpdateBytePerSec() {
        float count = 0f;
        float updtime = 0.25f;
        while (IdleEnabled) {
            yield return new WaitForSeconds(updtime);
            count += updtime;
            AddByteEnergy(Constant.byteEnergySpeed * updtime);
            UpdateByteEnergy();
            // Energy ticks every 0.25 s and income is added on every fourth tick; while the end
            // view is shown income is skipped and count keeps growing until it can pay once.
            if (count >= 1.0 && !GameManager.main_VC.IsEndView) {
                count = 0.0f;
                GameManager.main_VC.game_VC.ScoreAdd(Shop.Instance.GetByteSpeed());
                GameManager.main_VC.game_VC.BarIndicate();
            }
        }
    }

    public void ResetAll() {
        // The shop is shown around the reset and hidden again, which also runs the shop and
        // ByteSpeedPlus animations both ways.
        this.SetShopVisible(true);
        Shop.Instance.ResetShopItems();
        this.UpdateByteSpeed();
        this.SetShopVisible(false);
    }

    public void SetIdleTime() {
        DateTime now = DateTime.UtcNow;
        // The time is stored as invariant-culture DateTime text and read back the same way, so a
        // change of the device's language or region between the two does not matter.
        PlayerPrefs.SetString("idleStartTime", now.ToString(CultureInfo.InvariantCulture));
        // This saved energy is what AddIdleBytes reads back as the offline payout limit.
        PlayerPrefs.SetFloat("idleCurEnergy", Constant.byteEnergyCurValue);
    }

    public float GetIdleTime() {
        DateTime now = DateTime.UtcNow;
        DateTime stime = DateTime.Parse(PlayerPrefs.GetString("idleStartTime", System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        // Both times are cut to whole seconds (10,000,000 ticks each) before subtracting; with no
        // saved start time the default is now, giving 0.
        float dif = now.Ticks / 10000000L - stime.Ticks / 10000000L;
        Debug.Log("IDLE SECONDS = " + dif);
        return dif;
    }

    public void AddIdleBytes(float idleTime) {
        if (GameManager.main_VC.IsEndView)
            return;
        Constant.byteEnergyCurValue = PlayerPrefs.GetFloat("idleCurEnergy"); //equals 0 if not existed
        // The payout is ByteSpeed times the smaller of idleTime and saved energy; it uses the
        // static ByteSpeed, so UpdateByteSpeed must run first, as Start does.
        float maxIdleTime = Constant.byteEnergyCurValue;
        float bonusBytes = 0.0f;
        if (idleTime >= maxIdleTime) {
            bonusBytes = ByteSpeed * maxIdleTime;
        } else {
            bonusBytes = ByteSpeed * idleTime;
        }
        Debug.Log("IDLE bonusBytes = " + bonusBytes);
        GameManager.main_VC.game_VC.ScoreAdd(bonusBytes);
        GameManager.main_VC.game_VC.BarIndicate();
    }

    public string GetIdleStatus() {
        string status = "IDLE NO";
        // Speed is divided by 2^level before banding: speed 40 at level 5 is 1.25, IDLE UNREAL; at
        // level 6 it is 0.625, IDLE LARGE.
        float idleMiner01Speed = Shop.Instance.GetByteSpeed() / Mathf.Pow(2, GMDataMngr.GameProgress.Level);
        if (idleMiner01Speed < 0.01f) {
            status = "IDLE NO";
        } else if (idleMiner01Speed < 0.1f) {
            status = "IDLE MIN";
        } else if (idleMiner01Speed < 0.3f) {
            status = "IDLE NORMAL";
        } else if (idleMiner01Speed < 0.8f) {
            status = "IDLE LARGE";
        } else if (idleMiner01Speed < 1.0f) {
            status = "IDLE MAX";
        } else if (idleMiner01Speed >= 1.0f) {
            status = "IDLE UNREAL";
        }
        return status;
    }

    public string GetEnergyStatus() {
        string status = "Energy NO";
        float maxIdleTime = Shop.Instance.GetByteEnergy();
        // Capacity in seconds is banded at 1 minute and 1, 6, 12 and 24 hours, each upper bound
        // inclusive.
        if (maxIdleTime <= 60.0f) {
            status = "Energy NO";
        } else if (maxIdleTime <= 3600.0f) {
            status = "Energy <1h";
        } else if (maxIdleTime <= 21600.0f) {
            status = "IDLE <6h";
        } else if (maxIdleTime <= 43200.0f) {
            status = "IDLE <12h";
        } else if (maxIdleTime <= 86400.0f) {
            status = "IDLE <24"; 
        } else if (maxIdleTime > 86400.0f) {
            status = "IDLE more 24";
        }
        return status;
    }
}
