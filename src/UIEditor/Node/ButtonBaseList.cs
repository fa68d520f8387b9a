/*
 * Adds bound setup to buttons that show lists of nodes per state: unless a custom rect is set, one
 * computed bound is stored for every ButtonState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIEditor.Node
{
	[Serializable]
	public class StateListVisualNode
	{
		public StateListVisualNode (ButtonState s)
		{
			_state = s;
		}
		
		[SerializeField]
		public ButtonState _state = ButtonState.Default;
		[SerializeField]
		public List<VisualNode> _list = new List<VisualNode> ();
	}
	
	public abstract class ButtonBaseList : ButtonBase
	{
		protected override bool Initialize ()
		{
			InitializeChild ();
			base.Initialize ();			
			// Every enum value gets the same bounds, so a touch hits the same area in any state.
			if (!CustomBoundRect) {
				Bounds b = CalculationBound ();
				foreach (ButtonState buttonState in Enum.GetValues(typeof(ButtonState))) {
					SetBoundTouch (buttonState, b);
				}
			}
			return true;
		}
	}
}
