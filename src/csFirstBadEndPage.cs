/*
 * Shows the first-time bad-ending screen and offers two exits: OnEndScene hands control to whoever
 * set evNextToEndScene, while OnReturn starts a chain of two server requests. The
 * STReturnToBranchFromBad reply arrives in receiveData, which, if the result check passes, sends
 * MyGetUserState through the same handler. That second reply refreshes the user status, opens the
 * return-complete page and then calls OnBack, so the steps must run in that order.
 */
using UnityEngine;

//================================================================================
//	初回バッドエンド画面
//================================================================================

//================================================================================
/**	初回バッドエンド画面クラス	*/
//================================================================================

public class csFirstBadEndPage : csFullSCComponentBase {

	//----------------------------------------
	//  デリゲートを分ける.
	//----------------------------------------
	public delegate void NextToEndScene();
	/// <summary>
	/// Set by the creator after createFromPrefab; only OnEndScene invokes it, and OnDestroy clears
	/// it.
	/// </summary>
	public NextToEndScene evNextToEndScene;


	//--------------------------------------------------------------------------------
	// これによる生成
	//--------------------------------------------------------------------------------
	public static csFirstBadEndPage createFromPrefab () {

		// プレファブデータ取得.
		var get = csFullSCComponentBase.getComponentFromPrefab(
			"Prefabs/Story/FirstBadEndPage",	// これのプレファブのパス
			C.MAINROOT(),		// これの親のオブジェクト .
			700			// 深度の指定 .
		);

		// The instance sits under the main root at depth 700, one below the completion page it
		// later opens.
		var work = get.GetComponent<csFirstBadEndPage>();
		return work;
	}

	//--------------------------------------------------------------------------------
	// From MonoBehaviour class
	//--------------------------------------------------------------------------------

	protected override void Awake () {
		base.Awake ();
	}

	/**	最後に呼ぶ	*/
	void OnDestroy () {
		evNextToEndScene = null;
	}


	//----------------------------------------
	//  戻るボタン
	//----------------------------------------
	public void OnReturn() {

		// パケットを呼び出す.
		this.sendReturnToBranchFromBad();
	}

	//----------------------------------------
	//  エンドシーンへ
	//----------------------------------------
	public void OnEndScene() {

		// ここで コールバックを呼ぶ.
		if (evNextToEndScene != null) {
			// Does nothing when no one has subscribed.
			evNextToEndScene();
		}		

	}
	//--------------------------------------------------------------------------------
	// データパケット送信
	//--------------------------------------------------------------------------------
	private void sendReturnToBranchFromBad() {

		// Both requests send an empty parameter array.
		string[] get = { };
		GM.NetMgr.SendPacket(
			get,
			csNetManager.Url_Type.STReturnToBranchFromBad,
			this.gameObject,
			this.receiveData
		);
	}

	//--------------------------------------------------------------------------------
	/* ユーザー状態取得 */
	//--------------------------------------------------------------------------------
	private void sendGetUserStates ( ) {
		string[] get = { };
		GM.NetMgr.SendPacket(
			get,
			csNetManager.Url_Type.MyGetUserState,
			this.gameObject,
			this.receiveData
		);
	}

	//--------------------------------------------------------------------------------
	// パケットが帰ってきたら
	//--------------------------------------------------------------------------------
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {

		//----------------------------------------
		//  ヌルは帰す.
		//----------------------------------------
		if (jsonStr == null || jsonStr.Equals(string.Empty)) {
			// A null or empty reply returns false; any other reply returns true, even when the
			// result check below fails and nothing is dispatched.
			return false;
		}


		JSONObject jso = new JSONObject( jsonStr );
		if ( jsoUtil.jsoResultCheck( jso ) == true ) {
			switch ( type ) {
			case csNetManager.Url_Type.STReturnToBranchFromBad : {
				// The return was accepted, so fresh user state is fetched before anything is
				// shown.
				this.sendGetUserStates();
				}
				break;

			case csNetManager.Url_Type.MyGetUserState : {

					// ユーザーステータス更新.
					csGameManager.jsoParsingUserStatus(jso);

					// 完成ページを出す.
					csFirstBadEndReturnCompletePage.createFromPrefab();

					// The complete page is created first so it exists before this page closes
					// through the base class.
					this.OnBack();

				}
				break;

			default :
				break;
			}
		}


		return true;
	}

}
