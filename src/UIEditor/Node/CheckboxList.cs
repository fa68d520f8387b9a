/*
 * Makes a checkbox that shows a list of visual nodes for each pair of ButtonState and
 * CheckboxState. Switching either the button state or the checked state hides the nodes for the
 * old pair and shows those for the new one. Touch release inside the bounds toggles the checked
 * state, runs the button's call and then notifies the callback registered through
 * SetCheckedAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIEditor.Node
{
	[Serializable]
	public class StateCheckListVisualNode
	{
		public StateCheckListVisualNode (ButtonState s, CheckboxState c)
		{
			_state = s;
			_check = c;
		}
		[SerializeField]
		public ButtonState _state = ButtonState.Default;
		[SerializeField]
		public CheckboxState _check = CheckboxState.Checked;
		[SerializeField]
		public List<VisualNode> _list = new List<VisualNode> ();
	}

	public class CheckboxList : ButtonBaseList, IChecke
	{
		/// <summary>
		/// Set by SetCheckedAction and called after each toggle, as RadioGroup uses it.
		/// </summary>
		protected NodeContainer.functionDelegate callbackDelegate;

		#region Initialize

		// Use this for initialization
		protected void Awake ()
		{
			Initialize ();
		}

		#endregion

		#region Properties

		[SerializeField]
		protected ButtonState _prevState = ButtonState.Default;
		[SerializeField]
		protected CheckboxState _checkedState = CheckboxState.Checked;
		[SerializeField]
		protected List<StateCheckListVisualNode> _list = new List<StateCheckListVisualNode> ();
		
		/// <summary>
		/// Visibility changes only when the value differs and a list exists for the current State
		/// with the new value. The field is assigned in every case, so a missing list leaves the
		/// old nodes showing.
		/// </summary>
		public CheckboxState CheckedState {
			get { return _checkedState;}
			set {
				if (_checkedState != value) {
				List<VisualNode> newList = GeListState (State, value);
					if (newList != null) {
						foreach (VisualNode element in GeListState(State, _checkedState) ?? new List<VisualNode> ()) {
							if (element != null) {
								element.IsVisible = false;
							}
						}
						foreach (VisualNode element in newList) {
							if (element != null) {
								element.IsVisible = true;
							}
						}
					}
				}
				_checkedState = value;
			}
		}
		public bool IsChecked {
			get { return _checkedState == CheckboxState.Checked;}
		}

		// IChecke Interface
		public void SetCheckedAction (NodeContainer.functionDelegate fD)
		{
			callbackDelegate = fD;
		}
		// End IChecke Interface

		protected List<VisualNode> GeListState (ButtonState bs, CheckboxState cs)
		{
			foreach (StateCheckListVisualNode element in _list) {
				if (element._state == bs && element._check == cs) {
					return element._list;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Like the ButtonList version, but keyed on the current State and CheckedState; a missing
		/// pair is created and added to _list.
		/// </summary>
		public StateCheckListVisualNode StateObject {
			get {
				StateCheckListVisualNode sls = _list.Find ((StateCheckListVisualNode s) =>{
					return s._state == State && s._check == CheckedState;
					});
				
				if (sls == null) {
					sls = new StateCheckListVisualNode (State, CheckedState);
					_list.Add (sls);
				}
				
				return sls;
			}
		}
		
		protected override bool HaveState (ButtonState bs)
		{
			return GeListState (State, _checkedState) != null && GeListState (State, _checkedState).Count > 0;
		}
		
		public override void RemoveState (ButtonState bs)
		{
			GeListState (bs, _checkedState)?.Clear ();
		}
		
		/// <summary>
		/// Same hide-then-show sequence as ButtonList, using the current checked state for both the
		/// previous and the new lists; a state without nodes falls back to Default in play mode.
		/// </summary>
		protected override bool SetState (ButtonState bs)
		{
			if (HaveState (bs) == false) {
				if (bs != ButtonState.Default && Application.isPlaying) {
					State = ButtonState.Default;
				}
			} else {
				foreach (VisualNode element in GeListState(_prevState, _checkedState) ?? new List<VisualNode> ()) {
					if (element != null) {
						element.IsVisible = false;
					}
				}
				_prevState = bs;
				foreach (VisualNode element in GeListState(State, _checkedState)) {
					if (element != null) {
						element.IsVisible = true;
					}
				}
			}
			return true;
		}

		#endregion

		#region Interface ITouchable
		
		/// <summary>
		/// Moves the state to Focus, and only a release inside the bounds toggles the checked
		/// state, runs the call and then notifies the callback, in that order.
		/// </summary>
		public override void TouchEnd (Vector2 touchPoint)
		{
			SetStateTouch (ButtonState.Focus);
			if (IsPointInBound (touchPoint)) {
				if (CheckedState == CheckboxState.Checked) {
					CheckedState = CheckboxState.UnChecked;
				} else {
					CheckedState = CheckboxState.Checked;
				}
				RunCall ();
				if (callbackDelegate != null) {
					callbackDelegate (this);
				}
			}
		}
		
		#endregion
	}
}
