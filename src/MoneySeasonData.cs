/*
 * Represents one season of money stages and sums up its stages into season-level clear, new and
 * lock flags. The stage list is loaded from the scene stage manager on first access, and each
 * stage gets this season as its parent; the three Reset methods then recompute one flag from that
 * list, store it and return it. IsLock reads true and IsNew false until the matching Reset method
 * runs.
 */
using System.Collections.Generic;
using System;

public class MoneySeasonData {
	#region プロパティ
	private string _sceSeasonId;
	public string SceSeasonId {
		get {
			return this._sceSeasonId;
		}
	}
	
	private int _sceSeasonIdNum = -1;
	public int SceSeasonNum {
		get {
			return this._sceSeasonIdNum;
		}
	}
	
	private string _seasonTitle;
	public string SeasonTitle {
		get {
			return this._seasonTitle;
		}
	}
	
	private string _seasonSubTitle;
	public string SeasonSubTitle {
		get {
			return this._seasonSubTitle;
		}
	}
	
	private string _thumbnail;
	public string Thumbnail {
		get {
			return this._thumbnail;
		}
	}
	
	private bool _isLock = true;
	public bool IsLock {
		get {
			return this._isLock;
		}
	}

	private List<MoneyStageData> _stageDataList;
	public List<MoneyStageData> StageDataList {
		get {
			// Loaded once; later reads return the same list even if the manager's data changes.
			if (null == this._stageDataList) {
				this._stageDataList = C.GM().StrMgr.SceStage.getList(this._sceSeasonId);
				foreach (MoneyStageData stageData in this._stageDataList) {
					stageData.Parent = this;
				}
			}
			return this._stageDataList;
		}
	}
	
	private bool _isFocus;
	public bool IsFocus {
		get {
			return this._isFocus;
		}
		set {
			this._isFocus = value;
		}
	}
	
	private bool _isNew;
	public bool IsNew {
		get {
			return this._isNew;
		}
	}
	
	private ClearStatus _status;
	public ClearStatus Status {
		get {
			return this._status;
		}
	}
	#endregion
	
	#region コンストラクタ
	public MoneySeasonData(string sceSeasonId, string seasonTitle, string seasonSubTitle, string thumbnail) {
	 	this._sceSeasonId = sceSeasonId;
		this._sceSeasonIdNum = csAssistFunc.ToInt(this._sceSeasonId);
		this._seasonTitle = seasonTitle;
		this._seasonSubTitle = seasonSubTitle;
		this._thumbnail = thumbnail;
	}
	#endregion
	
	#region チェック系
	/// <summary>
	/// None for a season with no stages, Clear when every stage is Clear, otherwise NoPlay; with
	/// three stages and one not cleared, the result is NoPlay.
	/// </summary>
	public ClearStatus ResetClearFlag() {
		ClearStatus status = ClearStatus.None;
		if (0 < this.StageDataList.Count) {
			status = ClearStatus.Clear;
			foreach (MoneyStageData stageData in this.StageDataList) {
				if (ClearStatus.Clear != stageData.Status) {
					status = ClearStatus.NoPlay;
					break;
				}
			}
		}
		this._status = status;
		return status;
	}
	
	/// <summary>
	/// True only when every stage is new; an empty season also counts as new.
	/// </summary>
	public bool ResetNewFlag() {
		bool isNew = true;
		if (0 < this.StageDataList.Count) {
			foreach (MoneyStageData stageData in this.StageDataList) {
				if (!stageData.IsNew) {
					isNew = false;
					break;
				}
			}
		}
		this._isNew = isNew;
		return this._isNew;
	}

	/// <summary>
	/// Stays locked unless at least one stage is unlocked, so an empty season counts as locked.
	/// </summary>
	public bool ResetLockFlag() {
		bool isLock = true;
		if (0 < this.StageDataList.Count) {
			foreach (MoneyStageData stageData in this.StageDataList) {
				if (!stageData.IsLock) {
					isLock = false;
					break;
				}
			}
		}
		this._isLock = isLock;
		return this._isLock;
	}
	#endregion

}
