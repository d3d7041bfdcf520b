using UnityEngine;

/// <summary>
/// Horizontal story label, the project's fork of UILabel: text measured by csNGUIHorizonText,
/// with an emoji layer (mEmotion) over it. _minHeight and _maxHeight hold the lower and upper
/// limits of the width here (the names come from the vertical label); with IsAutoFixWidth the
/// drawn width follows the text between them. Lines wrap at the widget width.
/// </summary>
public class csUIHorizonLabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingY = 0;
	[SerializeField] csNGUIHorizonText.Alignment mAlignment = csNGUIHorizonText.Alignment.Left;

	public float _maxHeight = 0f;
	public float _minHeight = 0f;
	public bool IsAutoFixWidth = false;

	/// <summary>
	/// Emoji sprites drawn over the text.
	/// </summary>
	public csEmotionWithLabel mEmotion;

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

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}

	public csNGUIHorizonText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	/// <summary>
	/// Pushes this label's settings into csNGUIHorizonText; the next CalculatePrintedSize measures
	/// with them. Lines wrap at the label's width.
	/// </summary>
	public void UpdateNGUIText()
	{
		csNGUIHorizonText.fontSize = mFontSize;
		csNGUIHorizonText.spacingY = mSpacingY;
		csNGUIHorizonText.rectWidth = width;
	}

	/// <summary>
	/// Width of the widest line of text as this label would print it.
	/// </summary>
	public float getTextWidth(string text)
	{
		UpdateNGUIText();
		return csNGUIHorizonText.CalculatePrintedSize(text).x;
	}
}
