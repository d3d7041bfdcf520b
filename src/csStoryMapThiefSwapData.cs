/*
 * Holds a season ID set by setData and a side-story stage ID set separately by setFocusSide; each
 * stays null until its setter runs, and the constructor only forwards to csSceneSwapData.
 */
using UnityEngine;

/// <summary>
/// 冤罪を晴らせマップ情報SwapData
/// </summary>
public class csStoryMapThiefSwapData : csSceneSwapData {

	public string _focusSeasonId;
	private string	_focusSideStageId;		//サイドストーリーに飛ぶ時

		#region プロパティ

	public csStoryMapThiefSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base(prev, initType, prevInitType) {	}
	
	public string FocusSeasonId{
		get{ return _focusSeasonId; }
	}

	public string FocusSideStageId{
		get{ return _focusSideStageId; }
	}
	
	#endregion

	public void setData( string focusSeasonId ){
		_focusSeasonId = focusSeasonId;
	}

	public void setFocusSide( string stageId ){
		_focusSideStageId = stageId;
	}
}
