/*
 * A debug overlay drawn through OnGUI. A corner button opens a panel with a load-browser toggle, a
 * console toggle, a clear button and one visibility toggle per view of the active ViewManager.
 * While the component is enabled, Unity log messages reach the console through HandleLog. Text
 * typed below the console is sent as a console message once it holds a newline. Start and
 * SetViewMngr both run InitViewMngr, which binds the TestAction delegate and loads action assets.
 */
using UnityEngine;
using System.Collections.Generic;
using UIEditor;
using UIEditor.Core;
using UIEditor.ID;
using UIEditor.Node;
using UIEditor.Act;
using UIEditor.Util;
using UIEditor.IO;


using Console = UIEditor.IO.Console;

public class TestView:MonoBehaviour
{
	private bool show = false;
	private bool showConsole = false;
	public bool browser = false;
	private string path;

	[SerializeField]
	private DebugInfo dInfo;
	[SerializeField]
	private ViewManager mMngr;

	[HideInInspector]
	public string output = string.Empty;
	[HideInInspector]
	public string stack = string.Empty;

	/// <summary>
	/// Console input buffer, static so every instance shares it; it is emptied by the C button or
	/// after its text is sent.
	/// </summary>
	private static string log = "";

	/// <summary>
	/// Destroys the previously held manager's whole GameObject before adopting the new one; if vm
	/// has no ViewManager, mMngr stays null and nothing is bound.
	/// </summary>
	public void SetViewMngr (GameObject vm)
	{
		if(mMngr != null){
			DestroyImmediate(mMngr.gameObject);
			mMngr = null;
		}
		mMngr = vm.GetComponent<ViewManager>();
		
		if(mMngr == null)
			return;
	
		InitViewMngr();
	}

	void OnDisable()
	{
		// Unregisters the handler that OnEnable registers, so logs stop reaching the console while
		// the component is disabled.
		Application.RegisterLogCallback(null);
	}
	
	void OnEnable()
	{   
		Application.RegisterLogCallback(HandleLog);
	}
	
	void OnGUI()
	{
		// Applies the shared GUI matrix, so the fixed 50-unit button rects below are drawn through
		// that transform.
		GUI.matrix = Setup.GuiMatrix;
		if(GUI.Button(new Rect(0, 0, 50, 50), "*"))
			show = !show; 

		if (show){
			if(GUI.Button(new Rect(50, 0, 50, 50), "..."))
			{
				browser = !browser;
				GameObject.Find("MainObject").GetComponent<global::UIEditor.HUD.HUDLoadMenu>().Activate(browser);
			}
			if(GUI.Button(new Rect(Screen.width - 50, 0, 50, 50), "~"))
			{
				showConsole = !showConsole;
			}

			if(GUI.Button(new Rect(Screen.width - 50, 50, 50, 50), "C")){
				log = "";
				Console.Clear();
			}
			
			if(ViewManager.Active != null && show)
			{
				List<View> list = ViewManager.Active.GetViewList();

				int i = 0;

				// The backing box grows 30 units per view, so 4 views give a box 120 high starting
				// at y 50.
				GUI.Box(new Rect(0, 50, 130, 30 * list.Count), "");

				foreach(View v in list)
				{ 
					// The toggle's result is written straight back to IsVisible every frame, so
					// clicking it shows or hides the view at once.
					v.IsVisible = GUI.Toggle(new Rect(0, 50 + i * 30, 130, 30f), v.IsVisible , v.name);
					++i;
				}
			}
			DrawConsole();
		}
	}

	void DrawConsole()
	{
		if(showConsole)
		{
			Console.DrawConsole(new Rect(0, 0, Screen.width, Screen.height * 0.5f));
			log = GUI.TextArea(new Rect(0 , Screen.height * 0.5f, Screen.width , 20), log);
			
			// Pressing Enter in the text area inserts a newline, which is what triggers sending;
			// the text goes through RemoveOccurance with the newline string before sending.
			if(!string.IsNullOrEmpty(log) &&  log.Contains(System.Environment.NewLine))
			{
				Console.NewMessage(log.RemoveOccurance( System.Environment.NewLine));
				log = "";
			}
			
			
		}
	}

	/// <summary>
	/// Pushes the message and its stack trace as two separate console messages and keeps the latest
	/// of each in output and stack; the log type is ignored.
	/// </summary>
	void HandleLog(string logString, string stackTrace, LogType type){
		output = logString;
		stack = stackTrace;
		Console.NewMessage(output);
		Console.NewMessage(stack);

	}

	void Start()
	{ 
		if(ViewManager.Active != null)
			InitViewMngr();
		// dInfo must be assigned in the inspector, because it is used here with no null check.
		dInfo.Add(gameObject, "Transform.localPosition");
	}
	
	/// <summary>
	/// Reads ViewManager.Active, so callers must ensure it is set; a missing "testView" only skips
	/// the delegate binding, and assets load either way.
	/// </summary>
	void InitViewMngr()
	{
		View v = ViewManager.Active.GetViewById("testView");

		if(v != null)
			v.SetDelegate("TestAction", TestAction);
		
		ActionStorer.Instance().LoadAsset();
	}

	void TestAction(ICall call){
		Debug.Log("TestAction " + call);
	}
}
