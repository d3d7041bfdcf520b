/*
 * Registers a transfer password for the current user's account. The static showPopup loads the
 * MoveDevicePage prefab under the object tagged MainRoot, places it above every active NGUI panel
 * and stores the tutorial key. Each frame the password field is stripped of spaces and newlines.
 * OnOk checks the password and sends it, encrypted, together with the user's stored move-device
 * id. A successful reply shows a confirmation, raises evPageMoveDevice and closes through the
 * inherited OnCancel, which also steps the static Z position shared with csMoveDevicePopup.
 */
using UnityEngine;
using System.Text;

public class csMoveDevicePage : csMoveDevicePopup {

	/// <summary>
	/// Raised once the server accepts the registration, just before the page starts closing;
	/// OnDestroy clears its subscribers.
	/// </summary>
	public delegate void PageMoveDevice();
	public event PageMoveDevice evPageMoveDevice;

	//=========================================================================
	// variable
	//=========================================================================
	private MoveDeviceTypeKind _moveDeviceType = MoveDeviceTypeKind.Regist;

	//=========================================================================
	// static function
	//=========================================================================
	public static csMoveDevicePage showPopup( string key ) {
		// getPopup returns null when no object is tagged MainRoot, and Init only runs on an
		// instance that was created.
		GameObject obj = getPopup();
		if ( obj != null ) {
			csMoveDevicePage cls = obj.GetComponent<csMoveDevicePage>();
			cls.Init(key);
		}

		return obj.GetComponent<csMoveDevicePage>();
	}
	private static GameObject getPopup() {
		GameObject	goMainRoot = GameObject.FindWithTag("MainRoot");
		if ( goMainRoot == null ) {
			Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
			return null;
		}
		
		string	strObjPath = "Project/Thief/Prefabs/Common/MoveDevicePage";
		
		return createInstance(goMainRoot, strObjPath);
	}
	/// <summary>
	/// Returns the highest depth among active UIPanels, or 0 when none is active or all depths are
	/// negative. Example: depths 3, 10 and 7 give 10, so createInstance sets the page to 11.
	/// </summary>
	public static int getForegroundDepth() {
		UIPanel[] panels = NGUITools.FindActive<UIPanel>();
		
		int depth = 0;
		foreach( UIPanel panel in panels ) {
			if ( panel.depth > depth )
				depth = panel.depth;
		}
		
		return depth;
	}
	private static GameObject createInstance( GameObject parent, string path ) {
		GameObject		oRes = ( Resources.Load( path ) as GameObject );
		GameObject		obj = NGUITools.AddChild( parent, oRes );
		// Starts at 1% scale in X and Y before ScaleAnimationShow is applied. Z is then fixed at
		// -630 instead of being taken from the shared posZ that the base popup uses.
		obj.transform.localScale = new Vector3( 0.01f, 0.01f, 1.0f );
		csAssistFunc.ScaleAnimationShow( obj );
		csAssistFunc.LocalTransformSetZ( obj.transform, -630f );
		
		UIPanel		cpPanel = obj.GetComponent<UIPanel>();
		cpPanel.depth = getForegroundDepth() + 1;

		return obj;
	}


	//=========================================================================
	// function
	//=========================================================================
	void Start() {
		if ( !string.IsNullOrEmpty( _key ) )
			csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.Popup, _key );

		csPopupComponentBase.addFadeBlackImg(base.gameObject);

		if ( inputAuthPass != null )
			inputAuthPass.value = string.Empty;

		// The label shows the user's own move-device id, put in place of the @s marker in the
		// HE000013 text.
		UILabel		lbAuthCodeText = lbAuthCode.GetComponent<UILabel>();
		lbAuthCodeText.text = csGameManager.GetString( "HE000013" ).Replace( "@s", ((csGameManager)C.GM()).GameInfo.UserInfo.GetMoveDeviceUserId() );
	}
	private void Init(string key) {
		_key = key;
		_moveDeviceType = MoveDeviceTypeKind.Regist;
	}
	void OnDestroy() {
		evPageMoveDevice = null;
	}
	
	void Update() {
		// Rewrites the input every frame, so typed or pasted spaces and newlines never stay in the
		// field. The placeholder shows only while the cleaned text is empty.
		inputAuthPass.text = shaveInvalidStrings( inputAuthPass.text );

		if ( labelAuthPassPlaceholder != null )
			labelAuthPassPlaceholder.gameObject.SetActive( string.IsNullOrEmpty( inputAuthPass.text ) );
	}
	
	public override void OnCancel() {
		base.OnCancel();
	}
	public override void OnOk() {
		// Unlike the base popup, the code sent is the logged-in user's stored id rather than user
		// input; only the password is typed here.
		string strAuthCode	= ((csGameManager)C.GM()).GameInfo.UserInfo.GetMoveDeviceUserId();
		string strAuthPass	= shaveInvalidStrings( inputAuthPass.text );

		if ( lbAlert != null ) {
			UILabel		lbText = lbAlert.GetComponent<UILabel>();
			lbText.text = string.Empty;
		}

		// Checks run in this order and stop at the first failure, each one reporting through an OK
		// popup: empty, rejected by IsAuthCode, then length other than 4. Example: a 5-character
		// value that passes IsAuthCode is still refused by the length check.
		if ( string.IsNullOrEmpty( strAuthPass ) ) {
			csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("CM000092"), delegate(string key) { }, null);
			return;
		}

		if ( !csAssistFunc.IsAuthCode( strAuthPass ) ) {
			csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("CM000094"), delegate(string key) { }, null);
			return;
		}

		if ( strAuthPass.Length != 4 ) {
			csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("CM000095"), delegate(string key) { }, null);
			return;
		}
		
		sendRegistMoveDevice( strAuthCode, strAuthPass );
	}
	
	
	//=========================================================================
	// network
	//=========================================================================
	private void sendRegistMoveDevice( string authCode, string authPass ) {
		// Only the password goes through EncriptString as UTF-8; the code is sent as it is. The
		// parameter array alternates names and values.
		authPass = csFileManager.EncriptString(authPass, Encoding.UTF8);
		
		string[]	arrParams = new string[] {
			"auth_code", authCode,
			"auth_pass", authPass,
		};
		C.GM().NetMgr.SendPacket( arrParams, csNetManager.Url_Type.MyRegistMoveDevice, this.gameObject, receiveData, receiveLoginError );
	}
	/// <summary>
	/// Returns false only for a null or empty reply. A reply that fails jsoResultCheck still
	/// returns true and shows nothing.
	/// </summary>
	private bool receiveData( csNetManager.Url_Type type, string jsonStr ) {
		//モバイルログインサーバからのデータ受け取り
		if ( jsonStr == null || jsonStr.Equals(string.Empty)) return false;
		
		JSONObject jso = new JSONObject(jsonStr);
		if ( jsoUtil.jsoResultCheck( jso ) ) {
			switch ( type ) {
			case csNetManager.Url_Type.MyRegistMoveDevice:
				csPopup.showPopup( ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString( "CM000096" ) );

				if ( evPageMoveDevice != null )
					evPageMoveDevice();
				// The base OnCancel steps the shared posZ back, then plays the fade-out tween that
				// destroys this object.
				OnCancel();
				break;
			default:
				break;
			}
		} else {
			//エラー
		}
		return true;
		
	}
	/// <summary>
	/// Parses the error text as JSON and shows its res_message in an OK popup; an empty message
	/// returns false.
	/// </summary>
	private bool receiveLoginError(csNetManager.Url_Type type, string errorMessage) {
		if (string.IsNullOrEmpty(errorMessage)) return false;
		
		JSONObject	jso = new JSONObject(errorMessage);

		csPopup.showPopupOK(string.Empty, string.Empty,
		                    jsoUtil.jsoStringRead( jso, "res_message" ),
		                    delegate(string key) { }, null);

		return true;
	}
}
