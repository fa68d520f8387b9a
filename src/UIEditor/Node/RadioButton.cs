using UnityEngine;

namespace UIEditor.Node
{
	public class RadioButton : CheckedBase
	{
		/// <summary>
		/// Toggles on every release inside the bounds, so pressing a checked button unchecks it.
		/// </summary>
		public override void TouchEnd(Vector2 touchPoint)
		{
			SetStateTouch(ButtonState.Focus);
			if(IsPointInBound(touchPoint))
			{
				if(CheckedState == CheckboxState.Checked)
				{
					CheckedState =  CheckboxState.UnChecked;
				}else{
					CheckedState =  CheckboxState.Checked;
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
