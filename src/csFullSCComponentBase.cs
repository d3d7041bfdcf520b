/*
 * Base class for full-screen popup components. The static helper loads a prefab under a parent and
 * applies a draw depth. Awake finds the tagged game manager and main root, can add a screen-sized
 * touch collider, and reports the opening to analytics and to two singleton managers. close
 * reports the closing, destroys the object, raises evBackPrevPage, then forces a garbage
 * collection and unloads unused assets. Subclasses override Awake and Start and call the base
 * versions.
 */
using UnityEngine;
using System;

/// <summary>
/// FULLポップアップコンポーネント
/// </summary>
public class csFullSCComponentBase : MonoBehaviour {

	//省略用
	public delegate void BackPrevPage();
	/// <summary>
	/// Raised from close after Destroy has been requested. Unity destroys at the end of the frame,
	/// so handlers still run while this object exists.
	/// </summary>
	public event BackPrevPage evBackPrevPage;

	//プレハブからの生成
	public static csFullSCComponentBase getComponentFromPrefab(string path, GameObject parent, int depth)
	{
		// シーンにプレハブから作成
		GameObject o = csAssistFunc.LoadResObj (parent, path);
		// The depth goes to a UIPanel if there is one, otherwise to a UIWidget, and is dropped if
		// neither exists. The return is null when the prefab has no csFullSCComponentBase.
		UIPanel tmp = o.GetComponent<UIPanel> ();
		if (tmp != null) {
			tmp.depth = depth;
		} else {
			UIWidget wTmp = o.GetComponent<UIWidget>();
			if(wTmp != null) {
				wTmp.depth = depth;
			}
		}
		return o.GetComponent<csFullSCComponentBase> ();
	}

	[HideInInspector]
	private csGameManager _gm = null;
	protected csGameManager GM
	{
		get
		{
			return _gm;
		}
	}
	private GameObject _mainRoot = null;
	protected GameObject MAINROOT
	{
		get
		{
			return _mainRoot;
		}
	}
	private csTopBar _topBar = null;
	protected csTopBar TOPBAR
	{
		get
		{
			return _topBar;
		}
	}
	[SerializeField] private bool _useBoxCol = true;
	
	protected virtual void Awake()
	{
		// With no GameManager-tagged object, Awake stops here. GM and MAINROOT stay null, and no
		// collider or analytics event is made, so subclass code using GM must allow for that.
		GameObject objMgr = GameObject.FindGameObjectWithTag ("GameManager");
		if(objMgr == null){
			return;
		}
		_gm = objMgr.GetComponent<csGameManager>();
		
		//メインルート直下への追加なので
		_mainRoot = GameObject.FindGameObjectWithTag ("MainRoot");
		// A missing main root also ends Awake here, after GM has already been set.
		if (_mainRoot == null) {
			return;
		}
		//生成後にBoxCollider付与
		if (_useBoxCol) {
			// Runs only when no BoxCollider exists yet. The 12000 by 12000 widget and collider,
			// placed at z = 1, catch touches over the whole screen behind the popup's own content.
			if (gameObject.GetComponent<BoxCollider> () == null) {
				UIWidget w = gameObject.AddComponent<UIWidget> ();
				w.width = 12000;
				w.height = 12000;
				w.autoResizeBoxCollider = true;
				BoxCollider col = gameObject.AddComponent<BoxCollider> ();
				col.center = new Vector3 (0, 0, 1f);
				col.size = new Vector3 (12000f, 12000f, 1f);
			}
		}
		
		if (C.IsShowComponentLifeCycleDebugLog)
			MyDebug.Log ("== POPUP COMPONENT CREATE ==. Type is = " + this.GetType ());

		// GM is non-null here because of the early return above.
		if (GM.bDebugMode || C.isDEBUGMODE) {
			Extras.sendGAEvent("GameSystem-Debug", "ShowFullPopupBase", GetType().ToString());
			Extras.sendGAScreen("DEBUG FULLPOP - " + GetType().ToString());
		} else {
			Extras.sendGAEvent("GameSystem", "ShowFullPopupBase", GetType().ToString());
			Extras.sendGAScreen("FULLPOP - " + GetType().ToString());
		}

		csTreasureDataManager tdm = SingletonMonoBehaviour<csTreasureDataManager>.ShareInstance<csTreasureDataManager>();
		if(tdm != null) {
			tdm.addEventAtDisplayName(GetType().ToString());
		}
		csAdjustManager adm = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
		if(adm != null) {
			adm.addEventAtDisplayName(GetType().ToString(), "open");
		}
	}
	protected virtual void Start(){}

	//===========================================================================================
	//---	処理
	//===========================================================================================

	//------------------------------------
	//	閉じる
	//------------------------------------
	protected virtual void close()
	{
		if (C.IsShowComponentLifeCycleDebugLog)
			MyDebug.Log ("== POPUP COMPONENT Destroy ==. Type is = " + this.GetType ());
		
		csAdjustManager adm = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
		if(adm != null) {
			adm.addEventAtDisplayName(GetType().ToString(), "close");
		}
		
		// Destroy is deferred, so evBackPrevPage runs before the object is gone. Collection and
		// asset unloading follow.
		GameObject.Destroy (this.gameObject);
		if(evBackPrevPage != null) {
			evBackPrevPage();
		}
		GC.Collect ();
		Resources.UnloadUnusedAssets ();
	}
	protected virtual void OnBack(){
		close();
	}
}
