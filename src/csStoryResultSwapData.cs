/*
 * Carries the parameters the story result scene needs for three story modes, held as nested Thief,
 * Money and Detect objects that are all created with the outer object, alongside the result type
 * given to the constructor. Callers fill the nested object for the mode at hand through its own
 * setters, reaching it via ThiefData, MoneyData or DetectData, while the liar-related members of
 * the outer class simply forward to Detect. Most setters store values as given; Thief.DoubtResult
 * and Money's clear flag are where input is converted. Money reuses
 * csStoryMapMoneySwapData.ClearInfo for its clear info.
 */
using System;
using System.Collections.Generic;

/**
 * csStoryResultSceneのSwapDataクラス
 * ストーリー結果画面には新居の家計簿ストーリー／珍探偵チースートリー／欠損推理ストーリーがある
 * 画面生成時に持っているべきパラメータが違うので それぞれを司るクラスを作りました
 */
public class csStoryResultSwapData : csSceneSwapData {

	/// <summary>
	/// All three mode objects exist for every instance, whatever the result type, so ThiefData,
	/// MoneyData and DetectData never return null even when unused.
	/// </summary>
	private Thief	_thief = new Thief();
	private Money	_money = new Money();
	private Detect	_detect = new Detect();
	private csStoryResult.StoryResultType _resultType;

	/// <summary>
	/// The result type is fixed at construction and has no setter, so a different type needs a new
	/// instance.
	/// </summary>
	public csStoryResultSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType, csStoryResult.StoryResultType resultType ) : base(prev, initType, prevInitType) {
		_resultType = resultType;
	}

	public Thief ThiefData{
		get{ return _thief; }
	}

	public Money MoneyData{
		get{ return _money; }
	}

	public Detect DetectData{
		get{ return _detect; }
	}

	public csStoryResult.StoryResultType ResultType{
		get{ return _resultType; }
	}

	/// <summary>
	/// These forwarders read Detect's liar fields, which stay null until setLiarList, selectLiar
	/// and setLiarSelectResult are called.
	/// </summary>
	public string LiarId{
		get{ return _detect.LiarId; }
	}

	public List<csStoryResultLiarInfo> LiarList{
		get{ return _detect.LiarList; }
	}

	public List<csStoryResultSpeechInfo> SpeechList{
		get{ return _detect.SpeechList; }
	}

	public csStoryResultLiarInfo SelectedLiar {
		get{ return _detect.SelectedLiar; }
	}

	public string SelectedResult {
		get{ return _detect.SelectedResult; }
	}

	public void setLiarList( string liarId, List<csStoryResultLiarInfo> liarList, List<csStoryResultSpeechInfo> speechList ) {
		_detect.setLiarList( liarId, liarList, speechList );
	}

	public void selectLiar( csStoryResultLiarInfo liar ) {
		_detect.selectLiar( liar );
	}

	/// <summary>
	/// Also overwrites Detect's added points, replacing any value given earlier to setResultData.
	/// </summary>
	public void setLiarSelectResult( string result, int point ) {
		_detect.setLiarSelectResult( result, point );
	}

	public void setSubResultData( int prevIcPt, int afterIcPt ) {
	}


	/**
	 * 珍探偵チー君モードの結果画面パラメータ
	 */
	public class Thief{

		private bool _isSeasenEndPage;
		private bool _isFirstResult = false;
		private int  _clearCount;
		private string _missionReviewIdx;
		private string _missionSnsIdx;

		/// <summary>
		/// Both lists start empty and only grow through addDoubtResultData and addOpenSSMasterId.
		/// </summary>
		private List<Thief.DoubtResult>	_listDoubtResult = new List<Thief.DoubtResult>();
		private List<ThiefStageData> _listStageData = new List<ThiefStageData>();

		public Thief(){
		}

		public List<Thief.DoubtResult> ListDoubtResult{
			get{ return _listDoubtResult; }
		}

		public List<ThiefStageData> ListStageData{
			get{ return _listStageData; }
		}

		public bool IsSeasonEndPage{
			get{ return _isSeasenEndPage; }
		}

		public bool IsFirstResult{
			get{ return _isFirstResult; }
		}

		public int ClearCount{
			get{ return _clearCount; }
		}

		public string MissionReviewIdx{
			get{ return _missionReviewIdx; }
		}

		public bool IsMissionReview{
			// True only for a non-empty index other than "0": "3" gives true, while "0", empty or
			// null give false.
			get{ return !string.IsNullOrEmpty(_missionReviewIdx) && !_missionReviewIdx.Equals("0"); }
		}

		public string MissionSnsIdx{
			get{ return _missionSnsIdx; }
		}

		public bool IsMissionSns{
			// Same rule as IsMissionReview, applied to the SNS index.
			get{ return !string.IsNullOrEmpty(_missionSnsIdx) && !_missionSnsIdx.Equals("0"); }
		}

		/**
		 * 最初の結果画面かどうか(チュートリアルの影響)
		 */
		public void setIsFirstResult(bool isFirstResult){
			_isFirstResult = isFirstResult;
		}

		/**
		 * チー君モードは季節ごとに容疑者エピソードを挟む
		 * 1季節クリア時だけのパーツ
		 */
		public void setSeasonEndData(int clearCount){
			// Nothing in Thief sets this flag back to false, so an instance stays a season-end
			// page once marked.
			_isSeasenEndPage = true;
			_clearCount      = clearCount;
		}

		public void setMissionData(string missionReviewIdx, string missionSnsIdx){
			// Both indexes are stored as given; IsMissionReview and IsMissionSns interpret them on
			// each read.
			_missionReviewIdx = missionReviewIdx;
			_missionSnsIdx = missionSnsIdx;
		}

		public void addDoubtResultData(string result, string addCoin){
			Thief.DoubtResult data = new Thief.DoubtResult();
			data.setData(result, addCoin);
			// Each call appends a new entry; nothing removes or merges duplicates.
			_listDoubtResult.Add(data);
		}

		/**
		 * 正解したチー君のステージ
		 */
		public void addOpenSSMasterId(string sceStageId){
			ThiefStageData data = C.GM().StrMgr.SceStage.getThiefStageData(sceStageId);
			// IDs whose lookup returns null are skipped silently, so the list can end up shorter
			// than the number of calls.
			if (data != null) {
				_listStageData.Add(data);
			}
		}

		public class DoubtResult{

			/// <summary>
			/// Defaults to not perfect and zero coins until setData runs.
			/// </summary>
			private bool _isPerfect = false ;
			private int  _addCoin = 0;

			public DoubtResult(){
			}

			public bool IsPerfect{
				get{ return _isPerfect; }
			}

			public int AddCoin{
				get{ return _addCoin; }
			}

			public void setData(string result, string addCoin){
				// Exact, case-sensitive match: only "perfect" sets the flag, and a null result
				// throws.
				_isPerfect = result.Equals("perfect");
				_addCoin   = csAssistFunc.ToInt(addCoin);
				// Negative coin counts are clamped to zero: "-5" becomes 0, while "120" stays 120.
				if( _addCoin < 0 ){
					_addCoin = 0;
				}
			}
		}
	}



	/**
	 * 新居の家計簿ストーリーモニーモードの結果画面パラメータ
	 */
	public class Money{

		/**
		 * クリアタイプ
		 */
		public enum ClearType{
			Normal,
			GMGE,
			GOODALL,
			ALLEND,
			NOEF,
		}

		#region メンバー

		private string	_prevScenemasterId;
		private csStoryDatasMoney.EndType	_endType;
		private string	_endAnimationFile;
		private string	_endAnimation;
		private string	_endAnimationSe;
		private string	_allEndAnimationFile;
		private string	_allEndAnimation;
		private string	_contentAdvice;
		private int		_contentPosX;
		private int		_contentPosY;
		private string	_imgAdvice;
		private int		_imgPosX;
		private int		_imgPosY;
		private string	_imgAdviceBG;
		private ClearType _clearFlag;
		private bool	_isClearItem;
		private string	_clearItemTitle;
		private string	_clearItemMessage;

		/// <summary>
		/// Allocated with the Money object and never replaced here; callers reach it through
		/// ClearInfoData and fill it in place.
		/// </summary>
		private csStoryMapMoneySwapData.ClearInfo	_clearInfo = new csStoryMapMoneySwapData.ClearInfo();
		#endregion

		#region プロパティ

		public string PrevSceneMasterId{
			get{ return _prevScenemasterId; }
		}

		public csStoryDatasMoney.EndType SceEndType{
			get{ return _endType; }
		}

		public string EndAnimationFile{
			get{ return _endAnimationFile; }
		}

		public string EndAnimationSE{
			get{ return _endAnimationSe; }
		}

		public string EndAnimation{
			get{ return _endAnimation; }
		}
		
		public string AllEndAnimationFile{
			get{ return _allEndAnimationFile; }
		}

		public string AllEndAnimation{
			get{ return _allEndAnimation; }
		}


		public string ContentAdvice{
			get{ return _contentAdvice; }
		}
		
		public int ContentPosX{
			get{ return _contentPosX; }
		}
		
		public int ContentPosY{
			get{ return _contentPosY; }
		}
		
		public string ImgAdvice{
			get{ return _imgAdvice; }
		}
		
		public int ImagePosX{
			get{ return _imgPosX; }
		}
		
		public int ImagePosY{
			get{ return _imgPosY; }
		}

		public string ImgAdviceBG{
			get{ return _imgAdviceBG; }
		}
		
		public ClearType ClearFlag{
			get{ return _clearFlag; }
		}
		
		public bool isClearItem{
			get{ return _isClearItem; }
		}

		public string ClearItemTitle{
			get{ return _clearItemTitle; }
		}
		
		public string ClearItemMessage{
			get{ return _clearItemMessage; }
		}

		public csStoryMapMoneySwapData.ClearInfo ClearInfoData{
			get{ return _clearInfo; }
		}

		#endregion

		/// <summary>
		/// Overwrites every Money field except the clear info; the clear flag arrives as a short
		/// code and is translated below.
		/// </summary>
		public void setData( string prevSceneMasterId	
		                    ,csStoryDatasMoney.EndType endType
		                    ,string endAniFile
		                    ,string endAni
		                    ,string endSe
							,string strAdvice
		                    ,int advicePosX
		                    ,int advicePosY
		                    ,string imgAdvice
		                    ,int imgPosX
		                    ,int imgPosY
		                    ,string imgAdviceBG
		                    ,string clearFlag
		                    ,bool isClearItem
		                    ,string clearItemTitle
		                    ,string clearItemMessage
		                    ,string allEndAniFile
		                    ,string allEndAni ){

			_prevScenemasterId	= prevSceneMasterId;
			_endType			= endType;
			_endAnimationFile   = endAniFile;
			_endAnimation       = endAni;
			_endAnimationSe     = endSe;
			_contentAdvice		= strAdvice;
			_contentPosX		= advicePosX;
			_contentPosY		= advicePosY;
			_imgAdvice			= imgAdvice;
			_imgPosX			= imgPosX;
			_imgPosY			= imgPosY;
			_imgAdviceBG		= imgAdviceBG;

			// Codes map NR to Normal, EM to GMGE, AC to GOODALL, ED to ALLEND and XX to NOEF; any
			// other code, including null, also yields Normal, so an unknown code cannot be told
			// apart from NR.
			switch( clearFlag ){
			case "NR":
				_clearFlag = ClearType.Normal;
				break;
			case "EM":
				_clearFlag = ClearType.GMGE;
				break;
			case "AC":
				_clearFlag = ClearType.GOODALL;
				break;
			case "ED":
				_clearFlag = ClearType.ALLEND;
				break;
			case "XX":
				_clearFlag = ClearType.NOEF;
				break;
			default:
				_clearFlag = ClearType.Normal;
				break;
			}

			_isClearItem		= isClearItem;
			_clearItemTitle		= clearItemTitle;
			_clearItemMessage   = clearItemMessage;
			_allEndAnimationFile= allEndAniFile;
			_allEndAnimation    = allEndAni;
		}
	}


	/**
	 * 欠損推理ストーリーモードの結果画面パラメータ
	 */
	public class Detect{

		#region メンバー

		private string	_clearType;	//クリア
		private int		_curPt;   //今の総ポイント
		private int		_addPt;   //追加ポイント
		private int		_curLev;  //今のレベル
		private int		_addLev;  //追加レベル
		private string	_stageId;
		private bool	_isReinvestigationFromBad;
		private string	_liarId;
		/// <summary>
		/// The lists passed to setLiarList are stored by reference, so later changes made through
		/// the caller's lists show up here.
		/// </summary>
		private List<csStoryResultLiarInfo> _liarList;
		private List<csStoryResultSpeechInfo> _speechList;
		private csStoryResultLiarInfo	_selectedLiar;
		/// <summary>
		/// Null until setLiarSelectResult stores the chosen result string.
		/// </summary>
		private string                  _selectedResult;

		//結果統合決定時
		private List<ResultStageData>	_resultStageList;

		//欠損HP
		private int						_needRetryHp;
		/// <summary>
		/// Starts false and is only changed by setResultData.
		/// </summary>
		private bool					_isRetryToReinvestigation;

		/** 冒険を続けるの場合のデータ */
		private csRecommandCoinDetectInfo _recommandInfo;
		#endregion

		#region プロパティ

		public int AddPT{
			get{ return _addPt; }
		}

		public int CurPT{
			get{ return _curPt; }
		}

		public int AddLevel{
			get{ return _addLev; }
		}

		public int CurLevel{
			get{ return _curLev; }
		}

		public string StageID{
			get{ return _stageId; }
		}

		public string LiarId{
			get{ return _liarId; }
		}

		public List<csStoryResultLiarInfo> LiarList{
			get{ return _liarList; }
		}
		
		public List<csStoryResultSpeechInfo> SpeechList{
			get{ return _speechList; }
		}

		public csStoryResultLiarInfo SelectedLiar {
			get{ return _selectedLiar; }
		}

		public string SelectedResult {
			get{ return _selectedResult; }
		}

		public List<ResultStageData> ResultStageList{
			get{ return _resultStageList; }
		}

		public int NeedRetryHp{
			get{ return _needRetryHp ; }
		}

		public bool IsRetryToReinvestigation{
			get{ return _isRetryToReinvestigation; }
		}

		public bool IsReinvestigationFromBad{
			get{ return _isReinvestigationFromBad; }
		}

		public csRecommandCoinDetectInfo RecommandInfo{
			get{ return _recommandInfo ; }
		}

		#endregion

		/// <summary>
		/// Replaces stage, points, levels, stage list, retry HP, retry flag and recommendation info
		/// in one call; the liar data and the bad-end reinvestigation flag are left as they were.
		/// </summary>
		public void setResultData( string stageId
		                         , int addPt
		                         , int curPt
		                         , int addLev
		                         , int curLev
		                         , List<ResultStageData> list
		                         , int needRetryHp
		                         , bool isRetryToReinvestigation
		                         , csRecommandCoinDetectInfo recommandInfo) {

			_stageId        = stageId;
			_addPt          = addPt;
			_curPt          = curPt;
			_addLev         = addLev;
			_curLev         = curLev;
			// The caller's list is kept by reference, not copied.
			_resultStageList= list;
			_needRetryHp	= needRetryHp;
			_isRetryToReinvestigation = isRetryToReinvestigation;
			_recommandInfo	= recommandInfo;
		}

		public void setLiarList( string liarId, List<csStoryResultLiarInfo> liarList, List<csStoryResultSpeechInfo> speechList ) {
			_liarId = liarId;
			_liarList = liarList;
			_speechList = speechList;
		}

		public void selectLiar( csStoryResultLiarInfo liar ) {
			_selectedLiar = liar;
		}
		
		/// <summary>
		/// Writes the same _addPt that setResultData sets, so AddPT reflects whichever of the two
		/// ran last.
		/// </summary>
		public void setLiarSelectResult( string result, int point ) {
			_selectedResult = result;
			_addPt = point;
		}

		/// <summary>
		/// Both this and setLiartStageId only replace the stage ID; unlike
		/// setReinvestigationFromBadend they leave IsReinvestigationFromBad untouched.
		/// </summary>
		public void setReinvestigationStageId(string stageId) {
			_stageId        = stageId;
		}

		public void setLiartStageId(string stageId) {
			_stageId        = stageId;
		}

		public void setReinvestigationFromBadend(string stageId) {
			_stageId        = stageId;
			// Once set, this flag stays true; no method in Detect clears it.
			_isReinvestigationFromBad = true;
		}
	}
}
