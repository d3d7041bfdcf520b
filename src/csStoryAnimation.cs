/*
 * Runs the animation step named by a story row's key and reports its end through
 * evFinishedAnimation with a csSTAniInfo. Any key is first tried as a fade-in or fade-out in
 * csStoryFadePhaseController. Fixed keys instead open a movie, a name or auto-play popup, a staff
 * roll or a stage selection, or switch into line or monolog mode. Those mode objects are created
 * lazily from prefabs and call back here when they advance or finish. _info carries mode flags
 * between calls, and evAniEnd replaces it with each reported info while copying showStatus across.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryAnimation : MonoBehaviour {

    /// <summary>
    /// Keys matched with string.Equals against the key passed to startAnimationStart,
    /// startAnimationEnd and isDontShowLabelMode.
    /// </summary>
    public const string kANI_NONE = "NONE"; 
    public const string kANI_REGISTNAME = "RegistName"; 
    public const string kANI_AUTOPLAY = "AutoPlay"; 
    public const string kANI_STATUS_ON = "StatusOn"; 
    public const string kANI_STATUS_OFF = "StatusOff"; 
    public const string kANI_STAFFROLL = "StaffRoll"; 
    public const string kANI_MONO_START = "mono_start"; 
    public const string kANI_MONO_ENDPAGE = "mono_endpage"; 
    public const string kANI_MONO_END = "mono_end"; 
    public const string kANI_MONO_LINE = "mono_line"; 
    public const string kANI_MONO_ENDLINE = "mono_endline"; 
    public const string kANI_LINE_START = "line_start"; 
    public const string kANI_LINE_END = "line_end"; 
    public const string kANI_MOVIE = "movie";
	public const string kANI_FORCE_SELET = "forceSelect";

	[SerializeField] private csStoryFadePhaseController _fadePhaseController = null;
	[SerializeField] private csStoryBGFilter _bgFilter = null;
	
	private csSTAniInfo _info = new csSTAniInfo();

    private csRegistNamePopup _registNamePop = null;
    private csSelectAutoPlay _selectAutoPlay = null;
    private csStaffRollPage _staffRollPage = null;
    private csStoryAniMovie _movie = null;

	public delegate void FinishedAnimation(csSTAniInfo info);
	public event FinishedAnimation evFinishedAnimation;

	public delegate void FinishedCapture();
	public event FinishedCapture evFinishedCapture;

	public delegate void NeedResetStoryDraw();
	public event NeedResetStoryDraw evNeedReset;

	public csSTAniInfo currentSTAniInfo { get{ return _info; } }

	void Awake() {
		if (_fadePhaseController == null) {
			Debug.Log("NOT FOUND csStoryFadePhaseController");
			Destroy( this );
		}

		// Capture completion is forwarded to evFinishedCapture, and fade completion becomes an
		// evAniEnd report.
		_fadePhaseController.evCaptureEnd += evCaptureEnd;
		_fadePhaseController.evFadeEnd += evFadeEnd;

		// The movie player is added here rather than assigned, so each csStoryAnimation owns its
		// own csStoryAniMovie.
		_movie = this.gameObject.AddComponent<csStoryAniMovie>();

		_movie.evFinishPlay += evFinishedPlayMovie;
	}

	void OnDestroy() {
		_fadePhaseController.evFadeEnd -= evFadeEnd;

		_movie.evFinishPlay -= evFinishedPlayMovie;
	}

	public void loadAnimations( HashSet<string> animations ) {
		// Previously loaded animations are removed first, so the set passed in replaces them
		// rather than adding to them.
		_fadePhaseController.RemoveAnimations();
		_fadePhaseController.LoadAnimations( animations );
	}

	public csSTAniInfo getAniInfoForKey( string key ) {
		// Clearing resets the shared _info, including isLineMode and isMonologMode, while
		// isMonologLoopMode and _isNotNeedLoadResources keep their values; the returned object is
		// _info itself.
		_info.clearData();
		
		csStoryFadePhaseController.csFadeInfo info = _fadePhaseController.FadeInfoForKey( key );
		if( info != null ) {
			_info.fadeInfo = info;
		}

		return _info;
	}
	
	public bool preCapture( string key ) {
		return _fadePhaseController.preCapture( key );
	}

	/// <summary>
	/// Returns true for a started fade-in, movie, name popup, auto-play popup or new staff roll.
	/// Status keys report through evAniEnd before returning false. The auto-play key for an already
	/// registered name reports 0.2 seconds later but still returns false.
	/// </summary>
	public bool startAnimationStart( string key, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager, csStoryDataManager dataManager ) {
		_fadePhaseController.HideAllFadeOutObjects();

		if( this._info != null ) {
			_info.finishStaffRoll = false;
		}

		bool isEndMonolog = false;
		bool skipSetRowData = false;
		bool isStarted = false;
		
		if( !string.IsNullOrEmpty( key ) ) {
			// Fade-in is tried for every non-empty key, and the fixed keys below are checked
			// independently of its result.
			if( _fadePhaseController.StartFadeIn( key ) ) {
				isStarted = true;
			}

			if (_bgFilter) {
				_bgFilter.LoadFilter(key);
			}

			// 무비
			if( key.Equals( kANI_MOVIE ) ) {
				isStarted = true;
				_info._isPlayMovie = true;
				StartCoroutine (_movie.playMovie (row.Content));
			}
			// CM 이름등록
			else if( key.Equals( kANI_REGISTNAME ) ) {
				// Only a user whose RegistName is "N" sees the popup; otherwise this branch does
				// nothing.
				if( C.GM().GameInfo.UserInfo.RegistName.Equals( "N" ) ) {
					isStarted = true;
					_registNamePop = csRegistNamePopup.showPopup(kANI_REGISTNAME, false);
					_registNamePop.evActionNameRegist += evActionNameRegist;
				}
				// 사용자 데이타에 등록 되어있으면 아무 작업도 안함.
			}
			// 오토 플레이
			else if( key.Equals( kANI_AUTOPLAY ) ) {
				// The same "N" check selects the auto-play popup; otherwise
				// delayActionSelectAutoPlay reports the stored auto-play setting after 0.2
				// seconds.
				if( C.GM().GameInfo.UserInfo.RegistName.Equals( "N" ) ) {
					isStarted = true;
					_selectAutoPlay = csSelectAutoPlay.showPopup ("SelectAutoPlay");
					_selectAutoPlay.evActionSelectAutoPlay += evActionSelectAutoPlay;
				} else {
					StartCoroutine( delayActionSelectAutoPlay() );
				}
			}
			// 상태창 온
			else if( key.Equals( kANI_STATUS_ON ) ) {
				_info.showStatus = true;
				this.evAniEnd(_info);
			}
			// 상태창 오프
			else if( key.Equals( kANI_STATUS_OFF ) ) {
				_info.showStatus = false;
				this.evAniEnd(_info);
			}
			// 스탭롤
			else if( key.Equals( kANI_STAFFROLL ) ) {
				// A second staff-roll key while a page is open is ignored. The first one hides the
				// status and reports at once, and the page's finish callback later reports again.
				if( _staffRollPage == null ) {
					_staffRollPage = csStaffRollPage.showStaffRoll();
					_staffRollPage.evActionFinishStaffRoll += evActionFinishStaffRoll;
					_info.showStatus = false;
					this.evAniEnd(_info);
					isStarted = true;
				}
			}
			else if( key.Equals( kANI_LINE_START ) ) {
				_info.isMonologLoopMode = false;
				_info.isLineMode = true;
				Line.startLine( row, dataManager, storyDatas );
			}
			else if( key.Equals( kANI_LINE_END ) ) {
				Line.endLine( row, dataManager, storyDatas );
			}
			else if( key.Equals( kANI_MONO_START ) ) {
				// Monolog start turns on loop mode and marks resources as not needed; the other
				// monolog keys below turn both off before handing the row to the monolog.
				_info.isMonologLoopMode = true;
				_info._isNotNeedLoadResources = true;
				_info.isMonologMode = true;
				Monolog.startMonolog( row, dataManager, storyDatas );
			}
			else if( key.Equals( kANI_MONO_ENDPAGE ) ) {
				skipSetRowData = true;
				_info.isMonologLoopMode = false;
				_info._isNotNeedLoadResources = false;
				Monolog.endPageMonolog( row, dataManager, storyDatas, false );
			}
			else if( key.Equals( kANI_MONO_END ) ) {
				isEndMonolog = true;
				skipSetRowData = true;
				_info._isNotNeedLoadResources = false;
				_info.isMonologLoopMode = false;
				Monolog.endMonolog( row, dataManager, storyDatas );
			}
			else if( key.Equals( kANI_MONO_LINE ) ) {
				skipSetRowData = true;
				_info.isMonologLoopMode = false;
				_info._isNotNeedLoadResources = false;
				Monolog.monoLine( row, dataManager, storyDatas );
			}
			else if( key.Equals( kANI_MONO_ENDLINE ) ) {
				isEndMonolog = true;
				skipSetRowData = true;
				_info.isMonologLoopMode = false;
				_info._isNotNeedLoadResources = false;
				Monolog.endPageMonolog( row, dataManager, storyDatas, true );
			}
		}


		// With no key, the row goes to whichever mode object already exists, line first; the
		// fields are read directly so that no instance is created here.
		if( string.IsNullOrEmpty( key ) ) {
			if( m_Line != null ) {
				Line.setRowData( row, dataManager, storyDatas );
			}
			else if( m_Monolog != null ) {
				if( !isEndMonolog ) {
					_info.isMonologLoopMode = true;
				}
				if( !skipSetRowData ) {
					_info._isNotNeedLoadResources = true;
				}

				Monolog.setRowData( row, dataManager, storyDatas );
			}
		}
		
		return isStarted;
	}
	
	csStoryMonolog m_Monolog = null;
	/// <summary>
	/// Built on first access, with callbacks for finish, next row, redraw reset and moving home;
	/// removeMonolog drops it, so the next access builds a new one.
	/// </summary>
	csStoryMonolog Monolog
	{
		get
		{
			if( m_Monolog == null )
			{
				m_Monolog = csStoryMonolog.createInstanceFromPrefab( this, new csStoryAnotherModeBase.FinishedAnotherMode(this.evFinishedMonolog),
					new csStoryAnotherModeBase.NextRowAnotherMode(this.evNextRowAnotherMode), new csStoryAnotherModeBase.NeedResetMainStoryDraws(this.evNeedResetStoryDraw),
					new csStoryAnotherModeBase.MoveHome( this.evGoToHome ) );
			}
			
			return m_Monolog;
		}
	}
	
	csStoryLine m_Line = null;
	/// <summary>
	/// Same lazy pattern as Monolog, but its finish callback is evFinishedMessenger.
	/// </summary>
	csStoryLine Line
	{
		get
		{
			if( m_Line == null )
			{
				m_Line = csStoryLine.createInstanceFromPrefab( this, new csStoryAnotherModeBase.FinishedAnotherMode(this.evFinishedMessenger),
					new csStoryAnotherModeBase.NextRowAnotherMode(this.evNextRowAnotherMode), new csStoryAnotherModeBase.NeedResetMainStoryDraws(this.evNeedResetStoryDraw),
					new csStoryAnotherModeBase.MoveHome( this.evGoToHome ) );
			}
			
			return m_Line;
		}
	}
	
	public bool startAnimationFinish( string key, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager, csStoryDataManager dataManager ) {
		bool _isMoveHome = false;
		
		return _isMoveHome;
	}
	
	/// <summary>
	/// Returns true when a fade-out starts or the forced-selection popup is shown; other keys
	/// return false.
	/// </summary>
	public bool startAnimationEnd( string key, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager, csStoryDataManager dataManager ) {
		bool result = false;

		if( !string.IsNullOrEmpty( key ) ) {
			
			if( _fadePhaseController.StartFadeOut( key ) ) {
				result = true;
			}
			else if( key.Equals( kANI_FORCE_SELET ) ) {
				string actionId = row.ActionId;

				// Choosing a stage hands its coin cost and stage id to
				// GameHandlerThief.useCoinForStory, with moveToStage and goHome each passed for
				// two of its callbacks. Cancelling the popup marks _info as going home and reports
				// it.
				csStoryMapThiefSelectLastPopup.show( actionId, storyDatas.SceneMasterId,
					new csStoryMapThiefSelectLastPopup.SelectedData( ( ThiefStageData data ) => {
						GameHandler.Proc moveToStage = new GameHandler.Proc( () => {
							GameHandlerThief.moveMainStory( csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin );
						} );
						GameHandler.Proc goHome = new GameHandler.Proc( () => {
							_info._isGoToHome = true;
							evAniEnd( _info );
						} );

						GameHandlerThief.useCoinForStory( data.NeedCoin, data.StageId, moveToStage, moveToStage, goHome, goHome, false );
					} ),
					new csStoryMapThiefSelectLastPopup.CancelPopup( () => {
						_info._isGoToHome = true;
						evAniEnd( _info );
					} ) );

				result = true;
			}
		}
		
		return result;
	}
	
	public bool isEnableAnotherStoryModeNextRowData() {
		bool result = false;

		// With no key, this is true exactly when line or monolog mode is active.
		bool dontShowLabelMode = isDontShowLabelMode();

		// 애니메이션이 라벨라인모드 인 경우.
		if( dontShowLabelMode ) {
			// Example: in line mode the Line object decides whether the next row may run; outside
			// both modes the answer is always true.
			if( _info.isLineMode ) {
				result = Line.isEnableNextRowData();
			}
			else if( _info.isMonologMode ) {
				result = Monolog.isEnableNextRowData();
			}
		}
		else {
			result = true;
		}
		
		return result;
	}
	
	public bool isDontShowLabelMode( string key = null ) {
		bool result = false;
		
		if( !string.IsNullOrEmpty( key ) ) {
			if( key.Equals( kANI_MONO_START ) ||
			   key.Equals( kANI_MONO_ENDPAGE ) ||
			   key.Equals( kANI_MONO_END ) ||
			   key.Equals( kANI_MONO_LINE ) ||
			   key.Equals( kANI_MONO_ENDLINE ) ||
			   key.Equals( kANI_LINE_START ) ||
			   key.Equals( kANI_LINE_END ) ||
			   key.Equals( kANI_MOVIE ) ) {
				result = true;
			}
		}

		// An active line or monolog mode forces true, whatever the key.
		result |= _info.isLineMode || _info.isMonologMode;
		
		return result;
	}

	public void debugResetObject()
	{
		_info.isLineMode = false;
		_info.isMonologMode = false;
		removeMonolog();
		removeMessenger();
	}
	
	/// <summary>
	/// The monolog is only hidden, whereas removeMessenger destroys the line object's GameObject.
	/// Both then drop the reference, force a garbage collection and unload unused assets.
	/// </summary>
	private void removeMonolog()
	{
		if( m_Monolog != null )
		{
			m_Monolog.HideMonolog();
		}
		
		m_Monolog = null;
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	private void removeMessenger()
	{
		if( m_Line != null )
		{
			DestroyObject( m_Line.gameObject );
		}
		
		m_Line = null;
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	//==============================================================
	public void evFadeEnd( csStoryFadePhaseController.csFadeInfo info ) {
		// A fresh info object, so earlier mode flags are not carried over; evAniEnd copies only
		// showStatus.
		csSTAniInfo ani = new csSTAniInfo();
		ani.fadeInfo = info;
		evAniEnd( ani );
	}

	public void evActionNameRegist( string firstName, string lastName ) {
		csSTAniInfo ani = new csSTAniInfo();
		ani.setRegistNameInfo( firstName, lastName );
		evAniEnd( ani );
	}

	IEnumerator delayActionSelectAutoPlay() {
		yield return new WaitForSeconds(0.2f);
		evActionSelectAutoPlay();
	}
	
	public void evActionSelectAutoPlay() {
		csSTAniInfo ani = new csSTAniInfo();
		ani.setAutoPlayInfo(C.GM().GameInfo.AutoPlay);
		evAniEnd( ani );
	}

	public void evActionFinishStaffRoll( csStaffRollPage staffRollPage ) {
		// The stored _staffRollPage is destroyed, and clearing the field lets a later staff-roll
		// key open a new page.
		Destroy( this._staffRollPage.gameObject );
		this._staffRollPage = null;

		this._info.showStatus = true;
		this._info.finishStaffRoll = true;
		
		this.evAniEnd(_info);
	}

	public void evCaptureEnd() {
		if( evFinishedCapture != null ) {
			evFinishedCapture();
		}
	}

	public void evAniEnd( csSTAniInfo info ) {
		if( evFinishedAnimation != null ) {
			// With no subscriber nothing is reported and _info stays unchanged. Otherwise the
			// current showStatus is copied into the incoming info so status visibility survives
			// new info objects, and that info becomes _info.
			info.showStatus = this._info.showStatus;
			_info = info;
			evFinishedAnimation( _info );
		}
	}



	private void evNeedResetStoryDraw()
	{
		if( evNeedReset != null )
		{
			evNeedReset();
		}
	}
	
	private void evNextRowAnotherMode()
	{
		evAniEnd( this._info );
	}
	
	
	private void evFinishedMessenger()
	{
		// The main story draw is reset only when no monolog is active.
		if( _info.isMonologMode == false )
		{
			evNeedResetStoryDraw();
		}
		
		removeMessenger();
		// Listeners receive _info with isLineMode still set; it is cleared only after the report.
		evNextRowAnotherMode();

		_info.isLineMode = false;
	}
	
	public void evFinishedMonolog()
	{
		evNeedResetStoryDraw();
		removeMonolog();
		evNextRowAnotherMode();
		// Same order as for the line: reset the draw, tear down, report, and only then clear
		// isMonologMode.
		_info.isMonologMode = false;
	}

	public void evFinishedPlayMovie() {
		evAniEnd(this._info);
	}

	public void evGoToHome() {
		this._info._isGoToHome = true;
		this.evAniEnd(this._info);
	}


	//========================================================
	public class csSTAniInfo {

		/// <summary>
		/// Result of one animation step; fadeInfo, registNameInfo and autoPlayInfo are set only by
		/// the step that produced them and stay null otherwise.
		/// </summary>
		public csStoryFadePhaseController.csFadeInfo fadeInfo = null;
		public csStorySuspectSelectPop.csSuspectSelectInfo suspectSelectInfo = null;

		public class RegistNameInfo { 
			public string firstName; 
			public string lastName; 
			public RegistNameInfo( string f, string l ) { firstName = f; lastName = l; } 
		}
		public RegistNameInfo registNameInfo = null;

		public class AutoPlayInfo { 
			public bool isAutoPlay; 
			public AutoPlayInfo( bool flag ) { isAutoPlay = flag; }
		}
		public AutoPlayInfo autoPlayInfo = null;

		public bool showStatus = true;
		public bool finishStaffRoll = false;

		internal bool isLineMode = false;
		internal bool isMonologMode = false;
		/// <summary>
		/// Loop mode and _isNotNeedLoadResources are not reset by clearData, so they persist until
		/// a line or monolog key changes them.
		/// </summary>
		internal bool isMonologLoopMode = false;
		internal bool _isNotNeedLoadResources = false;
		internal bool _isPlayMovie = false;
		internal bool _isGoToHome = false;

		public RegistNameInfo setRegistNameInfo( string f, string l ) { return registNameInfo = new RegistNameInfo( f, l ); }
		public AutoPlayInfo setAutoPlayInfo( bool flag ) { return autoPlayInfo = new AutoPlayInfo( flag ); }

		public bool isAnotherModeLoop { get { return isMonologLoopMode; } }
		public bool isAnotherMode { get { return isLineMode || isMonologMode; } }
		public bool isNotNeedLoadResources { get { return _isNotNeedLoadResources; } }
		public bool isPlayMovie { get { return _isPlayMovie; } }
		public bool IsGoToHome { get { return _isGoToHome; } }
		
		public void clearData() {
			_isGoToHome = false;

			fadeInfo = null;
			suspectSelectInfo = null;
			registNameInfo = null;
			autoPlayInfo = null;
			
			showStatus = true;
			finishStaffRoll = false;
			
			isLineMode = false;
			isMonologMode = false;

			_isPlayMovie = false;
		}
	}

}
