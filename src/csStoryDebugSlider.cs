/*
 * Debug slider that limits its value to the fraction of rows already played and turns that value
 * into a row index for the rewind popup.
 */
using UnityEngine;

//========================================
//  デバッグ用 スライダクラス
//========================================

public class csStoryDebugSlider : MonoBehaviour {

	//---------------------------------
	//  private 変数
	//---------------------------------
	private csStory _story;
	private UISlider _slider;

	//-----------------------------------
	//  初期化
	//-----------------------------------
	void Awake() {
		_story = GameObject.FindObjectOfType<csStory>();
		_slider = GameObject.FindObjectOfType<UISlider>();
	}

	//-----------------------------------
	//  値の変更
	//-----------------------------------
	public void OnValueChange(float val) {

		//---------------------------------
		//  値による制御を行う.
		//---------------------------------
		var count = _story._debugRowList.Count;
		var max = _story.Row.MaxIndex;
		// Example: 30 rows played of MaxIndex 100 gives rate 0.3, so a drag to 0.5 snaps back to
		// 0.3.
		float rate = (float)count / (float)max;
		if ( val > rate ) {
			_slider.value = rate;
		}
	}

	//---------------------------------
	//  現在のインデックスを返す
	//---------------------------------
	public int getNowIndex() {

		float rate = _slider.value;
		// Example: value 0.25 with MaxIndex 100 floors to index 25.
		int ret = Mathf.FloorToInt(_story.Row.MaxIndex * rate);
		return ret;
	}
}
