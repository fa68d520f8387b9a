/*
 * A release inside the bounds always leaves the item checked, never unchecked, then fires RunCall
 * and the callback; a release outside only sets Focus.
 */
using UnityEngine;

namespace UIEditor.Node
{
	public class RadioButtonList : CheckboxList
	{
		public override void TouchEnd(Vector2 touchPoint)
		{
			SetStateTouch(ButtonState.Focus);
			if(IsPointInBound(touchPoint))
			{
				if(CheckedState != CheckboxState.Checked)
				{
					CheckedState = CheckboxState.Checked;
				}

				RunCall();
				
				if ( callbackDelegate != null )
				{
					callbackDelegate(this);
				}
			}
		}
	}
}
