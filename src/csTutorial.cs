/*
 * Plays a tutorial as a sequence of story rows drawn by a csStoryDraw. GetTutorialWithInfo builds
 * it from a prefab and hands it a tutorial manager, a story data manager and a scene list, after
 * which Start positions the first row and requests the first advance. Each advance, whether from a
 * tap, a tutorial button, a skip or a timer, goes through updateToStory. That method checks
 * whether the current row's control type allows input, loads the next row, consumes data-only rows
 * at once, and then either starts playing text or ends the tutorial. Update runs the drawing
 * phases while text is playing, polls auto-advance timers, and advances auto-play rows. When it
 * finishes, the tutorial raises evTutorialEnd and destroys its GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static csStory;

public class csTutorial : MonoBehaviour {

	public csGameManager GM { get { return C.GM(); } }

	public delegate void TutorialEnd(csTutorial tutorial);
	public event TutorialEnd evTutorialEnd;

	/// <summary>
	/// Prefab name appended to "Prefabs/Common/" when the tutorial is loaded from resources.
	/// </summary>
	public static string kKEY_PREFAB = "Tutorial";

	private csTutorialManager _tutorialManager;
	private csStoryDataManager _storyDataManager;
	private List<SceneData> _listStoryData;

	private csStory.RowData _rowData;

	private bool _isPlayText = false;
	private bool _isSkipToSel = false;
	private bool _isSuperSkip = false; //for test

	private csStory.PLAY_PHASE _playPhase;

	private csStory.PlayType _playType = csStory.PlayType.PLAY;
	public csStory.RowData Row { get { return _rowData; } }

	public csStoryDraw Draw {
		get { return _draw; }
	}

	[SerializeField]
	private csStoryDraw _draw;
	public UIPanel Panel {
		get { return _panel; }
	}
	[SerializeField]
	private UIPanel _panel;

	public UIPanel PanelMessage {
		get { return _panelMessage; }
	}
	[SerializeField]
	private UIPanel _panelMessage;

	/// <summary>
	/// Init is called right after instantiation so the references are set before Start checks them.
	/// The two panels are placed just above the current foreground depth with the message panel on
	/// top: for example, a foreground depth of 10 gives Panel 11 and PanelMessage 12.
	/// </summary>
	public static csTutorial GetTutorialWithInfo(GameObject parent, csTutorialManager tutorialManager, csStoryDataManager storyDataManager, List<SceneData> listStoryData) {
		string prefabPath = "Prefabs/Common/" + kKEY_PREFAB;
		GameObject obj = csAssistFunc.LoadResObj(parent, prefabPath);
		csTutorial result = obj.GetComponent<csTutorial>();
		result.Init(tutorialManager, storyDataManager, listStoryData);
		int depth = csAssistFunc.getForegroundDepth();
		depth++;
		result.Panel.depth = depth;
		depth++;
		result.PanelMessage.depth = depth;
		return result;
	}

	public csTutorial(csTutorialManager tutorialManager, csStoryDataManager storyDataManager, List<SceneData> listStoryData) {
		Init(tutorialManager, storyDataManager, listStoryData);
	}

	private void Init(csTutorialManager tutorialManager, csStoryDataManager storyDataManager, List<SceneData> listStoryData) {
		_tutorialManager = tutorialManager;
		_storyDataManager = storyDataManager;
		_listStoryData = listStoryData;
	}

	/// <summary>
	/// メッセージのスピードを変更する
	/// </summary>
	/// <param name="isFast">速くするかどうか</param>
	public void setSettingMessageSpeed(bool isFast)
	{
		// The fast setting maps to 35 and the normal setting to 20, and both go to the int
		// overload, which passes them straight to the draw component.
		int speed = 0;

		if(isFast)
		{
			speed = 35;
		}
		else
		{
			speed = 20;
		}

		setSettingMessageSpeed(speed);
	}

	/// <summary>
	/// メッセージスピードを数値指定で変更する
	/// </summary>
	/// <param name="speed">数値</param>
	public void setSettingMessageSpeed(int speed)
	{
		_draw.setMessageSpeed(speed);
	}

	void Awake() {
		// Creates the row holder in Awake so that Row is non-null before Start and before any
		// touch checks run.
		_rowData = new RowData();
		_rowData.Story = null;
	}
	// Use this for initialization
	void Start () {
		// Without a game manager the tutorial stays idle: nothing is drawn and no row is loaded.
		if(GM == null) {
			return;
		}

		// These three references are set only through Init, so a tutorial placed without
		// GetTutorialWithInfo logs an error and never starts.
		if(_tutorialManager == null ||
		   _storyDataManager == null ||
		   _listStoryData == null) {
			Debug.LogError("need initial");
			return;
		}

		// The draw component gets its tutorial and data manager before positions are applied.
		// setFirstRow then positions the first row, and setPage moves on from it before the first
		// advance loads row data.
		_draw.Tutorial = this;
		_draw.Init(_storyDataManager);
		_draw.updatePositions(GM.StrMgr.TutorialData.ListUsedPosKey);
		// _bgmManager can be null here because the component is optional; playSound checks for
		// that.
		_bgmManager = gameObject.GetComponent<csStoryBgmManager>();
		_isPlayText = false;
		_rowData.setFirstRow(_listStoryData);
		setPage();
		OnUpdateToStory();
	}

	private void finishTutorial() {
		if(evTutorialEnd != null) {
			evTutorialEnd(this);
		}
		Destroy(gameObject);
	}

	public void setPage() {
		setJumpPage(null);
	}

	/// <summary>
	/// With no small ID, the current page type decides what happens: a QUIT page sets FINISH so the
	/// next accepted advance ends the tutorial, and any other page sets PLAY and moves the data
	/// pointer forward. With a small ID, the row jumps to that ID and _playType is left unchanged.
	/// </summary>
	public void setJumpPage(string smallId) {
		if(string.IsNullOrEmpty(smallId)) {
			if(C.IsTutorialDebugLog) { MyDebug.Log("csTutorial - SetPage - page = " + _rowData.Page +", idx = "+_rowData.Idx); }
			switch(_rowData.Page) {
			case csStory.PageType.QUIT:
				_isSkipToSel = false;
				_playType = csStory.PlayType.FINISH;
				break;
			case csStory.PageType.PLAY:
			default:
				_playType = csStory.PlayType.PLAY;
				_rowData.setNextDataFromSceneData ();
				break;
			}
		} else {
			_rowData.setJumpNextSmallId(smallId);
		}

	}

	public void finishTypeEffect() {
	}

	public void OnUpdateToStory() {
		updateToStory();
	}

	private bool _isUpdateToStoryFromButton = false;

	/// <summary>
	/// The master ID is read before the advance, and the flag lets a WAIT_BTN1 row accept this
	/// advance. The event name is the ID and btnEvent joined by a colon, such as "T01:ok". It is
	/// sent whether or not the advance was accepted. If the advance is refused, the flag stays set
	/// until the next accepted one clears it.
	/// </summary>
	public void OnUpdateToStoryFromButton(string btnEvent) {
		string tutorialMasterId = _tutorialManager.LoadingTutorialMasterInfo.TutorialMasterId;
		_isUpdateToStoryFromButton = true;
		OnUpdateToStory();
		if(!string.IsNullOrEmpty(btnEvent)) {
			_tutorialManager.sendBtnEvent(tutorialMasterId + ":" + btnEvent);
		}
	}

	public void updateToStory() {
		if(C.IsTutorialDebugLog) { MyDebug.Log("update To Story(csTutorial)"); }
		if(!checkUpdateEnable()) {
			return;
		}

		// An advance is refused unless the draw component reports that its type effect allows it
		// and no text play is in progress.
		if(!_draw.checkTypeEffect() || _isPlayText) {
			if(C.IsTutorialDebugLog) { MyDebug.Log("void playText return ...(csTutorial)"); }
			return;
		}

		// An accepted tap stops any running auto-advance timer and clears its flags, so a pending
		// timer cannot advance the following row.
		StopAllCoroutines();
		_waitAutoDelay = false;
		_isAutoDelayUpdateReady = false;
		UpdateToStoryCoroutine();
	}

	/// <summary>
	/// While text is playing, and on rows that block input, both taps and Update's automatic
	/// advances are refused here.
	/// </summary>
	public bool checkUpdateEnable() {
		if(_isPlayText) {
			return false;
		}
		if(!checkControllTouchEnable()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Per control type: AUTOPLAY_DISABLE_TOUCH waits until typing is done, the camera waits always
	/// pass, image, effect and background waits are blocked while the draw component reports a
	/// sprite animation, and WAIT_BTN1 passes only for a button-driven advance. Every other type
	/// passes.
	/// </summary>
	private bool checkControllTouchEnable() {
		if(Row == null) {
			Debug.Log("Row NULL!!");
			return false;
		}
		switch(Row.ControllType) {
		case csStory.ControllType.AUTOPLAY_DISABLE_TOUCH:
			if(!_draw.isTypeEffectDone()) {
				return false;
			}
			break;
		case csStory.ControllType.WAIT_CAM:
		case csStory.ControllType.WAIT_CAM_AUTOPLAY:
		case csStory.ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
			return true;
		case csStory.ControllType.WAIT_EF_F1:
		case csStory.ControllType.WAIT_EF_F2:
		case csStory.ControllType.WAIT_EF_F3:
		case csStory.ControllType.WAIT_EF_CG1:
		case csStory.ControllType.WAIT_EF_CG2:
		case csStory.ControllType.WAIT_EF_CG3:
		case csStory.ControllType.WAIT_EF_CG4:
		case csStory.ControllType.WAIT_IMG1:
		case csStory.ControllType.WAIT_IMG2:
		case csStory.ControllType.WAIT_IMG3:
		case csStory.ControllType.WAIT_IMG4:
		case csStory.ControllType.WAIT_IMG5:
		case csStory.ControllType.WAIT_IMG6:
		case csStory.ControllType.WAIT_IMG7:
		case csStory.ControllType.WAIT_EF_BG1:
		case csStory.ControllType.WAIT_EF_BG2:
		case csStory.ControllType.WAIT_IMG1_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG2_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG3_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG4_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG5_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG6_AUTOPLAY:
		case csStory.ControllType.WAIT_IMG7_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_BG1_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_BG2_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG1_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG2_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG3_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_CG4_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_F1_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_F2_AUTOPLAY:
		case csStory.ControllType.WAIT_EF_F3_AUTOPLAY:
		case csStory.ControllType.WAIT_BG1_AUTOPLAY:
		case csStory.ControllType.WAIT_BG2_AUTOPLAY:
		case csStory.ControllType.WAIT_BG1:
		case csStory.ControllType.WAIT_BG2:
			if(_draw.isAnimaationingSsSprite(Row.ControllType)) {
				return false;
			}
			break;
		case csStory.ControllType.WAIT_BTN1:
			if(!_isUpdateToStoryFromButton) {
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Clears the button flag first, so a later WAIT_BTN1 row needs a new button press. It then
	/// loads the current row and passes the user's first and last names to it.
	/// </summary>
	void UpdateToStoryCoroutine() {
		_isUpdateToStoryFromButton = false;
		_rowData.setCurrentDataFromSceneData();
		_rowData.replaceUserNameContent(GM.GameInfo.UserInfo.FirstName, GM.GameInfo.UserInfo.LastName);
		// SET_DATA rows are drawn without text and the page is advanced, once per row, until a row
		// of another type is loaded.
		while(Row.ControllType == csStory.ControllType.SET_DATA) {
			SetOnlyData();
			//ここであたらしくSetData
			_rowData.setCurrentDataFromSceneData();
		}

		// ADD_SKIP_MESSAGE_START rows are handled the same way, but their label is also drawn.
		while(Row.ControllType == csStory.ControllType.ADD_SKIP_MESSAGE_START) {
			SetOnlyData();
			Draw.drawLabel();
			//ここであたらしくSetData
			_rowData.setCurrentDataFromSceneData();
		}

		switch(_playType) {
		case csStory.PlayType.PLAY:
			playText ();
			break;
		case csStory.PlayType.FINISH:
			// _playType is set to NONE before finishing, so further advances on this object
			// neither play nor finish again.
			_playType = csStory.PlayType.NONE;

			finishTutorial();
			break;
		}
	}

	/// <summary>
	/// Runs the same draw steps as the first play phase, plus front effects and a page advance, but
	/// plays no sound or vibration and draws no label.
	/// </summary>
	private void SetOnlyData () {
		_draw.setViews ();
		_draw.drawBG ();
		_draw.drawEfBg ();
		_draw.drawCh();
		_draw.drawEfCg ();
		_draw.drawHeroine ();
		_draw.drawBtn ();
		_draw.drawEffectFront ();
		setPage();
	}


	// Draw~ は本テキストを表示する前に表示するもの
	// play ~は本テキストを表示するもの

	void playText() {
		if(C.IsTutorialDebugLog) { MyDebug.Log("void playText - start(csTutorial)");}

		// A row without data is not played, and _isPlayText stays false, so the next accepted
		// advance can try again.
		if (!_rowData.IsHaveData) {
			if(C.IsTutorialDebugLog) { MyDebug.Log("void playText - RowData isHaveData is false(csTutorial)"); }
			return;
		}

		if(_isPlayText && _playPhase == PLAY_PHASE.NONE) {
			return;
		}
		// Only marks play as started. The drawing itself happens in drawSetting, called from
		// Update.
		_isPlayText = true;
		_playPhase = PLAY_PHASE.STEP_01_PLAY_01;
	}

	void Update() {

		// drawSetting runs before the enable check, because checkUpdateEnable is false while
		// _isPlayText is set, and the phases must advance to clear it.
		if(_isPlayText) {
			drawSetting();
		}

		if(!checkUpdateEnable()) {
			return;
		}

		// Priority order: test super-skip, skip-to-selection, auto-play once typing is done, a
		// pending timer, and finally the row's own control type.
		if (_isSuperSkip) {
			skipProc();
		} else if (_isSkipToSel) {
			skipProc();
		} else if(boolAutoPlay && _draw.isTypeEffectDone()) {
			if(_waitAutoDelay) {
				// An auto-play timer is already running; advance only once it has set its ready
				// flag.
				updateToStoryForWait();
			} else {
				upateAutoToStory();
			}
		} else if(_waitAutoDelay) {
			updateToStoryForWait();
		} else {
			switch(Row.ControllType) {
			case csStory.ControllType.AUTOPLAY:
			case csStory.ControllType.AUTOPLAY_DISABLE_TOUCH:
			case csStory.ControllType.ADD_MESSAGE_DOUBT_FAIL:
				// Auto-play rows wait for typing to finish, then start a half-second timer.
				if(_draw.isTypeEffectDone()) {
					updateAutoSkip(0.5f);
				}
				break;
			case csStory.ControllType.WAIT_CAM_AUTOPLAY:
				updateAutoSkip(0.5f);
				break;
			case csStory.ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
				// NODELAY rows pass -1 instead of 0.5, so there is no half-second wait before the
				// ready flag is set.
				updateAutoSkip(-1f);
				break;
				
			case csStory.ControllType.WAIT_IMG1_AUTOPLAY:
			case csStory.ControllType.WAIT_IMG2_AUTOPLAY:
			case csStory.ControllType.WAIT_IMG3_AUTOPLAY:
			case csStory.ControllType.WAIT_IMG4_AUTOPLAY:
			case csStory.ControllType.WAIT_IMG5_AUTOPLAY:
			case csStory.ControllType.WAIT_IMG6_AUTOPLAY:
			case csStory.ControllType.WAIT_IMG7_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_BG1_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_BG2_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_CG1_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_CG2_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_CG3_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_CG4_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_F1_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_F2_AUTOPLAY:
			case csStory.ControllType.WAIT_EF_F3_AUTOPLAY:
			case csStory.ControllType.WAIT_BG1_AUTOPLAY:
			case csStory.ControllType.WAIT_BG2_AUTOPLAY:
				// Image, effect and background auto-play rows start their half-second timer only
				// after the draw component stops reporting a sprite animation.
				if (!_draw.isAnimaationingSsSprite(Row.ControllType)) {
					updateAutoSkip(0.5f);
				}
				break;
			}
		}
	}

	/// <summary>
	/// A text row takes two Update frames. STEP_01 draws the scene and recurses straight into
	/// STEP_03, which plays sound and vibration, draws the label and advances the page. On the next
	/// frame, STEP_04 clears _isPlayText, so input is accepted again.
	/// </summary>
	private void drawSetting() {
		switch(_playPhase) {
			case PLAY_PHASE.STEP_01_PLAY_01:
				_draw.setViews ();
				_draw.drawBG ();
				_draw.drawEfBg ();
				_draw.drawCh();
				_draw.drawEfCg ();
				_draw.drawHeroine ();
				_draw.drawBtn ();
				_playPhase = PLAY_PHASE.STEP_02_WAIT_CAM;
				// STEP_02 is assigned and immediately replaced, so the recursive call runs STEP_03
				// in the same frame.
				_playPhase = PLAY_PHASE.STEP_03_PLAY_02;
				drawSetting();
				break;
			case PLAY_PHASE.STEP_02_WAIT_CAM:
				_playPhase = PLAY_PHASE.STEP_03_PLAY_02;
				break;
			case PLAY_PHASE.STEP_03_PLAY_02:
				_draw.drawEffectFront ();
				playSound();
				playVibe();
				_rowData.IsNewRow = false;
				_draw.drawLabel();
				// The page is advanced after the label is drawn, so the next accepted advance
				// loads the following row.
				setPage();
				_playPhase = PLAY_PHASE.STEP_04_END;
				break;
			case PLAY_PHASE.STEP_04_END:
				_isPlayText = false;
				_playPhase = PLAY_PHASE.NONE;
				break;
		}
	}

	/// <summary>
	/// Requests an advance every frame. Requests refused by the checks in updateToStory have no
	/// effect.
	/// </summary>
	private void skipProc() {
		OnUpdateToStory();
	}

	/// <summary>
	/// Consumes the ready flag set by updateAutoToStoryDelay. The advance then goes through the
	/// normal checks in OnUpdateToStory.
	/// </summary>
	private void updateToStoryForWait() {
		if(_isAutoDelayUpdateReady) {
			_isAutoDelayUpdateReady = false;
			_waitAutoDelay = false;
			OnUpdateToStory();
		}
	}

	private bool _isAutoDelayUpdateReady = false;

	private void upateAutoToStory() {
		if(_waitAutoDelay) {
			return;
		}
		_waitAutoDelay = true;
		// The auto-play delay is the player's current auto-play speed from the game manager, in
		// seconds.
		StartCoroutine(updateAutoToStoryDelay(GM.GameInfo.CurrentAutoPlaySpeed));
	}

	private void playSound() {
		if(_bgmManager != null) {
			_bgmManager.stopSE();
			_bgmManager.playSE(_rowData.Sound);
		}
	}

	private void playVibe() {
		if(_rowData.IsVibe && GM.GameInfo.Vibe) {
			_bgmManager.playVib();
		}
	}

	private csStoryBgmManager _bgmManager;
	private bool _waitAutoDelay = false;

	private bool boolAutoPlay;

	/// <summary>
	/// _waitAutoDelay allows only one timer at a time: further calls return until the timer is
	/// consumed or cancelled by updateToStory.
	/// </summary>
	private void updateAutoSkip(float delay) {
		if(_waitAutoDelay) {
			return;
		}
		_waitAutoDelay = true;
		StartCoroutine(updateAutoToStoryDelay(delay));
	}

	/// <summary>
	/// The coroutine only sets a flag, so the advance itself happens in Update after the input
	/// checks. StopAllCoroutines in updateToStory cancels a timer that has not finished.
	/// </summary>
	private IEnumerator updateAutoToStoryDelay(float sec) {
		yield return new WaitForSeconds(sec);
		_isAutoDelayUpdateReady = true;
	}
}
