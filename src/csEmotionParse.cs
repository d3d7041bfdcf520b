using System.Collections.Generic;

/// <summary>
/// Emoji table loaded from XML/t_emotion: the code written in a text (org) to the sprite name
/// drawn for it (filename).
/// </summary>
public class csEmotionParse : csXmlParserBase
{
	public Dictionary<string, string> Dic
	{
		get
		{
			return _singleDic;
		}
		set
		{
			_singleDic = value;
		}
	}

	protected override bool isDual()
	{
		return false;
	}

	protected override string getXmlFileName()
	{
		return "XML/t_emotion";
	}

	/// <summary>
	/// The codes in table order; empty while nothing is loaded.
	/// </summary>
	public string[] getEmotionKeys()
	{
		if (_singleDic == null)
		{
			return new string[0];
		}
		string[] keys = new string[_singleDic.Count];
		_singleDic.Keys.CopyTo(keys, 0);
		return keys;
	}

	/// <summary>
	/// The sprite name for a code, or null if the code is unknown.
	/// </summary>
	public string getEmotionStr(string key)
	{
		if (string.IsNullOrEmpty(key) || _singleDic == null)
		{
			return null;
		}
		if (_singleDic.ContainsKey(key))
		{
			return _singleDic[key];
		}
		return null;
	}
}
