/*
 * Keeps the stage data for one chapter marker and shows its season number on a label. Initialize
 * must run before MainStoryData is read, because the field stays null until then.
 */
using UnityEngine;

public class csAnotherStoryChapterItem : MonoBehaviour {
	// Inspectorで設定できる、このゲームオブジェクトのアセット
	#region Asset
	[Header("Sprites")]
	public UISprite ScrollIndicatorAsNewChapter;
	public UISprite ScrollIndicatorAsOldChapter;
	#endregion

	#region Private Field
	[SerializeField] private UILabel	label;
	private ThiefStageData	mainStoryData;
	#endregion

	#region Property
	/// <summary>
	/// メインストーリーの情報。
	/// </summary>
	/// <value>The main story data.</value>
	public ThiefStageData MainStoryData {
		
		get {
			
			return this.mainStoryData;
		}
	}
	#endregion

	#region Public Method
	/// <summary>
	/// 初期化する。
	/// </summary>
	/// <param name="mainStoryData">Main story data.</param>
	public void Initialize(ThiefStageData mainStoryData) {
		this.mainStoryData = mainStoryData;

		// The season string goes through csAssistFunc.ToInt and back to a string, so the label
		// shows the converted integer, not the raw text.
		this.label.text = csAssistFunc.ToInt(mainStoryData.SeasonIdNoStr).ToString();
	}
	#endregion
}
