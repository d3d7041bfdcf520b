/*
 * Completion page shown after returning from the bad ending, created at depth 701 so it stacks
 * above the bad-end page at 700. Start fills the info label with the current stage title, OnStory
 * asks for confirmation before loading the story-ready scene, and OnMoveHome goes straight home.
 */
using UnityEngine;

//================================================================================
//	初回専用: バットエンドから戻るの完了画面
//================================================================================

public class csFirstBadEndReturnCompletePage : csFullSCComponentBase {

	//--------------------------------------------------------------------------------
	// フィールド
	//--------------------------------------------------------------------------------

	[SerializeField] private UILabel _labelInfo;


	//--------------------------------------------------------------------------------
	// これによる生成
	//--------------------------------------------------------------------------------
	public static csFirstBadEndReturnCompletePage createFromPrefab () {

		// プレファブデータ取得.
		var get = csFullSCComponentBase.getComponentFromPrefab(
			"Prefabs/Story/FirstBadEndReturnCompletePage",	// これのプレファブのパス
			C.MAINROOT(),		// これの親のオブジェクト .
			701			// 深度の指定 .
		);

		var work = get.GetComponent<csFirstBadEndReturnCompletePage>();

		return work;
	}

	//--------------------------------------------------------------------------------
	// From MonoBehaviour class
	//--------------------------------------------------------------------------------

	protected override void Start () {
		base.Start ();

		if (_labelInfo != null) {
			// Skipped when no label is wired in the prefab.
			_labelInfo.text = GM.GameInfo.CurrentStoryInfo.StageTitle;
		}
	}



	//--------------------------------------------------------------------------------
	//  ほかのエピソードを見る
	//--------------------------------------------------------------------------------
	public void OnStory () {

		var str = csGameManager.GetLocalString("TE000003");
		// The placeholders @1s and @2s in the TE000003 text become the current stage and scene
		// numbers.
		str = str.Replace("@1s", GM.GameInfo.CurrentStoryInfo.StageNo);
		str = str.Replace("@2s", GM.GameInfo.CurrentStoryInfo.SceneNo);

		csPopup.showPopupYESNO(string.Empty, string.Empty,
			str, (string key) =>
			{
				// Runs from the first callback; the second callback passed to the popup is null.
				GM.MoveScene(
					csGameManager.SceneState.READY_STORY,
					new csSceneSwapData()
				);
			}, null,
			csGameManager.GetLocalString("TE000004") ,
			csGameManager.GetLocalString("TE000005"));
	}


	//--------------------------------------------------------------------------------
	//  他のゲームで遊ぶ
	//--------------------------------------------------------------------------------
	public void OnMoveHome () {
		GM.MoveSceneHome();
	}



}
