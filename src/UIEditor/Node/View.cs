/*
 * Routes ICall actions: RunAction raises the click event, then calls the delegate stored under the
 * call's ActionName. A link added through LinkView makes its action hide this view and remember
 * the call. Setting RunNextView then shows a view by id and starts coroutines named after its Id.
 * Given "hide" after such a call, it instead starts coroutines named after the linked target and
 * shows that view.
 */
using UnityEngine;
using System.Collections.Generic;
using UIEditor.Core;
using System.Collections;

namespace UIEditor.Node
{
	public class View : NodeContainer,Act.IActionHandler
	{
		private Dictionary<string,functionDelegate> delegateList = new Dictionary<string, functionDelegate>();

		private Dictionary<string,string> linkedViews = new Dictionary<string, string>();
		
		private event NodeContainer.functionDelegate _buttonClick = null;

		[SerializeField]
		private bool multiTouch = false;

		public string LinkView{
			set{
				// Expects "action,place"; for example, "Play,Game" links action Play to view Game.
				// Without a comma, index 1 throws, and text after a second comma is dropped.
				string _action = value.Split(',')[0];
				string _place = value.Split(',')[1];
				
				// The first delegate for an action wins, including one set through SetDelegate.
				if(delegateList.ContainsKey(_action))
					return;
				
				linkedViews[_action] = _place;
				delegateList[_action] = SetNextView;
			}
		}

		private ICall _lastAction = null;

		public string RunNextView{
			set{
				MonoBehaviour _gameMan = ViewManager.Active.GameManager;
				Act.IActionHandler _soundMan = ViewManager.Active.SoundManager;
				if(!string.IsNullOrEmpty(value))
				{
					View view = ViewManager.Active.GetViewById(value);
					if(view != null)
					{
						if(_gameMan != null)
							_gameMan.StartCoroutine(view.Id);
						
						if(_soundMan != null)
							_soundMan.StartCoroutine(view.Id);

						view.IsVisible = true;

						// Plays only when a linked call is still pending, using that call's target
						// name.
						TrigSound();

						return;
					}
				}

				if( _lastAction != null && value == "hide")
				{
					TrigLogic();
					TrigSound();
					ViewManager.Active.GetViewById(linkedViews[_lastAction.ActionName]).IsVisible = true;
					_lastAction = null;
				}
			}
		}

		public functionDelegate ButtonClickEvent{
			get{
				return _buttonClick;
			}
			set{
				_buttonClick = value;
			}
		}

		private void TrigLogic()
		{
			MonoBehaviour _gameMan = ViewManager.Active.GameManager;
			if(_gameMan != null)
				_gameMan.StartCoroutine(linkedViews[_lastAction.ActionName]);
		}
		
		private void TrigSound()
		{
			Act.IActionHandler _soundMan = ViewManager.Active.SoundManager;
			if(_soundMan != null && _lastAction != null)
				_soundMan.StartCoroutine(linkedViews[_lastAction.ActionName]);
		}
		
		public void SetDelegate(string actionName, functionDelegate action)
		{
			// Remove then Add replaces any entry, including one added by LinkView.
			delegateList.Remove(actionName);
			delegateList.Add(actionName,action);
		}
		
		private void SetNextView(ICall iCall)
		{
			this.IsVisible = false;
			_lastAction = iCall;
		}
		
		[System.Obsolete("SetSingleAction is deprecated, please use ButtonClickEvent instead.")]
		public void SetSingleAction(functionDelegate _act)
		{
			// Adds to the event, whereas setting ButtonClickEvent replaces every handler.
			_buttonClick += _act;
		}

		public bool MultiTouch
		{
			get
			{
				return multiTouch;
			}
			set
			{
				multiTouch = value;
			}
		}

		public override void SetScaleDpi(float divscale)
		{
			// Only forwards the scale to the visual children.
			foreach (VisualNode child in _childVisual)
			{
				child.SetScaleDpi(divscale);
			}
		}

		public void RunAction(ICall bb)
		{
			if(bb != null)
			{
				if(_buttonClick != null)
				{
					_buttonClick(bb);
				}
				
				// An empty ActionName still raises the click event but looks up no delegate.
				if(!string.IsNullOrEmpty(bb.ActionName))
				{
					if(delegateList.ContainsKey(bb.ActionName))
					{
						delegateList[bb.ActionName].Invoke(bb);
					}
					else 
					{
						Debug.LogError("Not programm action from name " + bb.ActionName);
					}
				}
			}
			else 
			{
				Debug.LogError("Null action Object " );
			}
		}

		/// <summary>
		/// Explicit interface methods that forward to MonoBehaviour's own StartCoroutine.
		/// </summary>
		Coroutine Act.IActionHandler.StartCoroutine(IEnumerator routine)
		{
			return base.StartCoroutine(routine);
		}

		Coroutine Act.IActionHandler.StartCoroutine(string methodName)
		{
			return base.StartCoroutine(methodName);
		}
	}
}
