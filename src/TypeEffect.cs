using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Types a text out into the label on its own object (UILabel, csUIVerticalLabel or
/// csUIHorizonLabel), charsPerSecond characters a second, and sets boolDon and raises
/// evFinishTypeEffect once all of it shows. NGUI markup ([RRGGBB], [-], [b] ...) is shown at
/// once and takes no typing time; the story's markup is understood too: @b:@ and @/b:@ become
/// [b] and [/b], @d:@ is dropped, and the speed codes change the speed from where they stand,
/// @:NN@ to NN characters a second and @f:NN@ to one character every NN frames.
/// </summary>
public class TypeEffect : MonoBehaviour
{
	public delegate void FinishTypeEffect();
	public delegate void SetAnimationFrame(int uImgNo, float frame);

	/// <summary>
	/// Raised once when the whole text shows, by typing or by Stop; not for an empty text.
	/// </summary>
	public event FinishTypeEffect evFinishTypeEffect;

	/// <summary>
	/// Lip sync: raised for every typed character with the speaker's uImgNo (1 to 7 a character
	/// slot, 100 the heroine) and the mouth frame; nothing is raised for uImgNo 0, no speaker.
	/// </summary>
	public event SetAnimationFrame evSetAnimationFrame;

	/// <summary>
	/// The text last given to SetText; null until then.
	/// </summary>
	public string mText;

	// 1秒あたりの文字数
	public int charsPerSecond = 30;

	/// <summary>
	/// True while nothing is left to type, also before the first SetText.
	/// </summary>
	public bool boolDon = true;

	/// <summary>
	/// Set before SetText: the label gets the whole text from the start with the part not typed
	/// yet transparent, so centred text stays where it will end instead of moving as it grows.
	/// </summary>
	public bool isCenteringStaticPosition = false;

	/// <summary>
	/// The mouth runs through the 15 frames of its talk cycle, one frame a character.
	/// </summary>
	const int kLIP_FRAMES = 15;
	const string kCOLOR_TRANSPARENT = "[00000000]";

	struct SpeedCode
	{
		public int charIndex;
		public int value;
		public bool isFrames;
	}

	UILabel _label;
	csUIVerticalLabel _vLabel;
	csUIHorizonLabel _hLabel;
	bool _isFindLabel = false;

	string _body = string.Empty;
	List<int> _charEnds = new List<int>();
	List<SpeedCode> _speedCodes = new List<SpeedCode>();
	int _uImgNo;
	int _shown;
	float _progress;
	int _frameCount;
	int _codeSpeed;			// 0: charsPerSecond
	bool _isFrameSpeed;

	public void SetText(string text)
	{
		SetText(text, 0);
	}

	public void SetText(string text, int uImgNo)
	{
		mText = text;
		_uImgNo = uImgNo;
		parse(text == null ? string.Empty : text);
		_shown = 0;
		_progress = 0f;
		_frameCount = 0;
		_codeSpeed = 0;
		_isFrameSpeed = false;
		applySpeedCodes(0);

		if (_charEnds.Count == 0)
		{
			// Nothing to type: done at once, without the finish event.
			boolDon = true;
			setLabelText(_body);
			return;
		}
		boolDon = false;
		setLabelText(shownText());
	}

	/// <summary>
	/// Shows the rest of the text at once and finishes.
	/// </summary>
	public void Stop()
	{
		if (boolDon || mText == null)
		{
			return;
		}
		finish();
	}

	void Update()
	{
		if (boolDon || mText == null)
		{
			return;
		}
		if (_isFrameSpeed)
		{
			++_frameCount;
			if (_frameCount >= _codeSpeed)
			{
				_frameCount = 0;
				showNextChars(1);
			}
		}
		else
		{
			int speed = (_codeSpeed > 0) ? _codeSpeed : charsPerSecond;
			_progress += Time.deltaTime * speed;
			int count = (int)_progress;
			if (count > 0)
			{
				_progress -= count;
				showNextChars(count);
			}
		}
	}

	/// <summary>
	/// A speed code in the way ends the step, so the characters after it wait for the new speed.
	/// </summary>
	void showNextChars(int count)
	{
		for (int i = 0; i < count && _shown < _charEnds.Count; ++i)
		{
			++_shown;
			if (_uImgNo != 0 && evSetAnimationFrame != null)
			{
				evSetAnimationFrame(_uImgNo, _shown % kLIP_FRAMES);
			}
			if (applySpeedCodes(_shown))
			{
				_progress = 0f;
				break;
			}
		}
		if (_shown >= _charEnds.Count)
		{
			finish();
		}
		else
		{
			setLabelText(shownText());
		}
	}

	void finish()
	{
		_shown = _charEnds.Count;
		boolDon = true;
		setLabelText(_body);
		if (evFinishTypeEffect != null)
		{
			evFinishTypeEffect();
		}
	}

	bool applySpeedCodes(int charIndex)
	{
		bool isApplied = false;
		foreach (SpeedCode code in _speedCodes)
		{
			if (code.charIndex == charIndex)
			{
				_codeSpeed = code.value;
				_isFrameSpeed = code.isFrames;
				_frameCount = 0;
				isApplied = true;
			}
		}
		return isApplied;
	}

	/// <summary>
	/// Builds _body, the text as the label shows it (NGUI markup only), and for each visible
	/// character the length of _body up to and including it.
	/// </summary>
	void parse(string text)
	{
		StringBuilder body = new StringBuilder(text.Length);
		_charEnds.Clear();
		_speedCodes.Clear();
		int i = 0;
		while (i < text.Length)
		{
			if (text[i] == '@')
			{
				int length;
				SpeedCode code;
				if (parseSpeedCode(text, i, out length, out code))
				{
					code.charIndex = _charEnds.Count;
					_speedCodes.Add(code);
					i += length;
					continue;
				}
				if (string.CompareOrdinal(text, i, "@d:@", 0, 4) == 0)
				{
					i += 4;
					continue;
				}
				if (string.CompareOrdinal(text, i, "@b:@", 0, 4) == 0)
				{
					body.Append("[b]");
					i += 4;
					continue;
				}
				if (string.CompareOrdinal(text, i, "@/b:@", 0, 5) == 0)
				{
					body.Append("[/b]");
					i += 5;
					continue;
				}
			}
			int start = i;
			if (csNGUIHorizonText.ParseSymbol(text, ref i))
			{
				body.Append(text, start, i - start);
				continue;
			}
			body.Append(text[i]);
			++i;
			_charEnds.Add(body.Length);
		}
		_body = body.ToString();
	}

	/// <summary>
	/// "@:NN@" or "@f:NN@" with NN one or more digits.
	/// </summary>
	static bool parseSpeedCode(string text, int index, out int length, out SpeedCode code)
	{
		length = 0;
		code = new SpeedCode();
		int i = index + 1;
		if (i < text.Length && text[i] == 'f')
		{
			code.isFrames = true;
			++i;
		}
		if (i >= text.Length || text[i] != ':')
		{
			return false;
		}
		++i;
		int digits = i;
		int value = 0;
		while (i < text.Length && text[i] >= '0' && text[i] <= '9')
		{
			value = value * 10 + (text[i] - '0');
			++i;
		}
		if (i == digits || i >= text.Length || text[i] != '@')
		{
			return false;
		}
		code.value = value;
		length = i + 1 - index;
		return true;
	}

	/// <summary>
	/// The typed part, with the markup that opens the next character. For static centering the
	/// rest follows, transparent and without its colours.
	/// </summary>
	string shownText()
	{
		int end = _charEnds[_shown] - 1;
		if (!isCenteringStaticPosition)
		{
			return _body.Substring(0, end);
		}
		StringBuilder rest = new StringBuilder();
		int i = end;
		while (i < _body.Length)
		{
			int start = i;
			if (csNGUIHorizonText.ParseSymbol(_body, ref i))
			{
				// Colours are "[-]" or 6 or 8 hex digits in brackets; the style tags are shorter.
				string symbol = _body.Substring(start, i - start);
				if (symbol.Length < 8 && symbol != "[-]")
				{
					rest.Append(symbol);
				}
				continue;
			}
			rest.Append(_body[i]);
			++i;
		}
		return _body.Substring(0, end) + kCOLOR_TRANSPARENT + rest.ToString();
	}

	void setLabelText(string text)
	{
		if (!_isFindLabel)
		{
			_isFindLabel = true;
			_label = GetComponent<UILabel>();
			_vLabel = GetComponent<csUIVerticalLabel>();
			_hLabel = GetComponent<csUIHorizonLabel>();
		}
		if (_label != null)
		{
			_label.text = text;
		}
		if (_vLabel != null)
		{
			_vLabel.text = text;
		}
		if (_hLabel != null)
		{
			_hLabel.text = text;
		}
	}
}
