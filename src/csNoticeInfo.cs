using System;

/// <summary>
/// お知らせデータ
/// </summary>
public class csNoticeInfo
{
	///------------------------------------------
	/// enum
	///------------------------------------------
	#region enum
	public enum NoticeTypes
	{
		N,
		U,
		C,
		I,
	}
	
	/// <summary>
	/// Each key must stay a compile-time constant because getNoticeTypeFromString uses it as a
	/// switch case label.
	/// </summary>
	private const string kKEY_NOTICETPYE_N = "N";
	private const string kKEY_NOTICETPYE_U = "U";
	private const string kKEY_NOTICETPYE_C = "C";
	private const string kKEY_NOTICETPYE_I = "I";
	#endregion

	///------------------------------------------
	/// member
	///------------------------------------------
	#region member value
	private string						_nIdx			= string.Empty;			// お知らせ通番
	private NoticeTypes					_noticeType;							// お知らせ区分
	private string						_title			= string.Empty;			// お知らせ件名
	private string						_content		= string.Empty;			// お知らせ内容
	private string						_itemId			= string.Empty;			// 付与アイテムID
	private bool						_isReceived;							// 受取ステータス
	private string						_registDate		= string.Empty;			// 登録日時
	#endregion

	///------------------------------------------
	/// member method
	///------------------------------------------
	#region member method

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name='nidx'>
	/// お知らせ通番.
	/// </param>
	/// <param name='noticeType'>
	/// お知らせ区分.
	/// </param>
	/// <param name='title'>
	/// お知らせ件名.
	/// </param>
	/// <param name='content'>
	/// お知らせ内容.
	/// </param>
	/// <param name='itemId'>
	/// 付与アイテムID.
	/// </param>
	/// <param name='isReceived'>
	/// 受取ステータス.
	/// </param>
	/// <param name='registdate'>
	/// 登録日時
	/// </param>
	public csNoticeInfo(string nIdx, 
						string noticeType, 
						string title, 
						string content,
						string itemId, 
						string isReceived,
						string registdate)
	{
		Init(nIdx, noticeType, title, content, itemId, isReceived, registdate);
	}

	/// <summary>
	/// Init the specified nIdx, noticeType, title, content, itemId, isReceived and registdate.
	/// </summary>
	/// <param name='nIdx'>
	/// N idx.
	/// </param>
	/// <param name='noticeType'>
	/// Notice type.
	/// </param>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='content'>
	/// Content.
	/// </param>
	/// <param name='itemId'>
	/// Item identifier.
	/// </param>
	/// <param name='isReceived'>
	/// "Y" if received.
	/// </param>
	/// <param name='registdate'>
	/// Registdate.
	/// </param>
	public void Init(string nIdx, 
						string noticeType, 
						string title, 
						string content,
						string itemId, 
						string isReceived,
						string registdate)
	{
		_nIdx					= nIdx;
		// An unknown type string becomes NoticeTypes.N, so a bad value from the source is not
		// rejected here.
		_noticeType				= getNoticeTypeFromString(noticeType);
		_title					= title;
		_content				= content;
		_itemId					= itemId;
		// Only the exact, case-sensitive string "Y" counts as received, so "y", "1" or "" all give
		// false. A null isReceived throws NullReferenceException here.
		_isReceived				= isReceived.Equals("Y") ? true : false;
		_registDate				= registdate;
	} /* Init() */
	#endregion

	///------------------------------------------
	/// property
	///------------------------------------------
	#region property

	/// <summary>
	/// Gets the notice index.
	/// </summary>
	public string NIdx
	{
		get{ return _nIdx; }
	}

	/// <summary>
	/// Gets the type of the notice.
	/// </summary>
	/// <value>
	/// The type of the notice.
	/// </value>
	public NoticeTypes NoticeType
	{
		get{ return _noticeType; }
	}

	/// <summary>
	/// Gets the title.
	/// </summary>
	/// <value>
	/// The title.
	/// </value>
	public string Title
	{
		get{ return _title; }
	}

	/// <summary>
	/// Gets the content.
	/// </summary>
	/// <value>
	/// The content.
	/// </value>
	public string Content
	{
		get{ return _content; }
	}

	/// <summary>
	/// Gets the item identifier.
	/// </summary>
	/// <value>
	/// The item identifier.
	/// </value>
	public string ItemId
	{
		get{ return _itemId; }
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="csNoticeInfo"/> is received.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is received; otherwise, <c>false</c>.
	/// </value>
	public bool IsReceived
	{
		get{ return _isReceived; }
	}

	/// <summary>
	/// Gets the regist date.
	/// </summary>
	/// <value>
	/// The regist date.
	/// </value>
	public string RegistDate
	{
		get{ return _registDate; }
	}

	/// <summary>
	/// Joins type, title and content with ':'. For example, type U, title "Hi" and content "Body"
	/// give "U:Hi:Body".
	/// </summary>
	public string Description
	{
		get{ return _noticeType.ToString() + ":" + _title + ":" + _content; }
	}
	#endregion

	#region private method
	/// <summary>
	/// Maps a one-letter code to NoticeTypes. A null, empty or unknown code falls through to the
	/// default N, so this method never throws.
	/// </summary>
	private NoticeTypes getNoticeTypeFromString(string noticeType)
	{
		NoticeTypes retType = NoticeTypes.N;
		switch(noticeType)
		{
			case kKEY_NOTICETPYE_N: retType = NoticeTypes.N; break;
			case kKEY_NOTICETPYE_U: retType = NoticeTypes.U; break;
			case kKEY_NOTICETPYE_C: retType = NoticeTypes.C; break;
			case kKEY_NOTICETPYE_I: retType = NoticeTypes.I; break;
		}
		return retType;
	} /* getNoticeTypeFromString() */
	#endregion
}
