/*
 * Keeps a first-in, first-out queue of notices to show, each identified by a display type and an
 * index string. Adding a notice that is already queued with the same type and index does nothing.
 * Readers take notices from the front one at a time, receiving a copy while the original is
 * removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 告知情報管理クラス。
/// </summary>
[Serializable]
public class NoticeInfo
{
	/// <summary>
	/// 告知情報クラス
	/// </summary>
	public class NoticeListInfo
	{
		public enum NoticeType
		{
			None,
			Image,
			NotImage
		}
		
		private NoticeType _type;
		private string _index = string.Empty;
		
		/// <summary>
		/// コンストラクタ（文字列指定）
		/// </summary>
		public NoticeListInfo(string type, string index)
		{
			// "R" is tested before "Z", so a type string holding both letters becomes Image. A
			// null type throws.
			if(type.Contains ("R"))
			{
				_type = NoticeListInfo.NoticeType.Image;
			}
			else if(type.Contains ("Z"))
			{
				_type = NoticeListInfo.NoticeType.NotImage;
			}
			else
			{
				_type = NoticeType.None;
			}
			_index = index;
		}
		
		/// <summary>
		/// コンストラクタ（NoticeListInfo指定）
		/// </summary>
		public NoticeListInfo(NoticeListInfo other)
		{
			_type = other.Type;
			_index = other.Index;
		}
		
		/// <summary>
		/// Indexのプロパティ
		/// </summary>
		public string Index
		{
			get { return _index; }
		}
		
		/// <summary>
		/// Typeのプロパティ
		/// </summary>
		public NoticeType Type
		{
			get { return _type; }
		}
		
		/// <summary>
		/// 標準の比較メソッド
		/// </summary>
		public bool equals(NoticeListInfo other)
		{
			// Compares by value rather than by reference, which is what the duplicate check in
			// addNeedShowNoticeInfo relies on. A null _index throws here.
			return (_type == other.Type) && _index.Equals(other.Index);
		}
	}

	private List<NoticeListInfo> _list = new List<NoticeListInfo>();
	
	public NoticeInfo()
	{
	}

	/// <summary>
	/// 表示する告知情報を追加する
	/// </summary>
	public void addNeedShowNoticeInfo(string type, string index)
	{
		NoticeListInfo info = new NoticeListInfo(type, index);
		bool isAdd = true;
		// This is a linear scan over the whole queue on every add.
		foreach(NoticeListInfo item in _list)
		{
			if(info.equals(item))
			{
				isAdd = false;
				break;
			}
		}
		
		if(isAdd)
		{
			_list.Add(info);
		}
	}

	
	/// <summary>
	/// 次の情報を取得して、リストから削除する
	/// </summary>
	public NoticeListInfo getNextListInfoAndRemove()
	{
		if(_list == null || _list.Count == 0)
		{
			return null;
		}
		
		// The caller gets a new instance made by the copy constructor, so the returned object is
		// separate from the removed list entry.
		NoticeListInfo wkInfo = new NoticeListInfo(_list[0]);
		_list.RemoveAt(0);
		return wkInfo;
	}
	
	/// <summary>
	/// リストを空で初期化する
	/// </summary>
	public void ClearNoticeInfo()
	{
		if(_list == null || _list.Count == 0)
		{
			return;
		}
		_list.Clear ();
	}
}
