/// <summary>
/// Reusable holder for one liar entry of a story result: Init overwrites all five fields, Clear
/// resets them, and the two sprite name properties are derived from the character number.
/// </summary>
public class csStoryResultLiarInfo
{
	private int		_charNo;
	private string	_thumbChar;
	private string	_thumbMessage;
	private string	_charSurvey;
	private string	_judgement;

	public csStoryResultLiarInfo() {
	}

	public int CharNo {
		get{ return _charNo; }
	}

	public string ThumbChar {
		get{ return _thumbChar; }
	}
	
	public string ThumbMessage {
		get{ return _thumbMessage; }
	}
	
	/// <summary>
	/// Only characters 2 and 5 get their own background; every other number, including 0 after
	/// Clear, ends at "bg_doubt_al".
	/// </summary>
	public string BGSpriteName {
		get{
			if(_charNo == 1){
				return "bg_doubt_al";
			}else if(_charNo == 2){
				return "bg_doubt_batlar";
			}else if(_charNo == 3){
				return "bg_doubt_al";
			}else if(_charNo == 4){
				return "bg_doubt_al";
			}else if(_charNo == 5){
				return "bg_doubt_doctor";
			}else if(_charNo == 6){
				return "bg_doubt_al";
			}
			return "bg_doubt_al";
		}
	}

	/// <summary>
	/// Same mapping as BGSpriteName: 2 and 5 are special, and any other number gives
	/// "chara_doubt_al".
	/// </summary>
	public string CharSpriteName {
		get{ 
			if(_charNo == 1){
				return "chara_doubt_al";
			}else if(_charNo == 2){
				return "chara_doubt_batlar";
			}else if(_charNo == 3){
				return "chara_doubt_al";
			}else if(_charNo == 4){
				return "chara_doubt_al";
			}else if(_charNo == 5){
				return "chara_doubt_doctor";
			}else if(_charNo == 6){
				return "chara_doubt_al";
			}
			return "chara_doubt_al";
		}
	}

	public string CharSurvey {
		get{ return _charSurvey; }
	}

	public string Judgement {
		get{ return _judgement; }
	}

	public void Clear() {
		_charNo = 0;
		// Survey and judgement become empty strings but the two thumb fields become null, so null
		// checks behave differently for them.
		_charSurvey = string.Empty;
		_judgement = string.Empty;
		_thumbChar = null;
		_thumbMessage = null;
	}
	
	public void Init(int charNo, string charSurvey, string judgement, string thumbChar, string thumbMessage) {
		_charNo = charNo;
		_charSurvey = charSurvey;
		_judgement = judgement;
		_thumbChar = thumbChar;
		_thumbMessage = thumbMessage;
	}
}
