/*
 * Adds a checked state to the sprite button, with an optional icon renderer showing one sprite per
 * CheckboxState. Setting CheckedState updates the icon. SetCheckedAction stores a delegate that
 * subclasses such as Checkbox call after a toggle.
 */
using System;
using UnityEngine;

namespace UIEditor.Node
{
	public class CheckedBase : ButtonStandartBase, IChecke
	{
		#region Initialize

		[SerializeField]
		private SpriteRenderer icon;

		// end Initialize

		#endregion

		#region States Checkbox

		// state
		protected NodeContainer.functionDelegate callbackDelegate;

		[Serializable]
		public class MapCheckboxStateSprite : Map<CheckboxState, Sprite>
		{
		}

		[HideInInspector]
		[SerializeField]
		protected CheckboxState checkedState = CheckboxState.Checked;
		[HideInInspector]
		[SerializeField]
		private MapCheckboxStateSprite mapIconState = new MapCheckboxStateSprite ();

		// icon state
		public void SetIconState (CheckboxState cbstate, Sprite sp)
		{
			mapIconState.Add (cbstate, sp);
		}

		public Sprite GetIconState (CheckboxState cbstate)
		{
			if (mapIconState.IsValueSetForKey (cbstate)) {
				return mapIconState [cbstate];
			}
			return null;
		}

		public MapCheckboxStateSprite MapIconState {
			get { return mapIconState; }
			set { mapIconState = value; }
		}

		#endregion

		#region Properties

		public bool IsChecked {
			get { return checkedState == CheckboxState.Checked; }
		}

		#region Interface Chekbox
		/// <summary>
		/// The icon gets the sprite mapped to the new value, or null when that value has no sprite,
		/// which clears the icon.
		/// </summary>
		public virtual CheckboxState CheckedState {
			get { return checkedState; }
			set {
				checkedState = value;
				if (icon != null) {
					icon.sprite = GetIconState(value);
				}
			}
		}
		
		public virtual void SetCheckedAction (NodeContainer.functionDelegate fD)
		{
			callbackDelegate = fD; 
		}
		#endregion
	
		#endregion
	}
}
