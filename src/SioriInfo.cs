/*
 * Stores rows of the Siori_Info table as SioriData entries in a serialized list, appended in call
 * order and emptied by clearData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CSV：Siori_Info のテーブルデータを格納するデータ
/// </summary>
[Serializable]
public class SioriInfo
{
	[Serializable]
	public class SioriData
	{
		/// <summary>
		/// Each field is marked SerializeField so Unity stores rows with the containing list.
		/// </summary>
		[SerializeField]
		private string _no;
		[SerializeField]
		private string _sceneMasterId;
		[SerializeField]
		private string _title;
		[SerializeField]
		private string _idx;
		[SerializeField]
		private string _registDate;

		/// <summary>
		/// CSV : Siori_Info
		/// </summary>
		public SioriData(string no, string sceneMasterId, string title, string idx, string registDate)
		{
			// Stores each column as the raw string it receives, with no parsing or checks.
			this._no = no;
			this._sceneMasterId = sceneMasterId;
			this._title = title;
			this._idx = idx;
			this._registDate = registDate;
		}

		public string No
		{
			get { return _no; }
		}

		public string SceneMasterId
		{
			get { return _sceneMasterId; }
		}

		public string Title
		{
			get { return _title; }
		}

		public string Idx
		{
			get { return _idx; }
		}

		public string RegistDate
		{
			get { return _registDate; }
		}


		public void showDebugLog()
		{
		}
	}

	[SerializeField]
	private List<SioriData> _list = new List<SioriData>();

	public SioriInfo()
	{
	}

	public List<SioriInfo.SioriData> DataList
	{
		// Returns the list itself, so callers can read and change the stored rows directly.
		get { return _list; }
	}

	/// <summary>
	/// 初期化する
	/// </summary>
	public void clearData()
	{
		_list.Clear();
	}

	/// <summary>
	/// データの追加
	/// </summary>
	/// <param name="data">Data.</param>
	public void addData(SioriInfo.SioriData data)
	{
		// Appends without a duplicate check or null check.
		_list.Add(data);
	}
}
