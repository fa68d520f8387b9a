/*
 * Shop button that trades coins for score. The score granted is the player's capacity times
 * ValueCoef, recomputed whenever its value text is refreshed. UpdateAll refreshes the price, the
 * value and whether the button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBoost : MonoBehaviour 
{
	float Value;
    public float ValueCoef;

	public int CoinsPrice;

	public Text itemName;
	public Text itemCurValue;
	public Text itemPrice;
	public Button itemButton;
	public Image itemImage;
    public void BuyBoost()
    {
        if (MoneyControl.GetMoney() >= CoinsPrice)
        {
			MoneyControl.AddMoney(-CoinsPrice);
			// Value is the amount last computed by CheckValues, so it is current only after
			// UpdateValue or UpdateAll has run.
			GameManager.main_VC.game_VC.ScoreAdd(Value);
			UpdateBuyStatus ();
			itemImage.GetComponent<Animator>().Play("LevelUp");
			SoundManager.Active.PlayClip ("cash");
		}
	}
	public float CheckValues()
    {
        Value = GMDataMngr.GameProgress.Capacity * ValueCoef;
        return Value;
	}

	public void UpdateBuyStatus()
	{
		if(MoneyControl.GetMoney() >= CoinsPrice)
		{
			if(!itemButton.interactable)
			{
				itemButton.interactable = true;
			}
		}
		else
		{
			if(itemButton.interactable)
			{
				itemButton.interactable = false;
			}
		}
	}
	
	public void UpdatePrice()
	{
		itemPrice.text = CoinsPrice.ToString();
	}
	
	public void UpdateValue()
	{
		itemCurValue.text = "+ "+ Constant.ConvertNumberToStringByteForShop(CheckValues());
	}
	
	public void UpdateAll()
	{
		UpdatePrice();
		UpdateValue();
		UpdateBuyStatus();
	}

}
