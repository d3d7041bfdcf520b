using System;
using UnityEngine;

/// <summary>
/// シェア機能情報クラス.
/// </summary>
[Serializable]
public class ShareInfo
{
	[SerializeField]
	private bool _isEnableTwitter;
	[SerializeField]
	private bool _isEnableFacebook;
	[SerializeField]
	private bool _isEnableLine;

	/// <summary>
	/// All flags default to false until setFlags is called.
	/// </summary>
	public ShareInfo()
	{
	}

	//************************************************************
	// public プロパティ
	//************************************************************

	/// <summary>
	/// Twitterが使用可能かどうか
	/// </summary>
	public bool IsEnableTwitter
	{
		get { return _isEnableTwitter; }
	}


	/// <summary>
	/// Facebookが使用可能かどうか
	/// </summary>
	public bool IsEnableFacebook
	{
		get { return _isEnableFacebook; }
	}

	/// <summary>
	/// LINEが使用可能かどうか
	/// </summary>
	public bool IsEnableLine
	{
		get { return _isEnableLine; }
	}

	//************************************************************
	// public メソッド
	//************************************************************
	/// <summary>
	/// フラグをセットする
	/// </summary>
	/// <param name="fb">If set to <c>true</c> facebook.</param>
	/// <param name="tw">If set to <c>true</c> twitter.</param>
	/// <param name="ln">If set to <c>true</c> line.</param>
	public void setFlags(bool fb, bool tw, bool ln)
	{
		_isEnableFacebook = fb;
		_isEnableTwitter = tw;
		_isEnableLine = ln;
	}

	/// <summary>
	/// すべてのフラグをクリア
	/// </summary>
	public void clearData()
	{
		_isEnableTwitter = false;
		_isEnableLine = false;
		_isEnableFacebook = false;
	}
}
