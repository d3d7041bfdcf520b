// Stands in for NGUI (the UI toolkit): UILabel, a widget showing text.
// Written for this project from its callers. Drawing does nothing; the text is measured by NGUIText.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingX = 0;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	UIFont mFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	/// Loads this label's settings into NGUIText, to measure text as this label lays it out.
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
		NGUIText.spacingX = mSpacingX;
		NGUIText.spacingY = mSpacingY;
		NGUIText.regionWidth = mWidth;
	}

	/// Sizes the widget to its text as printed on unbroken lines.
	public override void MakePixelPerfect()
	{
		UpdateNGUIText();
		NGUIText.regionWidth = 0;
		Vector2 size = NGUIText.CalculatePrintedSize(mText);
		width = Mathf.CeilToInt(size.x);
		height = Mathf.CeilToInt(size.y);
	}
}
