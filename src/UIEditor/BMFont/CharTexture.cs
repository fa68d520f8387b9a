using UnityEngine;

namespace UIEditor.BMFont
{
	/// <summary>
	/// One glyph of a font cache: its own image, and its rectangle, which starts as the image's
	/// size at the origin and becomes its place in the atlas once packed.
	/// </summary>
	public class CharTexture
	{
		private readonly Texture2D _texture;

		public CharTexture(char c, Texture2D texture)
		{
			_texture = texture;
			Rect = new Rect(0, 0, texture.width, texture.height);
		}

		public Texture2D Texture
		{
			get { return _texture; }
		}

		public Rect Rect { get; set; }
	}
}
