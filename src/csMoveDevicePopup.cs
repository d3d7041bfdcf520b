/*
 * Lets a user on a new device enter a transfer code and password to take over an existing account.
 * The static showPopup instantiates the MoveDevicePopup prefab under MainRoot at the shared static
 * Z position, above all active panels, and Init stores the tutorial key. Both fields are cleaned
 * every frame. OnOk validates them, writes any problem into lbAlert, and sends the code with the
 * encrypted password. On success it raises evPopupMoveDevice and shows a notice whose OK clears
 * the stored user info and moves to the login scene. It then closes with a scale-and-fade tween
 * that destroys the object.
 */
using UnityEngine;
using System.Text;

public class csMoveDevicePopup : MonoBehaviour {
	/// <summary>
	/// Regist is set by csMoveDevicePage's Init and Try by this class's Init.
	/// </summary>
	public enum MoveDeviceTypeKind : int {
		Regist = 0,
		Try,
	};
	
	public delegate void PopupMoveDevice();
	public event PopupMoveDevice evPopupMoveDevice;

	/// <summary>
	/// Upper limit that rollbackPosZ applies to posZ.
	/// </summary>
	const int defaultPosZ = -660;
	
	//=========================================================================
	// inspector
	//=========================================================================
	public UIInput inputAuthCode;
	public UIInput inputAuthPass;
	public GameObject lbAuthCode;
	public GameObject lbAuthPass;
	public UILabel labelAuthCodePlaceholder;
	public UILabel labelAuthPassPlaceholder;
	public GameObject lbAlert;
	public GameObject imgbtnCancel;
	
	//=========================================================================
	// variable
	//=========================================================================
	UIPanel _panel;
	protected string _key = null;
	protected MoveDeviceTypeKind _moveDeviceType;
	/// <summary>
	/// Static, so every instance of this class and of csMoveDevicePage shares it; createInstance
	/// here places each new popup at this Z.
	/// </summary>
	static int posZ = -630;
	const int posOffset = 30;
	
	//=========================================================================
	// static function
	//=========================================================================
	public static csMoveDevicePopup showPopup( string key ) {
		GameObject obj = getPopup();
		if ( obj != null ) {
			csMoveDevicePopup cls = obj.GetComponent<csMoveDevicePopup>();
			cls.Init(key);
		}
		
		return obj.GetComponent<csMoveDevicePopup>();
	}
	private static GameObject getPopup() {
		GameObject	goMainRoot = GameObject.FindWithTag("MainRoot");
		if ( goMainRoot == null ) {
			Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
			return null;
		}

		string	strObjPath = "Project/Thief/Prefabs/Common/MoveDevicePopup";
		
		return createInstance(goMainRoot, strObjPath);
	}
	private static GameObject createInstance( GameObject parent, string path ) {
		GameObject		oRes = ( Resources.Load( path ) as GameObject );
		GameObject		obj = NGUITools.AddChild( parent, oRes );
		obj.transform.localScale = new Vector3( 0.01f, 0.01f, 1.0f );

		csAssistFunc.LocalTransformSetZ( obj.transform, posZ );
		csAssistFunc.ScaleAnimationShow( obj );
		
		UIPanel		cpPanel = obj.GetComponent<UIPanel>();
		// One above the highest active panel depth, so the popup draws over everything open.
		cpPanel.depth = csAssistFunc.getForegroundDepth() + 1;

		return obj;
	}


	//=========================================================================
	// function
	//=========================================================================
	void Start() {
		if ( !string.IsNullOrEmpty( _key ) )
			csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.Popup, _key );

		csPopupComponentBase.addFadeBlackImg(base.gameObject);
		
		if ( inputAuthCode != null )
			inputAuthCode.value = string.Empty;

		if ( inputAuthPass != null )
			inputAuthPass.value = string.Empty;

		// Caches the panel for the closing tween; animationClose fetches it itself if it is still
		// null.
		if ( _panel == null )
			_panel = base.gameObject.GetComponent<UIPanel>();
	}
	private void Init( string key ) {
		_key = key;
		_moveDeviceType = MoveDeviceTypeKind.Try;
	}
	void OnDestory() {
		evPopupMoveDevice = null;
	}
	
	void Update() {
		// Both fields are cleaned again each frame, and each placeholder is shown only while its
		// cleaned field is empty.
		if ( inputAuthCode != null )
			inputAuthCode.text= shaveInvalidStrings( inputAuthCode.text );
		if ( inputAuthPass != null )
			inputAuthPass.text = shaveInvalidStrings( inputAuthPass.text );

		if ( labelAuthCodePlaceholder != null )
			labelAuthCodePlaceholder.gameObject.SetActive( string.IsNullOrEmpty( inputAuthCode.text ) );
		if ( labelAuthPassPlaceholder != null )
			labelAuthPassPlaceholder.gameObject.SetActive( string.IsNullOrEmpty( inputAuthPass.text ) );
	}
	
	/// <summary>
	/// Removes ASCII spaces, full-width spaces and line feeds only, so tabs and carriage returns
	/// remain. Example: " 12 34\n" becomes "1234". A null argument throws on the first Replace.
	/// </summary>
	protected string shaveInvalidStrings( string org ) {
		string str = org;
		str = str.Replace(" ", string.Empty);
		str = str.Replace("　", string.Empty);
		str = str.Replace("\n", string.Empty);
		
		return str;
	}

	/// <summary>
	/// posZ is stepped back first; the tween then runs and destroys the object when it ends.
	/// </summary>
	public virtual void OnCancel() {
		rollbackPosZ();
		this.animationClose();
	}
	public virtual void OnOk() {
		// lbAlert is cleared first so an old message does not linger. Checks stop at the first
		// failure in this order: empty password, empty code, password rejected by IsAuthCode, code
		// rejected by IsAuthCode. No length check is made here.
		string strAuthCode	= shaveInvalidStrings( inputAuthCode.text );
		string strAuthPass	= shaveInvalidStrings( inputAuthPass.text );
		
		UILabel		lbText = lbAlert.GetComponent<UILabel>();
		lbText.text = string.Empty;

		if ( string.IsNullOrEmpty( strAuthPass ) ) {
			lbText.text = csGameManager.GetString("CM000092");
			return;
		}
		if ( string.IsNullOrEmpty( strAuthCode ) ) {
			lbText.text = csGameManager.GetString("CM000091");
			return;
		}

		if ( !csAssistFunc.IsAuthCode( strAuthPass ) ) {
			lbText.text = csGameManager.GetString("CM000094");
			return;
		}
		if ( !csAssistFunc.IsAuthCode( strAuthCode ) ) {
			lbText.text = csGameManager.GetString("CM000093");
			return;
		}

		sendTryMoveDevice( strAuthCode, strAuthPass );
	}


	//=========================================================================
	// network
	//=========================================================================
	private void sendTryMoveDevice( string authCode, string authPass ) {
		// Only the password is encrypted, as UTF-8; the code is sent unchanged.
		authPass = csFileManager.EncriptString(authPass, Encoding.UTF8);

		string[]	arrParams = new string[] {
			"auth_code", authCode,
			"auth_pass", authPass,
		};
		C.GM().NetMgr.SendPacket( arrParams, csNetManager.Url_Type.UserTryMoveDevice, this.gameObject, receiveData, receiveLoginError );
	}
	/// <summary>
	/// Returns false only for an empty reply; a reply failing jsoResultCheck returns true with no
	/// message. On success the notice opens and this popup starts closing at once, while clearing
	/// the user info and moving to LOGIN wait until the notice's OK is pressed.
	/// </summary>
	private bool receiveData( csNetManager.Url_Type type, string jsonStr ) {
		if ( jsonStr == null || jsonStr.Equals(string.Empty)) return false;
		
		JSONObject jso = new JSONObject(jsonStr);
		if ( jsoUtil.jsoResultCheck( jso ) ) {
			switch ( type ) {
			case csNetManager.Url_Type.UserTryMoveDevice:
			{
				// gm is captured for the OK handler, which can run after this popup has been
				// destroyed.
				csGameManager		gm = ((csGameManager)C.GM());

				csPopup.showFitPopupOK( string.Empty, string.Empty, csGameManager.GetString ("CM000097"),
				                       delegate(string key) {
					((csGameManager)C.GM()).GameInfo.UserInfo.ClearUserInfo();
					
					gm.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData() );
				} , null
				);

				if ( evPopupMoveDevice != null )
					evPopupMoveDevice();
				this.rollbackPosZ();
				this.animationClose();
			}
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
	/// Unlike csMoveDevicePage, the server's res_message goes into lbAlert instead of a popup; an
	/// empty error returns false.
	/// </summary>
	private bool receiveLoginError( csNetManager.Url_Type type, string errorMessage ) {
		if (string.IsNullOrEmpty(errorMessage)) return false;
		
		JSONObject jso = new JSONObject(errorMessage);

		UILabel		lbText = lbAlert.GetComponent<UILabel>();
		lbText.text = jsoUtil.jsoStringRead( jso, "res_message" );
		
		return true;
	}
	
	
	//=========================================================================
	// animation
	//=========================================================================
	private void animationClose() {
		if ( _panel == null )
			_panel = base.gameObject.GetComponent<UIPanel>();

		// Tweens a value from 0 to 1 over 0.2 s with no delay and linear easing, naming evUpdate
		// for each step and evEnd for the finish, both on this object.
		iTweenManager.PlayWithHashTable( 0.0f, 1.0f, 0.2f, 0.0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, base.gameObject, "evEnd", base.gameObject );
	}
	private void evUpdate( float v ) {
		// Scale is 1.1 - v clamped to 0..1, and alpha is 1 - v. Example: v 0 gives scale 1
		// (clamped from 1.1) and alpha 1; v 0.5 gives 0.6 and 0.5; v 1 gives 0.1 and 0.
		float		f = Mathf.Clamp01( 1.1f - v );
		csAssistFunc.ScaleformSetXAndY( base.gameObject.transform, f, f );

		float		fp = 1.0f - v;
		if ( _panel != null )
			_panel.alpha = fp;
	}
	
	private void evEnd() {
		Destroy( this.gameObject );
	}
	
	private void closePopup() {
		// Destroys the popup at once, without the closing tween or the posZ step.
		Destroy( this.gameObject );
	}


	private void rollbackPosZ() {
		// Adds 30 and caps the result at -660. Example: the initial -630 becomes -600, which is
		// above -660, so it is set to -660; -660 likewise returns to -660.
		posZ += posOffset;
		if ( posZ > defaultPosZ )
			posZ = defaultPosZ;
	}
}
