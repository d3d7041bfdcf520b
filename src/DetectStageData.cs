/*
 * Holds one detective stage's fixed catalog values together with the player's current state for
 * it. The constructor copies the catalog values, turns the page and progress codes into enums,
 * splits the stage id into season, route and stage numbers, and leaves the stage locked.
 * setStageUserState must then be called with the user's progress to work out focus, costs, the
 * clear status and what comes next; its unlock test reads the player's level and points through
 * the game manager. BuyComplete zeroes every cost after a purchase, until the next
 * setStageUserState call overwrites them.
 */
using System.Collections.Generic;

public class DetectStageData {

	#region プロパティ
	private string _sceStageId;
	public string StageID {
		get {
			return this._sceStageId;
		}
	}
	
	private string _title;
	public string Title {
		get {
			return this._title;
		}
	}
	private string _subTitle;
	public string SubTitle {
		get {
			return this._subTitle;
		}
	}
	
	private string _fileNo;
	public string FileNo {
		get {
			return this._fileNo;
		}
	}
	
	private string _thumbnail;
	public string Thumbnail {
		get {
			return this._thumbnail;
		}
	}
	
	private string _contents;
	public string Contents {
		get {
			return this._contents;
		}
	}
	
	private string _contentsLock;
	public string ContentsLock {
		get {
			return this._contentsLock;
		}
	}
	
	private string _condition01;
	public string Condition01 {
		get {
			return this._condition01;
		}
	}
	
	private string _condition02;
	public string Condition02 {
		get {
			return this._condition02;
		}
	}
	
	private int _difficulLevel;
	public int DifficulLevel {
		get {
			return this._difficulLevel;
		}
	}
	
	private int _ownerUCharNo;
	public int OwnerUCharNo {
		get {
			return this._ownerUCharNo;
		}
	}
	
	private int _bodyUCharNo;
	public int BodyUCharNo {
		get {
			return this._bodyUCharNo;
		}
	}
	
	/// <summary>
	/// Starts at 1, but the constructor always overwrites it with the consumedHp argument; the same
	/// holds for the 1 on _sort.
	/// </summary>
	private int _consumedHp = 1;
	public int ConsumedHp {
		get {
			return this._consumedHp;
		}
	}
	
	private int _sort = 1;
	public int Sort {
		get {
			return this._sort;
		}
	}
	
	private DetectPageGroupKind _pageGroup;
	public DetectPageGroupKind PageGroup {
		get {
			return this._pageGroup;
		}
	}
	
	private DetectProgressKind _progressGroup;
	public DetectProgressKind ProgressKind {
		get {
			return this._progressGroup;
		}
	}
	
	private string _coinid;
	public string CoinId {
		get {
			return this._coinid;
		}
	}
	
	/// <summary>
	/// The three -1 starting values are replaced in the constructor by the numbers read from the
	/// stage id.
	/// </summary>
	private int _sceSeasonIdNum = -1;
	public int SeasonIdNum {
		get {
			return this._sceSeasonIdNum;
		}
	}
	
	private int _sceRouteIdNum = -1;
	public int RouteIdNum {
		get {
			return this._sceRouteIdNum;
		}
	}
	
	private int _sceStageIdNum = -1;
	public int StageIdNum {
		get {
			return this._sceStageIdNum;
		}
	}
	
	private bool _isFocus;
	public bool IsFocus {
		get {
			return this._isFocus;
		}
	}
	
	private string _condition01Message = string.Empty;
	public string Condition01Message {
		get {
			return this._condition01Message;
		}
	}
	
	private string _condition02Message = string.Empty;
	public string Condition02Message {
		get {
			return this._condition02Message;
		}
	}
	
	private DetectClearStatus _status;
	public DetectClearStatus Status {
		get {
			return this._status;
		}
	}
	
	private DetectNextType _nextType;
	public DetectNextType NextType {
		get {
			return this._nextType;
		}
	}
	
	/// <summary>
	/// The cost fields start equal to consumedHp, except the reinvestigation cost, which stays 0
	/// until setStageUserState or BuyComplete sets it.
	/// </summary>
	private int _needHp;
	public int NeedHp {
		get {
			return this._needHp;
		}
	}
	
	private int _needInitHp;
	public int NeedInitHp {
		get {
			return this._needInitHp;
		}
	}
	
	private int _needReinvestigationHp;
	public int NeedReinvestigationHp {
		get {
			return this._needReinvestigationHp;
		}
	}
	
	private bool _isPurchased;
	public bool IsPurchased {
		get {
			return this._isPurchased;
		}
	}
	#endregion
	
	#region コンストラクタ
	public DetectStageData(string sceStageId, string title, string subTitle, string fileNo, string thumbnail, string contents, string contentsLock,
						   string condition01, string condition02, int difficulLevel, int ownerUCharNo, int bodyUCharNo, int consumedHp, int sort, string pageGroup, string progressGroup, string coinId) {
	 	this._sceStageId = sceStageId;
		this._title = title;
		this._fileNo = fileNo;
		this._subTitle = subTitle;
		this._thumbnail = thumbnail;
		this._contents = contents;
		this._contentsLock = contentsLock;
		this._condition01 = condition01;
		this._condition02 = condition02;
		this._difficulLevel = difficulLevel;
		this._ownerUCharNo = ownerUCharNo;
		this._bodyUCharNo = bodyUCharNo;
		this._consumedHp = consumedHp;
		this._sort = sort;
		// Only "M" and "S" are recognised; any other code, including null, leaves _pageGroup at
		// the enum's default value. The same holds for "D" and "P" in the progress switch below.
		switch (pageGroup) {
		case "M":
			this._pageGroup = DetectPageGroupKind.Main;
			break;
		case "S":
			this._pageGroup = DetectPageGroupKind.Sub;
			break;
		default:
			break;
		}
		switch (progressGroup) {
		case "D":
			this._progressGroup = DetectProgressKind.Default;
			break;
		case "P":
			this._progressGroup = DetectProgressKind.Package;
			break;
		default:
			break;
		}
		this._coinid = coinId;
		
		// The id is expected as three underscore-separated parts: for "2_5_13" the parts "2", "5"
		// and "13" go through csAssistFunc.ToInt as season, route and stage. Fewer than three
		// parts throws IndexOutOfRangeException, and extra parts are ignored.
		string[] aryId = this._sceStageId.Split('_');
		this._sceSeasonIdNum = csAssistFunc.ToInt(aryId[0]);
		this._sceRouteIdNum = csAssistFunc.ToInt(aryId[1]);
		this._sceStageIdNum = csAssistFunc.ToInt(aryId[2]);
		
		this._needHp = this._consumedHp; //初期値は変動しないので先に
		this._needInitHp = this._consumedHp; //初期値は変動しないので先に
		this._isFocus = false; //Detectではここでfalse固定で良い。
		
		//デフォルトはロック
		this._status = DetectClearStatus.Lock;
		// In develop mode the stage starts as Unread, but setStageUserState resets the status to
		// Lock before testing conditions, so this lasts only until that call.
		if (C.isDEVELOP_MODE) {
			this._status = DetectClearStatus.Unread;
		}
	}
	#endregion
	
	#region 定義
	private static bool CheckCondition(string condition, ref List<string> goodStageIdList, out string message) {
		message = string.Empty;
		
		if (string.IsNullOrEmpty(condition) == true) {
			return true;
		}
		
		string[] conditions = condition.Split(':');
		if (conditions.Length < 2) {//文字列の長さが2で無い場合は解析できない
			return true;
		}
		
		string conditionType = conditions[0];
		string conditionValue = conditions[1];
		switch (conditionType) {
		case "level":
			if (csAssistFunc.ToInt(conditionValue) <= C.GM().GameInfo.StatusInfo.Level) {
				return true;
			}
			message = csGameManager.GetString("SM000014").Replace("@s", conditionValue);
			return false;
		case "point":
			if (csAssistFunc.ToInt(conditionValue) <= C.GM().GameInfo.StatusInfo.KitaPoint) {
				return true;
			}
			message = csGameManager.GetString("SM000015").Replace("@s", conditionValue);
			return false;
		case "clear":
			// Exact, case-sensitive match against each cleared stage id.
			if (goodStageIdList.Find(delegate(string x) {return x.Equals(conditionValue);}) != null) {
				return true;
			}
			string clearName = C.GM().StrMgr.SceStage.getDetectStageData(conditionValue).Title;
			message = csGameManager.GetString("SM000016").Replace("@s", clearName);
			return false;
		default:
			break;
		}
		return true;
	}

	/// <summary>
	/// Both conditions must pass. &amp;&amp; short-circuits, so when Condition01 fails Condition02
	/// is not checked and _condition02Message keeps whatever it held before.
	/// </summary>
	private bool IsPassCondition(ref List<string> goodStageIdList) {
		return CheckCondition(this.Condition01, ref goodStageIdList, out this._condition01Message)
			&& CheckCondition(this.Condition02, ref goodStageIdList, out this._condition02Message);
	}
	#endregion
	
	#region 更新
	/// <summary>
	/// Applies the user's progress; every call recomputes focus, costs, status and next type from
	/// the arguments alone, so it can be called again whenever progress changes. focusStageId
	/// matches only an exactly equal stage id, and a null one never matches.
	/// </summary>
	public void setStageUserState(string focusStageId, List<string> goodStageIdList, string edType, string nextType, int needHp, int needReinvestigationHp, bool isUnread, int needInitHp, bool isPurchased)
	{
		//解析が終わったら更新
		this._needHp = needHp;
		this._needInitHp = needInitHp;
		this._needReinvestigationHp = needReinvestigationHp;
		this._isPurchased = isPurchased;
		this._isFocus = this._sceStageId.Equals(focusStageId);
		
		//デフォルトはロック
		this._status = DetectClearStatus.Lock;
		// Status climbs one step per satisfied check: conditions passed gives Unread, already read
		// gives Reading, a non-empty edType gives Unsolving, and edType "GG" gives Clear. A failed
		// condition keeps Lock whatever the later arguments say.
		if (this.IsPassCondition(ref goodStageIdList)) {
			//条件を満たしている場合、未読
			this._status = DetectClearStatus.Unread;
			
			if (!isUnread) {
				//解析済みの場合、解析中
				this._status = DetectClearStatus.Reading;
				if (!string.IsNullOrEmpty(edType)) {
					//EDを見たことがある場合、未解決
					this._status = DetectClearStatus.Unsolving;
					if (edType.Equals("GG")) {
						//GOODENDの場合、解決済み
						this._status = DetectClearStatus.Clear;
					}
				}
			}
		}
		
		// Anything other than exactly "suspect" or "liar", including null or empty, yields Scene.
		this._nextType = DetectNextType.Scene;
		if (!string.IsNullOrEmpty(nextType)) {
			if (nextType.Equals("suspect")) {
				//推理パートや容疑者が次にある場合
				this._nextType = DetectNextType.Suspect;
			}
			else if (nextType.Equals("liar")) {
				//嘘暴きパートが次にある場合
				this._nextType = DetectNextType.Liar;
			}
		}
	}
	
	/// <summary>
	/// Marks the stage as bought and drops all three costs to 0; a later setStageUserState call
	/// replaces these with whatever it is given.
	/// </summary>
	public void BuyComplete() {
		this._needHp = 0;
		this._needInitHp = 0;
		this._needReinvestigationHp = 0;
		this._isPurchased = true;
	}
	#endregion
}
