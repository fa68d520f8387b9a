/*
 * Fills three text fields with an error title and two message lines, then shows the panel; closing
 * hides it again, and the no-ads error is one fixed message.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorViewController : MonoBehaviour {

	public Text Text1;
	public Text Text2;
	public Text Text3;

	// Use this for initialization
	void Start () 
	{
	}

	public void ShowError(string title, string firstLine, string secondLine)
	{
		Text1.text = title;
		Text2.text = firstLine;
		Text3.text = secondLine;
		SetViewVisible(true);
	}

	public void ShowNoAdsError()
	{
		ShowError("NO ADS","OR","INTERNET CONNECTION");
	}

	public void SetViewVisible(bool state) 
	{
		// Toggles this whole GameObject, so the panel and its child texts appear or vanish
		// together.
		gameObject.active = state;
	}

	public void errorClose() 
	{
		Debug.Log("ErrorClose");
		SetViewVisible(false);
	}
}
