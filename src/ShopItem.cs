/*
 * Upgradeable shop entry whose level is saved in PlayerPrefs under its Name. LevelUp charges coins
 * for device buffs and for energy buffs past max, and score for everything else. LevelUpActions
 * then saves the new level and has the shop redraw all items and the idle byte speed. Values and
 * prices come from the level and the item's coefficients, and a device's value is multiplied by
 * its device buff. Update rechecks affordability every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour 
{
	
	string _name;

	public string Name;
	public ShopItemType Type;

	public float StartValue;
	public float ValueCoef;

	public float StartPrice;
	public float PriceCoef;

	public int CoinPrice;

	public int CurrentLevel;
	public int MaxLevel;
	public int NeedLevel;

	public ShopItem buffingItem;

    public ShopItem nextItem;

    public Text itemName;
	public Text itemCurValue;
	public Text itemNextValue;
	public Text itemLevel;
	public Text itemPrice;
	public Text itemButtonText;
	public Button itemButton;
	public Image itemImage;

	public GameObject itemCoin;
	
	void Awake()
	{
		// Items that share a Name share one saved level.
		CurrentLevel = PlayerPrefs.GetInt(Name + "_CurrentLevel",0);
	}
	
	public int GetCurLevel()
	{
		return CurrentLevel;
	}
	
//LVLUP
	
	public void LevelUp()
	{
		print(Name + "_CurrentLevel " + PlayerPrefs.GetInt(Name + "_CurrentLevel"));
		if(Type == ShopItemType.DeviceBuff)
		{
			if ( MoneyControl.GetMoney() >= GetPrice() && CurrentLevel < MaxLevel && GMDataMngr.GameProgress.Level>=NeedLevel)
			{
				MoneyControl.AddMoney(-(int)GetPrice());
				
				LevelUpActions();
			}
		}
		else
		{
			if (Constant.curScore >= GetPrice() && CurrentLevel < MaxLevel && GMDataMngr.GameProgress.Level>=NeedLevel)
			{
				GameManager.main_VC.game_VC.ScoreAdd(-GetPrice());
				
				LevelUpActions();


                CheckDeviceBuffUnlock(); 
				CheckNextDeviceUnlock();

				// Idle mission progress counts only when this item is the device that the mission
				// tracks.
				if(Shop.Instance.devicesItems[MissionControler.Instance.idleItem.idleItemNumber].Name == Name)
				{
					MissionControler.Instance.IncreaseMission(MissionControler.Instance.idleItem);
				}
			}
			else
			{
                // An energy buff at max level can keep levelling past it by paying CoinPrice in
                // money.
                if (CurrentLevel >= MaxLevel && Type == ShopItemType.EnergyBuff && MoneyControl.GetMoney() >= CoinPrice)
                {
                    MoneyControl.AddMoney(-CoinPrice);
                    LevelUpActions();
                }
            }
		}
		
		print(Name + "_CurrentLevel " + PlayerPrefs.GetInt(Name + "_CurrentLevel"));
	}
	
	void LevelUpActions()
	{
		CurrentLevel+=1;
		PlayerPrefs.SetInt(Name + "_CurrentLevel",CurrentLevel);
		
		// When the idle arrow flag is 1, the first device purchase turns off both arrows and saves
		// the flag as 0.
		if(Idle.IdleArrowShow == 1 && Type == ShopItemType.Device)
		{
			Idle.Instance.ShopArrow.SetActive(false);
            Idle.Instance.ShopItemArrow.SetActive(false);
            Idle.IdleArrowShow = 0;
			PlayerPrefs.SetInt("IdleArrowShow",Idle.IdleArrowShow);
		}
		
		// Redrawing makes UpdateAll re-read this item's saved level, so the save above must come
		// first.
		Shop.Instance.UpdateShopItems();
		Idle.Instance.UpdateByteSpeed();
		
		
		itemImage.GetComponent<Animator>().Play("LevelUp");
		SoundManager.Active.PlayClip ("cash");
	}
    public void CheckDeviceBuffUnlock()
    {
        if (CurrentLevel == 1 && Type == ShopItemType.Device)
        {
            buffingItem.GetComponent<Animation>().Play("ShopBuffApear");
            Shop.Instance.SetContentPositionDown();
        }
    }
    public void CheckNextDeviceUnlock()
    {
        if (nextItem != null)
        {
            // Devices reveal their next item at level 2 and energy buffs at level 1, which matches
            // the visibility pass in Shop.
            if ((CurrentLevel == 2 && Type == ShopItemType.Device) 
                || (CurrentLevel == 1 && Type == ShopItemType.EnergyBuff))
            {
                print("ShopDeviceApear");
                nextItem.gameObject.active = true;
                nextItem.GetComponent<Animation>().Play();
                Shop.Instance.SetContentPositionDown();
            }
        }
    }


    public void Reset()
    {
        CurrentLevel = 0;
        PlayerPrefs.SetInt(Name + "_CurrentLevel", 0);
        this.UpdateAll();
    }

    //VALUE
	
	public float GetCurValue()
	{
		float curValue = 0f;

		// Energy items get a base of 60 on top of the level formula, even at level 0.
		if(Type == ShopItemType.Energy)
       	{
    		curValue = 60f;
    	}
		
		if(CurrentLevel >0)
		{
			// k rises by one every 100 levels, and the whole per-level gain is multiplied by
			// 100^k. For example, level 150 with StartValue 1 and ValueCoef 2 gives 1 + 2·149·100
			// = 29801 before any buff.
			int k = CurrentLevel/100;
			if(Type != ShopItemType.Energy)
			{
				curValue += StartValue + ValueCoef*(CurrentLevel-1)*Mathf.Pow(100,k);	
			}
			else
			{
				curValue += StartValue + ValueCoef*(CurrentLevel-1);
			}
			
			if(Type == ShopItemType.Device)
			{
				if(buffingItem.Type == ShopItemType.DeviceBuff)
				{
					// The buff adds a fraction, so a buff value of 0.5 makes the device value 1.5
					// times larger.
					curValue *= (1+buffingItem.GetCurValue());
				}
			}
		}
		return curValue;
	}
	
	public float GetNextValue()
	{
		float nextValue;
		int k = CurrentLevel/100;
		if(CurrentLevel < MaxLevel)
		{
			
			// This is the per-level gain at the current level, the same scale GetCurValue uses.
			nextValue = ValueCoef*Mathf.Pow(100,k);
		}
		else
		{
			nextValue = ValueCoef*Mathf.Pow(100,k);
		}
		
		if(Type == ShopItemType.Device)
		{
			if(buffingItem.Type == ShopItemType.DeviceBuff)
			{
				nextValue *= (1+buffingItem.GetCurValue());
			}
		}
		return nextValue;
	}
	
	public float GetPrice()
	{
		if(Type == ShopItemType.Energy || Type == ShopItemType.Device )
		{
			// Grows geometrically: StartPrice 10 with PriceCoef 1.15 at level 2 gives 10·1.15² ≈
			// 13.2.
			return StartPrice*Mathf.Pow(PriceCoef,CurrentLevel);
		}
		else if(Type == ShopItemType.DeviceBuff)
		{
			// A device buff costs StartPrice for the first level and a flat CoinPrice after that.
			if(CurrentLevel > 0){return CoinPrice;}
			else 				{return StartPrice;}
		}
		else
		{
			// Energy buffs and any other type grow linearly with level.
			return StartPrice+PriceCoef*CurrentLevel;
		}
	}
	
//UPDATE

	public void UpdatePrice()
	{
		
		// Rounding up keeps a fractional price from being shown as smaller than it is.
		itemPrice.text = Constant.ConvertNumberToStringByteForShop(Mathf.Ceil(GetPrice()));
		
		
		if (CurrentLevel == 0)
		{
			itemButtonText.text = "BUY";
			if(Type == ShopItemType.EnergyBuff){itemCoin.active = false;}
		}
		else
		{
			if(CurrentLevel >= MaxLevel)
			{
				itemButtonText.text = "MAX";
				itemPrice.text = "LVL";
				
				if(Type == ShopItemType.EnergyBuff)
				{
                    itemButtonText.text = "LVL UP";
                    itemPrice.text = "    " + this.CoinPrice;
					itemCoin.active = true;
				}
			}
			else
			{
				itemButtonText.text = "LVL UP";
				if(Type == ShopItemType.EnergyBuff){itemCoin.active = false;}
			}
			
		}

		// Device buff labels are set last and override the ones chosen above; an unmet level
		// requirement takes precedence.
		if(Type == ShopItemType.DeviceBuff)
		{
			if(GMDataMngr.GameProgress.Level<NeedLevel)
			{
				itemButtonText.text = "NEED";
				itemPrice.text = NeedLevel+" LVL";
				itemCoin.active = false;
			}
			else if(CurrentLevel >= MaxLevel)
			{
				itemButtonText.text = "MAX";
				itemPrice.text = "LVL";
				itemCoin.active = false;
			}
			else
			{
                itemPrice.text = "   " + this.GetPrice();
                itemCoin.active = true;
            }
		}

		itemButtonText.SetAllDirty();
		itemPrice.SetAllDirty();
	}

	public void UpdateBuyStatus()
	{
		// Device buffs need enough money and the player level. Other types need score below max,
		// and only energy buffs can use money past max.
		if(Type == ShopItemType.DeviceBuff)
		{
			if(GMDataMngr.GameProgress.Level<NeedLevel)
			{
				if(itemButton.interactable)
				{
					SetInActiveItem();
				}
				return;
			}
			else if(MoneyControl.GetMoney() >= GetPrice())
			{
				if(!itemButton.interactable)
				{
					SetActiveItem();
				}
				return;
			}
			else
			{
				if(itemButton.interactable)
				{
					SetInActiveItem();
				}
				return;
			}
		}

		// Only the guard decides: a level at or above MaxLevel goes to the first case, and any
		// other level goes to default.
		switch (CurrentLevel) 
		{
			
		case var expression when (CurrentLevel >= this.MaxLevel):
            if (Type == ShopItemType.EnergyBuff && MoneyControl.GetMoney() >= this.CoinPrice)
            {
                if (!itemButton.interactable)
                {
                    SetActiveItem();
                }
            }
            else
            {
                if (itemButton.interactable)
                {
                    SetInActiveItem();
                }
            }
			
			break;
		default:
			if(Constant.curScore < GetPrice())
			{
				if(itemButton.interactable)
				{
					SetInActiveItem();
				}
			}
			else
			{
				if(!itemButton.interactable)
				{
					SetActiveItem();
				}
			}
			break;
		}
	}


	
	public void SetActiveItem()
	{
		itemButton.interactable=true;
	}
	
	public void SetInActiveItem()
	{
		itemButton.interactable=false;
	}
	
	public void UpdateValue()
	{
		itemLevel.text = "Lvl " + GetCurLevel();
		
		switch(Type)
		{
		case ShopItemType.Device:
			itemCurValue.text = Constant.ConvertNumberToStringByteForShop(this.GetCurValue())+"/s";
			itemNextValue.text = "+"+Constant.ConvertNumberToStringByteForShop(this.GetNextValue())+"/s";
			break;
		case ShopItemType.Energy:
			itemCurValue.text = Constant.ConvertTimeHHMM((long)GetCurValue());
			itemNextValue.text = "+"+Constant.ConvertTimeHHMM((long)GetNextValue());
			break;
		case ShopItemType.EnergyBuff:
			itemCurValue.text = Constant.ConvertTimeHHMM((long)GetCurValue());
			itemNextValue.text = "+"+Constant.ConvertTimeHHMM((long)GetNextValue());
			break;
		default:
			// Buff values are fractions shown as percentages, so 0.25 shows as +25%.
			itemCurValue.text = "+"+100*this.GetCurValue()+"%";
			itemNextValue.text = "+"+100*this.GetNextValue()+"%";
			break;
		}
		if(this.CurrentLevel >= this.MaxLevel && Type != ShopItemType.EnergyBuff)
		{
			itemNextValue.text = "Locked";
		}

		itemLevel.SetAllDirty();
		itemCurValue.SetAllDirty();
		itemNextValue.SetAllDirty();
	}
	
	public void UpdateAll()
	{
		// Reloads the saved level so that a Reset, or a save by another item with the same Name,
		// is shown.
		CurrentLevel = PlayerPrefs.GetInt(Name + "_CurrentLevel",0);
		itemName.text = Name;
		UpdateValue();
		UpdatePrice();
		UpdateBuyStatus();
	}
	/// <summary>
	/// Running each frame lets interactability follow changes in score and money without an
	/// explicit refresh.
	/// </summary>
	void Update()
	{
		UpdateBuyStatus();
	}
	
}
