// Stands in for NGUI (the UI toolkit): NGUIText, its text layout settings and measuring.
// Written for this project from its callers. Glyphs advance half the font size for ASCII and the full size for
// other characters, with spacingX between neighbours; a line is fontSize + spacingY high, the last one included.
// Lines break at '\n' and, when a region width is set, before a glyph that would pass it (never before a line's
// first glyph). Colour and style tags ([rrggbb], [rrggbbaa], [-], [b] [i] [u] [s] [c] [sub] [sup] and their
// closing forms) take no room.
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// The current settings, loaded from a label by UILabel.UpdateNGUIText.
	internal static int fontSize = 16;
	internal static float spacingX = 0f;
	internal static float spacingY = 0f;
	internal static int regionWidth = 0;      // 0: lines break only at '\n'

	/// The size of the text as laid out with the current settings.
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return Vector2.zero;
		text = StripSymbols(text);
		float lineHeight = fontSize + spacingY;
		float x = 0f, maxX = 0f, y = 0f;
		foreach (char ch in text)
		{
			if (ch == '\n')
			{
				maxX = Mathf.Max(maxX, x);
				x = 0f;
				y += lineHeight;
				continue;
			}
			if (ch < ' ') continue;
			float w = ch < 0x80 ? fontSize * 0.5f : fontSize;
			float next = x > 0f ? x + spacingX + w : w;
			if (regionWidth > 0 && x > 0f && Mathf.RoundToInt(next) > regionWidth)
			{
				maxX = Mathf.Max(maxX, x);
				x = w;
				y += lineHeight;
			}
			else x = next;
		}
		return new Vector2(Mathf.Max(maxX, x), y + lineHeight);
	}

	/// The text without its colour and style tags.
	internal static string StripSymbols(string text)
	{
		var sb = new System.Text.StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			int n = SymbolLength(text, i);
			if (n > 0) { i += n; continue; }
			sb.Append(text[i++]);
		}
		return sb.ToString();
	}

	static readonly string[] styles = { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "c", "/c", "sub", "/sub", "sup", "/sup" };

	/// The length of the tag that starts at index, or 0.
	static int SymbolLength(string text, int index)
	{
		if (text[index] != '[') return 0;
		int end = text.IndexOf(']', index);
		if (end < 0) return 0;
		string tag = text.Substring(index + 1, end - index - 1);
		bool symbol = System.Array.IndexOf(styles, tag) >= 0;
		if (!symbol && (tag.Length == 6 || tag.Length == 8))
		{
			symbol = true;
			foreach (char c in tag) symbol &= System.Uri.IsHexDigit(c);
		}
		return symbol ? end + 1 - index : 0;
	}
}
