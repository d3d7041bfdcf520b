using UnityEngine;

/// <summary>
/// Vertical story label: characters run top to bottom and the columns from right to left. A
/// column ends at a line break or when the next glyph would pass the column limit, _maxHeight
/// (the widget height while _maxHeight is 0). Glyphs advance as csNGUIHorizonText measures them
/// across, turned upright; a column is fontSize wide.
/// _minHeight (least height) and _offsetDrawPosX (x shift) only place the drawn text.
/// </summary>
public class csUIVerticalLabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	[SerializeField] int mFontSize = 16;

	public float _maxHeight = 0f;
	public float _minHeight = 0f;
	public float _offsetDrawPosX = 0f;

	public string text
	{
		get { return mText; }
		set { mText = (value == null) ? string.Empty : value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	/// <summary>
	/// x is the width of all columns, y the length of the longest one.
	/// </summary>
	public Vector2 printedSize
	{
		get { return calculatePrintedSize(mText); }
	}

	/// <summary>
	/// Height the text needs in this label, at most the column limit.
	/// </summary>
	public float getTextHeight(string text)
	{
		return calculatePrintedSize(text).y;
	}

	private Vector2 calculatePrintedSize(string text)
	{
		Vector2 v = Vector2.zero;
		if (string.IsNullOrEmpty(text))
		{
			return v;
		}
		text = csNGUIHorizonText.StripSymbols(text);
		float limit = (_maxHeight > 0f) ? _maxHeight : height;
		float y = 0f;
		float maxY = 0f;
		int columns = 1;

		for (int i = 0; i < text.Length; ++i)
		{
			char ch = text[i];
			if (ch == '\n')
			{
				if (y > maxY) maxY = y;
				y = 0f;
				++columns;
				continue;
			}
			if (ch < ' ') continue;

			float h = csNGUIHorizonText.GetGlyphWidth(ch, mFontSize);
			if (y > 0f && Mathf.RoundToInt(y + h) > limit)
			{
				if (y > maxY) maxY = y;
				y = h;
				++columns;
			}
			else
			{
				y += h;
			}
		}
		v.x = columns * mFontSize;
		v.y = (y > maxY) ? y : maxY;
		return v;
	}
}
