/*
 * Singleton shop panel that sorts its inspector list into energy, device, device-buff and
 * energy-buff groups in Awake, then raises each device's max level to 999. Other code reads group
 * totals: byte speed from devices, and energy from the energy item plus its buffs. Purchases call
 * UpdateShopItems, which refreshes active items and the boost and then resizes the scroll content
 * to the rows shown. The Find calls must run before IncreaseDeviceMaxLevel and the visibility
 * pass, because both walk the grouped lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Shop : MonoBehaviour 
{

	static Shop _instance;
	public static Shop Instance 
	{
		get { return _instance; }
	}

	public RectTransform ShopContent;
	public RectTransform ShopScrollArea;

	public List<ShopItem> shopItems;
	public ShopBoost boostItem;
	public ShopItem energyItem;
	public List<ShopItem> devicesItems;
	public List<ShopItem> devicesBuffs;
	public List<ShopItem> energyBuffs;

	public Font Clear_sans1;
	public Font Clear_sans2;
	public Font Clear_sans3;
	public Font Clear_sans4;
	public Material FontMaterial;

	UnityEngine.UI.Text[] allTexts;

	void Awake()
	{
		_instance = GetComponent<Shop>();

		// When the references are not set in the inspector, the scene objects are found by name.
		if(ShopContent == null)
		{
			ShopContent = GameObject.Find("ShopContent").GetComponent<RectTransform>();
		}

		if(ShopScrollArea == null)
		{
			ShopScrollArea = GameObject.Find("ShopScrollArea").GetComponent<RectTransform>();
		}

		FindEnergy();
		FindDevices();
		FindDevicesBuffs();
		FindEnergyBuffs();
		IncreaseDeviceMaxLevel();
		
	}

	void Start()
	{
		// ReDrawText walks this array, so it must be filled first.
		allTexts = this.GetComponentsInChildren<Text>();
		this.ReDrawText();

	}
	#region Shop Control Methods

	public void OnVisible()
	{
		UpdateShopItems();


	}

	public void OnInvisible()
	{

	}

	public void LevelUp()
	{
        GameManager.main_VC.game_VC.LevelUpClick();
        UpdateShopItems();
    }
    public void DripCapacity()
    {
        GameManager.main_VC.game_VC.CapacityClick();
        UpdateShopItems();
    }

	public void OptionClick()
	{
		GameManager.main_VC.game_VC.OptionMenu (true);
	}

	public ShopItem FindEnergy()
	{
		// If several items are Energy the last one is kept; if none is, the object created here
		// remains.
		energyItem = new ShopItem();
		for(int i=0;i<shopItems.Count;i++)
		{
			if(shopItems[i].Type == ShopItemType.Energy)
			{
				energyItem = shopItems[i];
			}
		}
		return energyItem;
	}
	public List<ShopItem> FindDevices()
	{
		devicesItems = new List<ShopItem>();

		for(int i=0;i<shopItems.Count;i++)
		{
			if(shopItems[i].Type == ShopItemType.Device)
			{
				devicesItems.Add(shopItems[i]);
			}	
		}
		return devicesItems;
	}
	public List<ShopItem> FindDevicesBuffs()
	{
		devicesBuffs = new List<ShopItem>();
		
		for(int i=0;i<shopItems.Count;i++)
		{
			if(shopItems[i].Type == ShopItemType.DeviceBuff)
			{
				devicesBuffs.Add(shopItems[i]);
			}	
		}
		return devicesBuffs;
	}
	public List<ShopItem> FindEnergyBuffs()
	{
		energyBuffs = new List<ShopItem>();
		
		for(int i=0;i<shopItems.Count;i++)
		{
			if(shopItems[i].Type == ShopItemType.EnergyBuff)
			{
				energyBuffs.Add(shopItems[i]);
			}	
		}
		return energyBuffs;
	}

	/// <summary>
	/// Sums the current values of all device items; an empty list gives 0.
	/// </summary>
	public float GetByteSpeed()
	{
		float byteSpeed = 0f;

		for(int i=0;i<devicesItems.Count;i++)
		{
			byteSpeed += devicesItems[i].GetCurValue();
		}

		return byteSpeed;
	}
	/// <summary>
	/// Adds the energy item's value, which already includes its own base, to each energy buff's
	/// current value.
	/// </summary>
	public float GetByteEnergy()
	{
		float energy = 0;

		energy += energyItem.GetCurValue();

		for(int i=0;i<energyBuffs.Count;i++)
		{
			energy += energyBuffs[i].GetCurValue();
		}
		return energy;
	}

	public void UpdateShopItems()
	{
		foreach (ShopItem item in shopItems) 
		{
			// Inactive items are skipped, so hidden rows keep their old text until shown.
			if(item.gameObject.active){item.UpdateAll();}
		}

		boostItem.UpdateAll ();

		UpdateShopItemsVisiblity();
	}

	public void UpdateShopItemsVisiblity()
	{
		// Starts from a base content height and adds a fixed amount for each row made visible.
		float height = 400f;

		// Handles every device but the last. Level 1 shows its buff row, and level 2 or more also
		// shows the next device. The last device has no next row and is handled after the loop.
		for(int i=0; i < devicesItems.Count-1; i++)
		{
			if(devicesItems[i].GetCurLevel() > 0)
			{
				height += 95f;
				devicesItems[i]. buffingItem.gameObject.active = true;

				if(devicesItems[i].GetCurLevel() >= 2)
				{
					height += 130f;
                    devicesItems[i].nextItem.gameObject.active = true;
				}
				else
				{
                    devicesItems[i].nextItem.gameObject.active = false;
				}
			}
			else
			{
                devicesItems[i].nextItem.gameObject.active = false;
                devicesItems[i].buffingItem.gameObject.active = false;
			}
		}
        // An energy buff at level 1 or more shows its next item's row.
        for (int i = 0; i < energyBuffs.Count; i++)
        {
            if (energyBuffs[i].GetCurLevel() > 0)
            {
                if (energyBuffs[i].GetCurLevel() >= 1)
                {
                    height += 130f;
                    energyBuffs[i].nextItem.gameObject.active = true;
                }
                else
                {
                    energyBuffs[i].nextItem.gameObject.active = false;
                }
            }
			else
			{
                energyBuffs[i].nextItem.gameObject.active = false;
			}
        }
        if (devicesItems[devicesItems.Count - 1].GetCurLevel() > 0)
        {
            height += 95f;
            devicesItems[devicesItems.Count - 1].buffingItem.gameObject.active = true;
        }
        else
        {
            devicesItems[devicesItems.Count - 1].buffingItem.gameObject.active = false;
        }

        // The content is kept at least one unit taller than the scroll area.
        if (height <= ShopScrollArea.rect.height)
        {
            height = ShopScrollArea.rect.height + 1;
        }

        ShopContent.sizeDelta = new Vector2(ShopContent.sizeDelta.x, height);
    }

    public void SetContentPositionDown()
    {
        // Scrolls to the bottom by moving the content up by the part that overflows the view;
        // nothing moves when it fits.
        float height = ShopContent.sizeDelta.y - ShopScrollArea.rect.height;
        if (height > 0)
        {
            ShopContent.anchoredPosition = new Vector2(ShopContent.anchoredPosition.x, height);
        }
    }

	
	/// <summary>
	/// Sets every item back to level 0 and saves that level.
	/// </summary>
	public void ResetShopItems()
	{
		foreach (ShopItem item in shopItems) 
		{
			item.Reset();
		}
	}
	public void IncreaseDeviceMaxLevel()
	{
		foreach (ShopItem item in devicesItems)
		{
			item.MaxLevel = 999;
		}
	}

	#endregion

	#region Font Methods

	/// <summary>
	/// Cycles the four fonts over the child texts in order: the first, fifth and ninth get font 1,
	/// the second gets font 2, and so on.
	/// </summary>
	public void ReDrawText()
	{
		
		
		int count = 1;
		
		foreach(UnityEngine.UI.Text text in allTexts)
		{
			if(count == 1)
			{
				text.font = Clear_sans1;
			}
			else if(count == 2)
			{
				text.font = Clear_sans2;
			}
			
			else if(count == 3)
			{
				text.font = Clear_sans3;
			}
			else if(count == 4 )
			{
				text.font = Clear_sans4;
			}
			count+=1;
			if(count > 4)count=1;
		}
		
		
		
		
	}
	
	#endregion
}
