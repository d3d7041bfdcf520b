using UnityEngine;
using System.Text;

/// <summary>
/// Explains the account-move feature and opens either the move popup or the passcode registration
/// page.
/// </summary>
public class csMoveDeviceTop : csPopupComponentBase {
	const string kKEY_ALERT_IOS = "CM000111";
	const string kKEY_ALERT_ANDROID = "CM000131";

	[SerializeField] private UILabel _labelAlert = null;

	//=========================================================================
	// static function
	//=========================================================================
	/// <summary>
	/// 移行機能の説明ポップアップを表示する
	/// </summary>
	/// <returns>The popup.</returns>
	public static csMoveDeviceTop showPopup() {
		csMoveDeviceTop cls = csAssistFunc.LoadTargetProjectPrefab<csMoveDeviceTop>(C.MAINROOT(), "Common", "MoveDeviceTop");
		
		//Depthをアクティブなパネルの中の最大+1
		cls.gameObject.GetComponent<UIPanel>().depth = csAssistFunc.getForegroundDepth() + 1;
		cls.transform.localScale = new Vector3( 0.01f, 0.01f, 1.0f );
		
		return cls;
	}

	protected override void Start()
	{
		base.Start();
		
		// The Android text is always used; the iOS key is declared but not read here.
		_labelAlert.text = csGameManager.GetString (kKEY_ALERT_ANDROID);
	}

	/// <summary>
	/// Raises the move device popup button event.
	/// モーダルポップアップの機種変更者向けポップアップを開く
	/// </summary>
	public void OnMoveDevicePopup() {
		// The current popup is closed before the next one opens.
		OnBack();
		csMoveDevicePopup.showPopup(string.Empty);
	}

	/// <summary>
	/// Raises the move device page button event.
	/// 機種変更者は、新しい端末を使用できるように、ゲーム引継りとユーザID移行を行います。 のボタンイベント
	/// </summary>
	public void OnMoveDevicePage() {
		OnBack();
		csMoveDevicePage.showPopup(string.Empty);
	}

	/// <summary>
	/// Raises the close button event.
	/// 戻る
	/// </summary>
	public void OnClose() {
		OnBack();
	}
}
