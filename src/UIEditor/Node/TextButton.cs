/*
 * Adds a link to a Label that can be read or assigned from outside.
 */
using UnityEngine;

namespace UIEditor.Node
{
	[ExecuteInEditMode]
	public class TextButton : ButtonStandartBase
	{
		#region Initialize

		[SerializeField]
		private Label label;

		// Properties
		public Label LabelLink {
			get { return label; }
			set { label = value; }
		}

		#endregion
	}
}
