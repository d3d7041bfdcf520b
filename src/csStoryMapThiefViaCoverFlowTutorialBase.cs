/*
 * Base for tutorial balloons that step through a list of string keys. Subclasses supply KeyString,
 * whose looked-up text is split on colons into those keys, and KeySave, the PlayerPrefs key that
 * Show writes so the controller skips the tutorial later.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapThiefViaCoverFlowTutorialBase : MonoBehaviour
{
	public UIWidget _widgetBalloon;
	public TypeEffect _labelBalloon;
	public UIWidget _widgetBalloonEnd;

	private List<string> _labelKeyList;
	private int _labelIndex;
	private bool _isEnd;

	virtual public string KeySave { get { return string.Empty; } }
	virtual public string KeyString { get { return string.Empty; } }

	public bool IsActive { get { return gameObject.activeSelf; } }

	protected List<string> LabelKeyList { get { return _labelKeyList; } }
	protected int LabelIndex { get { return _labelIndex; } }
	protected bool IsEnd { get { return _isEnd; } }
	
	public void Show()
	{
		int depth = csAssistFunc.getForegroundDepth();
		// Places the panel one step above the current foreground depth.
		GetComponent<UIPanel>().depth = ++depth;
		
		gameObject.SetActive(true);

		SetKeyList(csGameManager.GetString(KeyString) );

		PlayerPrefs.SetInt(KeySave, 1);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void SetKeyList(string keys)
	{
		_labelKeyList = new List<string>(keys.Split(':'));
		_labelIndex = 0;
		if (0 < _labelKeyList.Count)
		{
			// The @n marker in the looked-up text becomes a line break.
			_labelBalloon.SetText(csGameManager.GetString(_labelKeyList[_labelIndex]).Replace("@n", "\n"), 0);
		}
	}

	virtual public void OnNext()
	{
		++_labelIndex;
		if (_labelIndex < _labelKeyList.Count)
		{
			_labelBalloon.SetText(csGameManager.GetString(_labelKeyList[_labelIndex]).Replace("@n", "\n"), 0);
		}

		// Marks the end on reaching the last key. With three keys, the first OnNext shows key 1,
		// and the second shows key 2 and sets the end flag.
		if (_labelKeyList.Count <= _labelIndex + 1)
		{
			if (_widgetBalloonEnd != null)
			{
				_widgetBalloonEnd.gameObject.SetActive(true);
			}
			_isEnd = true;
		}
	}
}
