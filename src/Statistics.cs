/*
 * Keeps statistics for a web build. Awake calls the page's JavaScript functions, named by the
 * fields, to request a user ID and then to initialize with the two IDs. The public send methods
 * only replace logString, and sendDripEvent does nothing. OnGUI returns early when
 * enabledLogString is false and draws nothing otherwise.
 */
using UnityEngine;

public class Statistics : MonoBehaviour {

	public bool enabledLogString = false;

	public string parseAppID = "YOUR_PARSE_APP_ID";
	public string parseJavaScriptID = "YOUR_PARSE_JAVASCRIPT_KEY";

	public string parseJSInitFuncName = "parseInit";
	public string parseJSSendFuncName = "parseSendEvent";
	public string getUserIDFuncName = "getUserID";

	string logString = "log string";
	string currentUserID = string.Empty;
	float lastSessionTime = -1f;

	void Awake()
	{
		// Get UniqueID
		Application.ExternalCall(getUserIDFuncName);

		// Parse init
		Application.ExternalCall(parseJSInitFuncName, parseAppID, parseJavaScriptID);
	}

	/// <summary>
	/// Passes the event name and the matching name and value arrays to the JavaScript function
	/// named by parseJSSendFuncName.
	/// </summary>
	private void parseSendEvent(string eventName, string[] dimNameStrings, string[] dimValueStrings)
	{
		Application.ExternalCall(parseJSSendFuncName, eventName, dimNameStrings, dimValueStrings);
	}

	public void setUserID(string userID)
	{
		this.currentUserID = userID;
	}

	public  void sendHintUsedEvent(int hintType)
	{
		this.setLogString("HintUsed " + Constant.GetHintName(hintType));
	}

	public  void sendMoneySpendEvent(string purchaseName)
	{
		this.setLogString("MoneySpent");
	}

	public  void sendEndGameEvent()
	{
		this.setLogString("EndGame");
	}

	public  void sendDripEvent()
	{

	}

	public  void sendLevelUpEvent()
	{
		this.setLogString("LevelUp");
	}

	public  void sendSessionEvent()
	{
		float timeSpent = Constant.timeSpent;
		// With lastSessionTime at its initial -1 and a timeSpent of 30, sessionTime is 31; a
		// negative result is clamped to 0, and the value is then only computed.
		float sessionTime = timeSpent - this.lastSessionTime;
		if (sessionTime < 0)
		{
			sessionTime = 0;
		}
		this.setLogString("Session");
	}

	private void setLogString(string theLogString)
	{
		this.logString = theLogString;
	}
	private void OnGUI()
	{
		if (!this.enabledLogString)
		{
			return;
		}
	}
}
