/// <summary>
/// Reusable holder for one result speech entry: Init overwrites the ID, character number, speech
/// and judgement, and Clear resets all of them to empty strings and 0 rather than null.
/// </summary>
public class csStoryResultSpeechInfo
{
	private string	_speechId;
	private int		_charNo;
	private string	_speech;
	private string	_judgement;

	public csStoryResultSpeechInfo() {
	}

	public string SpeechId {
		get{ return _speechId; }
	}
	
	public int CharNo {
		get{ return _charNo; }
	}
	
	public string Speech {
		get{ return _speech; }
	}
	
	public string Judgement {
		get{ return _judgement; }
	}
	
	public void Clear() {
		_speechId = string.Empty;
		_charNo = 0;
		_speech = string.Empty;
		_judgement = string.Empty;
	}
	
	public void Init(string speechId, int charNo, string speech, string judgement) {
		_speechId = speechId;
		_charNo = charNo;
		_speech = speech;
		_judgement = judgement;
	}
}
