/*
 * Holds the account fields of the user as serialized strings with public accessors. Clearing
 * resets the identity and personal fields to empty strings. A derived id for moving to another
 * device is computed from the numeric user id.
 */
using UnityEngine;
using System;

/// <summary>
/// ユーザ情報クラス.
/// </summary>
[Serializable]
public class UserInfo {

	[SerializeField]
	int       _payPossibleLimit;
	[SerializeField]
	string    _Uuid = string.Empty;
	[SerializeField]
	string    _userID = string.Empty;
	[SerializeField]
	string    _loginPW = string.Empty;
	[SerializeField]
	string    _nickName = string.Empty;
	[SerializeField]
	string    _registName = string.Empty;
	[SerializeField]
	string    _firstName = string.Empty;
	[SerializeField]
	string    _lastName = string.Empty;
	[SerializeField]
	string    _email = string.Empty;
	[SerializeField]
	string    _age = string.Empty;
	/// <summary>
	/// Starts as true for a new instance and is changed only through IsFirstTimePlay.
	/// </summary>
	[SerializeField]
	bool      _isFirstTimePlay = true;

	public UserInfo(){}

	//プロパティ

	public string Uuid{ get{ return _Uuid; } set{ _Uuid = value; } }
	public string UserID{ get{ return _userID; } set{ _userID= value; } }
	public string LoginPW{ get{ return _loginPW; } set{ _loginPW= value; } }
	public string NickName{ get{ return _nickName; } set{ _nickName= value; } }
	public string RegistName{ get{ return _registName; } set{ _registName= value; } }
	public string FirstName{ get{ return _firstName; } set{ _firstName= value; } }
	public string LastName{ get{ return _lastName; } set{ _lastName= value; } }
	public string EMail{ get{ return _email; } set{ _email= value; } }
	public string Age{ get{ return _age; } set{ _age= value; } }
	public int PayPossibleLimit { get { return _payPossibleLimit; } set { _payPossibleLimit = value;} }
	public bool IsFirstTimePlay { get { return _isFirstTimePlay; } set { _isFirstTimePlay = value; } }

	public void ClearUserInfo()
	{
		// _registName, _payPossibleLimit and _isFirstTimePlay are not reset here.
		_Uuid = string.Empty;
		_userID = string.Empty;
		_email  = string.Empty;
		_nickName = string.Empty;
		_lastName = string.Empty;
		_firstName = string.Empty;
		_loginPW = string.Empty;
		_age = string.Empty;
	}

	public void SetUserName(string fName,string lName)
	{
		// Marks that a name was registered by setting the flag to "Y" together with the two name
		// parts.
		_registName ="Y";
		_firstName = fName;
		_lastName = lName;
	}

	public bool IsInvalidUserId()
	{
		// Null and empty both count as an invalid id.
		return (string.IsNullOrEmpty(_userID));
	}

	public string GetMoveDeviceUserId()
	{
		if (!string.IsNullOrEmpty(_userID))
		{
			string ret = string.Copy(_userID);
			
			// Uses a long for the conversion, so adding 666666666 to a large numeric id fits.
			var result = csAssistFunc.ToLong (ret);
			result += 666666666;
			ret = result.ToString();

			return ret;
		}
		// null is returned when there is no user id, not an empty string.
		return null;
	}

}
