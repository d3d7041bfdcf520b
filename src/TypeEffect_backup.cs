/*
 * Reveals mText one character at a time in an immediate-mode GUI label and sets boolDon once the
 * whole string is drawn. SetRect, SetFontSize and SetText supply the label's area, size and
 * content. Stop jumps to the full text, and Restart clears the text and the timer.
 */
using UnityEngine;

public class TypeEffect_backup : MonoBehaviour
{
	public string mText;
	private Rect mRec;
	private int mFontSize;
	// Characters per second
	public int charsPerSecond = 1;
	private int mOffset = 0;
	private float mNextChar = 0;
	public bool boolDon = false;
	
	void OnGUI ()
	{
		string textBuffer = string.Empty;
		
		if (mText == null)
		{
			return;
		}
		
		GUI.skin.label.fontSize = mFontSize;
		
		if (mOffset < mText.Length)
		{
			if (mNextChar <= Time.time)
			{
				// At 4 characters per second each step waits 0.25 s. At 0 the float division gives
				// infinity, so no character after the first is ever revealed.
				float charTime = 1.0f / charsPerSecond;
				mNextChar = Time.time + charTime;
				
				++mOffset;
				textBuffer = mText.Substring(0, mOffset);
				GUI.Label (mRec, textBuffer);
			}
			else
			{
				textBuffer = mText.Substring(0, mOffset);
				GUI.Label (mRec, textBuffer);
			}
		}
		else
		{
			// boolDon turns true only on the GUI pass after the last character appeared.
			boolDon = true;
			GUI.Label (mRec, mText);
		}
	}
	
	public void SetRect (Rect rec)
	{
		mRec = rec;
	}
	
	public void SetFontSize (int fontSize)
	{
		mFontSize = fontSize;
	}
	
	public void SetText (string str)
	{
		boolDon = false;
		mOffset = 0;
		mText = str;
	}

	public void Stop ()
	{
		if (mText != null)
		{
			mOffset = mText.Length;
		}
	}
	
	public void Restart ()
	{
		mOffset = 0;
		mNextChar = 0f;
		mText = string.Empty;
	}
}
