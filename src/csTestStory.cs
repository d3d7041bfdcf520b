/*
 * Logs the localized string for key "LT000002" at start; the three public handlers only log their
 * own names.
 */
using UnityEngine;

/// <summary>
/// ストーリー テスト
/// </summary>
public class csTestStory : MonoBehaviour {

	void Start() {

		Debug.Log( csGameManager.GetLocalString( "LT000002" ) ) ;
	}


	void OnDestroy() {
	}
	
	public void OnBackLog() {

		Debug.Log( "OnBackLog" ) ;
	}

	public void OnMemo() {

		Debug.Log( "OnMemo" ) ;
	}

	public void OnBreak() {

		Debug.Log( "OnBreak" ) ;
	}
}
