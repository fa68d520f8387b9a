/*
 * Keeps coin money as four decimal digits in game progress, one field per place, so totals run
 * from 0 to 9999. GetMoney resets any digit outside 0–9 to 0 and combines the four; SetMoney
 * clamps the total, splits it and saves each digit to PlayerPrefs; AddMoney reads, adds and writes
 * back.
 */
using UnityEngine;
using UnityEngine.UI;


public static class MoneyControl
{
	public static int GetMoney()
	{
		if (GMDataMngr.GameProgress.money1 > 9 || GMDataMngr.GameProgress.money1 < 0) 
		{
			GMDataMngr.GameProgress.money1 = 0;
		}
		if (GMDataMngr.GameProgress.money2 > 9 || GMDataMngr.GameProgress.money2 < 0) 
		{
			GMDataMngr.GameProgress.money2 = 0;
		}
		if (GMDataMngr.GameProgress.money3 > 9 || GMDataMngr.GameProgress.money3 < 0) 
		{
			GMDataMngr.GameProgress.money3 = 0;
		}
		if (GMDataMngr.GameProgress.money4 > 9 || GMDataMngr.GameProgress.money4 < 0) 
		{
			GMDataMngr.GameProgress.money4 = 0;
		}
		
		// Example: digits 1, 2, 0, 5 give 1000 + 200 + 0 + 5 = 1205.
		return 1000*GMDataMngr.GameProgress.money1 + 100*GMDataMngr.GameProgress.money2 + 10*GMDataMngr.GameProgress.money3 + GMDataMngr.GameProgress.money4; 

	}

	public static void SetMoney(int money)
	{
		if(money > 9999)
		{
			money = 9999;
		}
		
		if(money < 0)
		{
			money = 0;
		}
		
		// Splits by place value, so 1205 gives 1, 2, 0, 5. The clamping above keeps every part a
		// single digit.
		int money1 = money/1000;
		int money2 = (money-1000*money1)/100;
		int money3 = (money-1000*money1-100*money2)/10;
		int money4 = (money-1000*money1-100*money2-10*money3);
		
		
		GMDataMngr.GameProgress.money1 = money1;
		GMDataMngr.GameProgress.money2 = money2;
		GMDataMngr.GameProgress.money3 = money3;
		GMDataMngr.GameProgress.money4 = money4;

		PlayerPrefs.SetInt("Progress_money1",money1);
		PlayerPrefs.SetInt("Progress_money2",money2);
		PlayerPrefs.SetInt("Progress_money3",money3);
		PlayerPrefs.SetInt("Progress_money4",money4);
	}

	public static void AddMoney(int newmoney)
	{
		
		
		if(newmoney <= 9999 || newmoney > 0)
		{

			int money  = GetMoney();

			// A negative argument spends money, and a total below zero is clamped to 0 by
			// SetMoney.
			money += newmoney;

			SetMoney(money);
		}
	}
}
