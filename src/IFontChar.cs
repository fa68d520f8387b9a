/*
 * A character and font size that can render characters into textures.
 */
using UnityEngine;

public interface IFontChar
{
	char Char { get; set; }

	int FontSize { get; set; }

	Texture2D CharToTexture(char c);
}
