/*
 * Makes a sprite checkbox that toggles its checked state on a release inside its bounds.
 */
using UnityEngine;

namespace UIEditor.Node
{
	public class Checkbox : CheckedBase
	{
		
		#region Interface ITouchable

		public override void TouchEnd (Vector2 touchPoint)
		{
			SetStateTouch (ButtonState.Focus);
			if (IsPointInBound (touchPoint)) {
				if (CheckedState == CheckboxState.Checked) {
					CheckedState = CheckboxState.UnChecked;
				} else {
					CheckedState = CheckboxState.Checked;
				}
				// The state is toggled before RunCall and the callback, so both see the new value.
				RunCall ();
				if (callbackDelegate != null) {
					callbackDelegate (this);
				}
			}
		}

		#endregion
	}
}
