using UnityEngine;

namespace UIEditor.BMFont
{
	/// <summary>
	/// The font a font cache takes its glyphs from. Nothing is drawn here, so a glyph is a blank
	/// square image of the font size.
	/// </summary>
	public class FontBorder : MonoBehaviour, IFontChar
	{
		[SerializeField]
		private char _char = ' ';
		[SerializeField]
		private int _fontSize = 32;

		public char Char
		{
			get { return _char; }
			set { _char = value; }
		}

		public int FontSize
		{
			get { return _fontSize; }
			set { _fontSize = value; }
		}

		public Texture2D CharToTexture(char c)
		{
			return new Texture2D(_fontSize, _fontSize, TextureFormat.RGBA32, false);
		}
	}
}
