/*
 * Adds an optional icon renderer whose sprite can be read or set; with no icon the getter returns
 * null.
 */
using UnityEngine;

namespace UIEditor.Node
{
	public class IconButton : ButtonStandartBase
	{
		#region Initialize

		[SerializeField]
		private SpriteRenderer icon;

		// Properties
		public Sprite IconSprite {
			get { return icon != null ? icon.sprite : null; }
			set { if (icon != null) icon.sprite = value; }
		}

		#endregion
	}
}
