/*
 * Makes a button that shows a list of visual nodes per ButtonState and hides the list of the
 * previous state when switching. The lists live in serializable StateListVisualNode entries.
 * SetState compares _prevState with the new State to decide what to hide and what to show.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UIEditor.Node
{
	public class ButtonList: ButtonBaseList
	{
		// Use this for initialization

		void Awake ()
		{
			Initialize ();
		}
		
		#region local state
		
		[SerializeField]
		private ButtonState _prevState = ButtonState.Default;
		[SerializeField]
		private List<StateListVisualNode> _list = new List<StateListVisualNode> ();

		/// <summary>
		/// Returns the list of the first entry matching bs, or null if no entry has that state.
		/// </summary>
		private List<VisualNode> GeListState (ButtonState bs)
		{
			foreach (StateListVisualNode element in _list) {
				if (element._state == bs) {
					return element._list;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the entry for the current State, adding an empty one to the serialized list if
		/// none exists yet, so reading this property can change _list.
		/// </summary>
		public StateListVisualNode StateObject {
			get {
				StateListVisualNode sls = _list.Find (
					(StateListVisualNode s) => {
						return s._state == State;
					});
			
				if (sls == null) {
					sls = new StateListVisualNode (State);
					_list.Add (sls);
				}
			
				return sls;
			}
		}

		protected override bool HaveState (ButtonState bs)
		{
			if (GeListState (State) == null) {
				return false;
			}
			return GeListState (State).Count > 0;
		}
		
		public override void RemoveState (ButtonState bs)
		{
			GeListState (bs)?.Clear ();
		}
		
		/// <summary>
		/// With no nodes for the state, play mode falls back to Default through the State setter,
		/// which calls SetState again with Default. Otherwise the previous state's nodes are hidden
		/// before the current state's nodes are shown.
		/// </summary>
		protected override bool SetState (ButtonState bs)
		{
			if (HaveState (bs) == false) {
				if (bs != ButtonState.Default && Application.isPlaying) {
					State = ButtonState.Default;
				}
			} else {
				foreach (VisualNode element in GeListState (_prevState) ?? new List<VisualNode> ()) {
					if (element != null) {
						element.IsVisible = false;
					}
				}
				_prevState = bs;
				foreach (VisualNode element in GeListState (State)) {
					if (element != null) {
						element.IsVisible = true;
					}
				}
			}
			return true;
		}
		
		#endregion
	}
}
