using System.Collections;
using UnityEngine;

/// <summary>
/// csTestTab 
/// </summary>
public class csTestTab : csSceneBase
{
	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public csTestTab()
	{
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

	}

	/// <summary>
	/// ボタンを押せる状態になるまで遅らせる
	/// </summary>
	/// <returns>The move scene.</returns>
	IEnumerator delayMoveScene()
	{
		// Waits 0.3 seconds before switching scenes, so the move happens only after the button can
		// be pressed again.
		yield return new WaitForSeconds( 0.3f );

		MoveNextScene();
	}		

	void MoveNextScene()
	{
		// 次の画面へ移動
		GM.MoveSceneNoStack( csGameManager.SceneState.STORY, new csSceneSwapData() );
	}

	/// <summary>
	/// Button handler: ignores the press unless the game manager reports that UI actions are
	/// enabled.
	/// </summary>
	public void OnTestNextScene()
	{
		//UIがクリック出来るかチェック
		if ( ! GM.checkEnableButtonAction () )
		{
			return;
		}
		
		MoveNextScene();
	}

}
