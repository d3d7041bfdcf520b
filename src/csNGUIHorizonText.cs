using UnityEngine;
using System.Text;

/// <summary>
/// The project's fork of NGUIText for the horizontal story labels (csUIHorizonLabel). A label
/// pushes its settings in with UpdateNGUIText, then CalculatePrintedSize measures with them, in
/// the same way and with the same glyph widths as NGUIText.
/// </summary>
public static class csNGUIHorizonText
{
	public enum Alignment
	{
		Left,
		Center,
	}

	public static int fontSize = 16;
	public static int spacingY = 0;
	public static int rectWidth = 1000000;

	/// <summary>
	/// Width and height of text as these settings print it. Lines wrap at rectWidth; markup takes
	/// no room. The height counts spacingY after every line, the last one included.
	/// </summary>
	public static Vector2 CalculatePrintedSize(string text)
	{
		Vector2 v = Vector2.zero;
		if (string.IsNullOrEmpty(text))
		{
			return v;
		}
		text = StripSymbols(text);
		float lineHeight = fontSize + spacingY;
		float x = 0f;
		float y = 0f;
		float maxX = 0f;

		for (int i = 0; i < text.Length; ++i)
		{
			char ch = text[i];
			if (ch == '\n')
			{
				if (x > maxX) maxX = x;
				x = 0f;
				y += lineHeight;
				continue;
			}
			if (ch < ' ') continue;

			float w = GetGlyphWidth(ch, fontSize);
			// A glyph that would pass the right edge starts the next line, unless it is the
			// first of its line.
			if (x > 0f && Mathf.RoundToInt(x + w) > rectWidth)
			{
				if (x > maxX) maxX = x;
				x = w;
				y += lineHeight;
			}
			else
			{
				x += w;
			}
		}
		v.x = (x > maxX) ? x : maxX;
		v.y = y + lineHeight;
		return v;
	}

	/// <summary>
	/// Advance of one glyph at the given size: half the size for the narrow ASCII glyphs, the
	/// full size for the rest.
	/// </summary>
	public static float GetGlyphWidth(int ch, int size)
	{
		return (ch < 0x80) ? size * 0.5f : size;
	}

	/// <summary>
	/// If a markup symbol starts at index, moves index past it and returns true: NGUI colours
	/// [RRGGBB] and [RRGGBBAA], [-], and the style tags [b] [i] [u] [s] [c] [sub] [sup] with their
	/// closing forms.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text[index] != '[')
		{
			return false;
		}
		int end = text.IndexOf(']', index);
		if (end < 0)
		{
			return false;
		}
		string tag = text.Substring(index + 1, end - index - 1);
		bool isSymbol;
		switch (tag)
		{
			case "-":
			case "b": case "/b":
			case "i": case "/i":
			case "u": case "/u":
			case "s": case "/s":
			case "c": case "/c":
			case "sub": case "/sub":
			case "sup": case "/sup":
				isSymbol = true;
				break;
			default:
				isSymbol = (tag.Length == 6 || tag.Length == 8) && IsHex(tag);
				break;
		}
		if (isSymbol)
		{
			index = end + 1;
		}
		return isSymbol;
	}

	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (!ParseSymbol(text, ref i))
			{
				sb.Append(text[i]);
				++i;
			}
		}
		return sb.ToString();
	}

	static bool IsHex(string s)
	{
		foreach (char c in s)
		{
			if (!((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')))
			{
				return false;
			}
		}
		return true;
	}
}
