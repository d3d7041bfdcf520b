/*
 * Debug popup that previews a row already played and jumps the story back to it. Each frame,
 * Update reads the slider's index, looks it up in the story's debug row list and shows that row's
 * content and index. OnJump passes the chosen row to testJumpAtRowData and closes the popup. Both
 * collaborators are found in the scene in Awake, so a csStory and a csStoryDebugSlider must
 * already exist.
 */
using UnityEngine;

//========================================
//  巻戻しポップアップ
//========================================

public class csStoryDebugRewindPopup : MonoBehaviour {

	//---------------------------------
	//  private 変数
	//---------------------------------
	private csStory _story;
	private csStoryDebugSlider _slider;

	// 表示ラベル.
	[SerializeField]private	UILabel	_label;

	// 表示するインデックスラベル.
	[SerializeField] private UILabel _labelIdx;

	//---------------------------------
	// 選択中の行データ.
	//---------------------------------
	private csStory.RowData _row;

	//---------------------------------
	//  static 関数
	//---------------------------------
	public static void show() {

		string path = "Prefabs/Story/StoryDebugRewindPopup";
		GameObject obj = (GameObject) NGUITools.AddChild(
			C.MAINROOT(),
			Resources.Load( path ) as GameObject
		);

		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		csAssistFunc.LocalTransformSetZ(obj.transform, -300.0f);
		UIPanel panel = obj.GetComponent<UIPanel>();
		// The panel depth is one above the frontmost popup so this draws on top.
		panel.depth = csPopup.getForegroundDepth() + 1;
	}

	//-----------------------------------
	//  初期化
	//-----------------------------------
	void Awake() {
		_story = GameObject.FindObjectOfType<csStory>();
		_slider = GameObject.FindObjectOfType<csStoryDebugSlider>();
	}
	//-----------------------------------
	//  更新用
	//-----------------------------------
	void Update() {

		//---------------------------------
		//  現在のスライダ位置から
		//  リストの数をもらってくる
		//---------------------------------
		var val = _slider.getNowIndex();
		// Indices at or past the played count have no row yet.
		if (val < _story._debugRowList.Count) {
			_row = _story._debugRowList[ val ];
			_label.text = _row.Content;
			_labelIdx.text = _row.Idx.ToString();
		}
		else {
			// _row keeps the last in-range row here, so OnJump still targets it.
			_label.text = "まだ再生できてません ...";
		}

	}


	//-----------------------------------
	//  バツボタン押したとき
	//-----------------------------------
	public void OnCancel() {
		DestroyObject( this.gameObject );
	}

	//-----------------------------------
	//  決定ボタン押したとき
	//-----------------------------------
	public void OnJump() {
		// Null only until Update has seen an in-range index.
		if (_row != null) {

			//---------------------------------
			//  指定行へジャンプ.
			//---------------------------------
			_story.testJumpAtRowData( _row );

			DestroyObject( this.gameObject );
		}
		else {
			Debug.Log( "ARARA ...");
		}

	}

}
