/*
 * Suspect selection popup driven by story animation keys. The PS_OP key fills the grid with one
 * item per suspect and shows the contents without allowing selection. The PS_CL key, at animation
 * finish, opens the popup if needed, enables selection and lifts both panels to the front depths.
 * Tapping an item while selection is on hides the popup, destroys the items, drops the panel
 * depths back to 250 and raises evAniEnd with the suspect id, link and character number. A tap
 * does nothing if no one has subscribed to evAniEnd, so the popup stays open.
 */
using UnityEngine;
using System.Collections.Generic;

//================================================================================
//	容疑事実選択ポップアップ
//================================================================================

public class csStorySuspectSelectPop : MonoBehaviour {

//--------------------------------------------------------------------------------
//	各種宣言
//--------------------------------------------------------------------------------

	public delegate void AniEnd(csStoryAnimation.csSTAniInfo info);		// アニメ終了通知.
	/// <summary>
	/// Carries the chosen suspect back to the story animation.
	/// </summary>
	public event AniEnd evAniEnd;

	//----	----	----	----	----	----	----	----	----	----
	/**	選択結果通知用	*/
	//----	----	----	----	----	----	----	----	----	----
	public class csSuspectSelectInfo {
		public string suspectId;
		public string link;
		public string charNo;
	}
	//============================================================
	public const string kKEY_OPEN = "PS_OP";
	public const string kKEY_CLOSE = "PS_CL";
	/// <summary>
	/// Main panel depth while selectable; the scroll panel always sits one above its main panel.
	/// </summary>
	public const int kDEPTH_OP = 500;
	public const int kDEPTH_CL = 250;
	//============================================================
	[SerializeField]private	GameObject	_contents;
	[SerializeField]private UIPanel _mainPanel = null;
	[SerializeField]private UIPanel _scrollPanel = null;
	[SerializeField]private UIScrollView _scrollView;
	[SerializeField]private UIGrid _grid;
	//----
	[SerializeField]private UILabel _labelName;
	[SerializeField]private UILabel _labelMemo;
	//----
	private bool _isVisible = false;
	private bool _isSelectOn = false;
	/// <summary>
	/// The defaults stand when the list is empty, since setList overwrites them only when a suspect
	/// id was seen.
	/// </summary>
	private int _playSuspectCnt;
	private int _suspectLimit = 3;
	private int _suspectMaxCnt = 6;
	

	//--------------------------------------------------------------------------------
	/**	Prefab からの新規生成	*/
	//--------------------------------------------------------------------------------
	public static csStorySuspectSelectPop createFromPrefab( GameObject parent ) {
		string ass = "Prefabs/Story/Animation/StorySuspectSelect";
		GameObject go = csAssistFunc.LoadResObj( parent, ass );
		csStorySuspectSelectPop pi = go.GetComponent<csStorySuspectSelectPop>();
		return( pi );
	}
	//--------------------------------------------------------------------------------
	/**	初期処理	*/
	//--------------------------------------------------------------------------------
	void Awake () {
		// Hidden from creation; with no grid children yet, this only sets the depths and flags.
		setPopActive(false);
		_labelName.text = string.Empty;
	}

	//--------------------------------------------------------------------------------
	/**	指定データを反映をセット */
	//--------------------------------------------------------------------------------
	public bool startAnimationStart ( string animationStr, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager ) {
		bool ret = false;
		if ( animationStr.Equals(kKEY_OPEN) == true ) {
			
			// setList expects the story data and save manager to be the detect subclasses.
			csStoryDatasDetect nkData = storyDatas as csStoryDatasDetect;
			this.setList(nkData, saveManager as csStorySaveManagerDetect);
			this.openSelectPanel(string.Empty, string.Empty);
		}
		// Always reports false.
		return ret;
	}
	//--------------------------------------------------------------------------------
	/**	アニメアイベント再生	*/
	//--------------------------------------------------------------------------------
	public bool startAnimationFinish ( string animationStr, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager ) {
		bool ret = false;
		
		if ( animationStr.Equals(kKEY_CLOSE) == true ) {
			// Handles a close that arrives without a preceding open, so the list is built before
			// selection is enabled.
			if (this._isVisible == false) {
				startAnimationStart( kKEY_OPEN, row, storyDatas, saveManager);
			}
			this.setEnableSelectBtn();
			ret = true;
		}
		return ret;
	}
	//--------------------------------------------------------------------------------
	/**	アニメ終了	*/
	//--------------------------------------------------------------------------------
	public bool startAnimationEnd ( string animationStr, csStory.RowData row, csStoryDatas storyDatas, csStorySaveManager saveManager ) {
		bool ret = false;
		// ここは何もしない.
		return ret;
	}
	//--------------------------------------------------------------------------------
	/**	リスト設定	*/
	//--------------------------------------------------------------------------------
	public void setList(csStoryDatasDetect nakataData, csStorySaveManagerDetect saveMgrDetect) {

		List<SuspectData> sList = nakataData.ListSuspectData;
		string sid = string.Empty;
		foreach(SuspectData data in sList) {
			this.addItems(data);
			// After the loop, sid is the last suspect's id, which selects the master data and play
			// counts below.
			sid = data.SuspectId;
		}

		_scrollView.ResetPosition();
		if (string.IsNullOrEmpty(sid) == false) {
			SuspectMasterData d = nakataData.getSuspectMasterData(sid);
			_playSuspectCnt = saveMgrDetect.getSuspectPlayCnt(sid);
			_suspectLimit = d.Limit;
			_suspectMaxCnt = saveMgrDetect.getSuspectPlayCnt(sid);
		}
	}

	//--------------------------------------------------------------------------------
	/**	パネルイベント	*/
	//--------------------------------------------------------------------------------
	private void evTouchSioriItem( SuspectData data ) {

		// Taps before PS_CL, or after the popup is hidden, are ignored.
		if (this._isSelectOn == false) {
			return;
		}

		this.sendTest(data.SuspectId, data.CharNo.ToString(), data.Link);
	}

	//--------------------------------------------------------------------------------
	/**	パネル表示・非表示	*/
	//--------------------------------------------------------------------------------
	private void setPopActive(bool flag) {
		this._contents.SetActive(flag);
		this._isVisible = flag;
		if (flag == false) {
			BetterList<Transform> childList = _grid.GetChildList();
			// Every item is removed and destroyed, and the grid is flagged to reposition.
			foreach(Transform trans in childList) {
				_grid.RemoveChild(trans);
				Debug.Log(trans.gameObject.name);
				Destroy(trans.gameObject);
				_grid.repositionNow = true;
			}
			this._isSelectOn = false;

			_mainPanel.depth = kDEPTH_CL;
			// One above the main panel, matching the open depths.
			_scrollPanel.depth = 250 + 1;
		}
	}
	//選択パネル表示
	private void openSelectPanel(string name, string relation) {
		setPopActive(true);
	}

	//選択ボタン有効化
	private void setEnableSelectBtn() {
		this._isSelectOn = true;

		_mainPanel.depth = kDEPTH_OP;
		_scrollPanel.depth = 500 + 1;
	}

	//=============================================================================
	/**	容疑者選択ポップアップ閉じる	*/
	//=============================================================================
	private void closeSuspectSelect () {
		this._contents.SetActive( false );
	}

	//--------------------------------------------------------------------------------
	/**	リストアイテム追加	*/
	//--------------------------------------------------------------------------------
	private void addItems( SuspectData data) {

		string ass = "Prefabs/Story/Animation/StorySuspectSelectItem";
		// Each item is parented to this popup and then moved into the grid.
		GameObject go = csAssistFunc.LoadResObj( gameObject, ass );
		_grid.AddChild(go.transform);
		csStorySuspectSelectItem comp = go.GetComponent<csStorySuspectSelectItem>();
		// Subscribed before Init so the handler is in place once the item holds its data.
		comp.evTouchItem += evTouchSioriItem;
		comp.Init(data);
	}


	private void sendTest(string suspectId, string charNo, string link) {
		if ( evAniEnd != null ) {
			// Hiding first clears the list and turns selection off, so a second tap cannot fire
			// again.
			setPopActive(false);
			csStoryAnimation.csSTAniInfo get = new csStoryAnimation.csSTAniInfo();
			get.suspectSelectInfo = new csSuspectSelectInfo();
			get.suspectSelectInfo.suspectId = suspectId;
			get.suspectSelectInfo.link = link;
			get.suspectSelectInfo.charNo =  charNo;
			evAniEnd( get );
		}
	}
}
