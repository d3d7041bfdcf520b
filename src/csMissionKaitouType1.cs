/*
 * Answer type one screen. Start requests the user's mission and writes the returned
 * mission_content into a label. If the result check fails, a popup appears whose buttons both
 * return to home. An IMGUI BACK button at the screen's top-left corner also returns home at any
 * time.
 */
using UnityEngine;


/// <summary>
/// 解答タイプ１
/// </summary>
public class csMissionKaitouType1 : csFullSCComponentBase {

	//============================================================
	/// <summary>
	/// UILabel格納用.
	/// </summary>
	[SerializeField]
	private UILabel		_labelTEST;
	

	
	protected override void Awake() {
		base.Awake ();
		
	}

	protected override void Start ()
	{
		base.Start ();
		sendGetUserMission();
	}

	void OnGUI()
	{
		// OnGUI can run several times per frame, and the 100x100 button is redrawn on each call.
		if (GUI.Button(new Rect(0,0,100,100) ,"BACK")) {
			GM.MoveSceneHome();
		}
	}
	
	private void sendGetUserMission()
	{
		string[] p = { };
		GM.NetMgr.SendPacket(p, csNetManager.Url_Type.MissionGetMission, this.gameObject, receiveData);
	}
	
	//============================================================
	//============================================================
	//============================================================

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty response returns false. Any parsed response returns true, including the
		// failure case that shows the popup.
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		
		var jsonObj = new JSONObject(jsonStr);
		// JSON形式でのデータ受信チェック
		if (jsoUtil.jsoResultCheck(jsonObj)) {
			switch (type) {
				case csNetManager.Url_Type.MissionGetMission: {
					string content = jsoUtil.jsoStringRead(jsonObj, "res_data", "mission_content");
                    _labelTEST.text = content;
					
					break;
				}
			}
		} else {
			Debug.Log("error ...? no mission??");

			// 通信が失敗したらHOＭＥに戻る
            csPopup.showPopupOK(string.Empty, csGameManager.GetString("ER000001"), csGameManager.GetString("ER000003"),
                (string key) => { GM.MoveSceneHome(); },
                (string key) => { GM.MoveSceneHome(); }
            );
        }
		return true;
	}
}
