/// <summary>
/// Holds one message of a scripted phone conversation: its index, talk group, speaking character,
/// content and timing. The constructor turns the raw talk-type and content-type texts into enums by
/// exact string match. Every value is read-only after construction, and callers read them through
/// the getters.
/// </summary>
public class csMoePhoneInfo
{
	public enum ContentTypeKind
	{
		talk,
		send,
		stamp,
		investigating,
		progress,
		image
	}

	public enum TalkTypeKind
	{
		NONE,
		Waiting,
		Ready,
		Investigating,
		Cake,
		Success,
		Great,
		Working,
		Reinvestigate
	}

	private int _idx;

	private TalkTypeKind _talkType;

	private int _talkGroup;

	private int _charNo;

	private ContentTypeKind _contentType;

	private string _content = string.Empty;

	/// <summary>
	/// The constructor always overwrites both delays, so these 1f starting values never reach a
	/// built instance.
	/// </summary>
	private float _delay = 1f;

	private float _readDelay = 1f;

	public int Idx
	{
		get
		{
			return _idx;
		}
	}

	public TalkTypeKind TalkType
	{
		get
		{
			return _talkType;
		}
	}

	public int TalkGroup
	{
		get
		{
			return _talkGroup;
		}
	}

	public int CharNo
	{
		get
		{
			return _charNo;
		}
	}

	public ContentTypeKind ContentType
	{
		get
		{
			return _contentType;
		}
	}

	public string Content
	{
		get
		{
			return _content;
		}
	}

	public float Delay
	{
		get
		{
			return _delay;
		}
	}

	public float ReadDelay
	{
		get
		{
			return _readDelay;
		}
	}

	public csMoePhoneInfo(int idx, string talkType, int talkGroup, int charNo, string contentType, string content, float delay, float readDelay)
	{
		_idx = idx;
		_talkGroup = talkGroup;
		_charNo = charNo;
		_content = content;
		_delay = delay;
		_readDelay = readDelay;
		// Matching is exact and case-sensitive. An unknown text such as "waiting" leaves _talkType
		// at its zero value, NONE, which looks the same as an explicit "NONE".
		switch (talkType)
		{
		case "NONE":
			_talkType = TalkTypeKind.NONE;
			break;
		case "Waiting":
			_talkType = TalkTypeKind.Waiting;
			break;
		case "Ready":
			_talkType = TalkTypeKind.Ready;
			break;
		case "Investigating":
			_talkType = TalkTypeKind.Investigating;
			break;
		case "Cake":
			_talkType = TalkTypeKind.Cake;
			break;
		case "Success":
			_talkType = TalkTypeKind.Success;
			break;
		case "Great":
			_talkType = TalkTypeKind.Great;
			break;
		case "Working":
			_talkType = TalkTypeKind.Working;
			break;
		case "Reinvestigate":
			_talkType = TalkTypeKind.Reinvestigate;
			break;
		}
		// An unmatched text, including null or "Talk", leaves _contentType at its zero value,
		// talk. An unknown type therefore reads as an ordinary talk message.
		switch (contentType)
		{
		case "talk":
			_contentType = ContentTypeKind.talk;
			break;
		case "send":
			_contentType = ContentTypeKind.send;
			break;
		case "stamp":
			_contentType = ContentTypeKind.stamp;
			break;
		case "investigating":
			_contentType = ContentTypeKind.investigating;
			break;
		case "progress":
			_contentType = ContentTypeKind.progress;
			break;
		case "image":
			_contentType = ContentTypeKind.image;
			break;
		}
	}
}
