/*
 * Holds one stage ID: setData stores it, DoubtPartStageId returns it (null until set), and the
 * constructor hands the scene state and init types to csSceneSwapData.
 */
using UnityEngine;

public class csDoubtPartKaitouSwapData : csSceneSwapData {

	public string _doubtPartStageId;

	/**
	 * 容疑者の自白解答画面のSwapData初期化。
	 */
	public csDoubtPartKaitouSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base(prev, initType, prevInitType) {}

	/// <summary>
	/// 詳細データ
	/// </summary>
	public string DoubtPartStageId {
		get {
			return _doubtPartStageId;
		}
	}
	
	public void setData( string doubtPartStageId ){
		_doubtPartStageId  = doubtPartStageId;
	}
	
}
