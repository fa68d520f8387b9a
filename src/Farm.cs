/*
 * Singleton that sets the state of each farm slot from a count of owned slots, which Awake reads
 * from PlayerPrefs with a default of 9. On enable, each listed slot is numbered from 1. Slots
 * below the count become free, the slot at the count becomes unlockable and the rest are locked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Farm : MonoBehaviour 
{
	static Farm _instance;
	public static Farm Instance 
	{
		get { return _instance; } 
	}

	public Sprite plusFree;
	public Sprite plusUnlock;
	public Sprite fieldFree;
	public Sprite fieldUnlock;

	public RectTransform dragImage;
	public GameObject dragObject;

	int farmNumber = 0;

	public List<FarmItem> farmItems;

	void Awake()
	{
		_instance = GetComponent<Farm>();
		farmNumber = PlayerPrefs.GetInt("farmNumber", 9);
	}

	void OnEnable()
	{
		UpdateFarmField();
	}

	public int GetfarmNumber(){return farmNumber;}

	public void SetfarmNumber(int num){farmNumber = num;}

	public void UpdateFarmField()
	{
		for(int i=0;i<farmItems.Count;i++)
		{
			farmItems[i].number = i + 1;
			if (i < farmNumber) 
			{
                farmItems[i].SetFreeState();
				if(i == 0)
				{
                    // Only the first slot, when free, is also given the drag image's Image through
                    // SetDeviceState.
                    farmItems[i].SetDeviceState(dragImage.GetComponent<Image>());
				}
			}
			if (i == farmNumber) 
			{
                farmItems[i].SetUnlockState();
			}
			if (i > farmNumber) 
			{
                farmItems[i].SetLockState();
			}

		}
	}
}
