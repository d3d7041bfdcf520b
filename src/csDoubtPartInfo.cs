/*
 * Holds one doubt question's data, converting the answer code to a door side and the hint flag to
 * a bool once at construction; only Hint can change afterwards.
 */
using System;
using UnityEngine;

public class csDoubtPartInfo
{
	public enum DoorKind
	{
		None,
		Left,
		Right
	}

	private string _doubtId;
	private string _question;
	private string _goodMessage;
	private string _badMessage;
	private int _comboCount;
	private int _consumedHp;
	private int _totalNumber = 1;
	private int _currentNumber = 1;
	private DoorKind _answer;
	private bool _hint;
	
	
	public csDoubtPartInfo(string doubtId, string question, string goodMessage, string badMessage, int comboCount, int consumedHp, int totalNumber, int currentNumber,
		string answer, string hint)
	{
		_doubtId = doubtId;
		_question = question;
		_goodMessage = goodMessage;
		_badMessage = badMessage;
		_comboCount = comboCount;
		_consumedHp = consumedHp;
		// Values below 1 are raised to 1, so a total of 0 and current of -2 become 1 and 1.
		_totalNumber = Mathf.Max(totalNumber, 1);
		_currentNumber = Mathf.Max(currentNumber, 1);
		
		// Only "T" and "D" map to a door; any other code gives None.
		switch (answer)
		{
			case "T": _answer = DoorKind.Left; break;
			case "D": _answer = DoorKind.Right; break;
			default: _answer = DoorKind.None; break;
		}
		
		// Case-sensitive match: only exactly "Y" enables the hint.
		_hint = hint.Equals("Y");
	}
	
	
	public string DoubtId => _doubtId;
	public string Question => _question;
	public string GoodMessage => _goodMessage;
	public string BadMessage => _badMessage;
	
	/// <summary>
	/// A negative stored combo reads as 0, while the field keeps the raw value.
	/// </summary>
	public int ComboCount => Mathf.Max(_comboCount, 0);
	public int ConsumedHp => _consumedHp;
	
	public int TotalNumber => _totalNumber;
	public int CurrentNumber => _currentNumber;
	
	public DoorKind Answer => _answer;
	public bool Hint { get => _hint; set => _hint = value; }
}
