using UnityEngine;

/// <summary>
/// ミッション解答画面のSwapData。
/// </summary>
public class csMissionKaitouSwapData : csSceneSwapData {

	/**
	 * ミッション解答画面のSwapData初期化。
	 */
	public csMissionKaitouSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base(prev, initType, prevInitType) {
	}
}
