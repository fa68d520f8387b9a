using UnityEngine;

namespace UIEditor.Node
{
	public class RadioButton : CheckedBase
	{
		/// <summary>
		/// A release inside the bounds checks it; the group unchecks the one checked before.
		/// </summary>
		public override void TouchEnd(Vector2 touchPoint)
		{
			SetStateTouch(ButtonState.Focus);
			if(IsPointInBound(touchPoint))
			{
				CheckedState =  CheckboxState.Checked;

				RunCall();

				if ( callbackDelegate != null )
				{
					callbackDelegate(this);
				}
			}
		}
	}
}
