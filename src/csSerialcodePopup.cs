/*
 * Shows a serial-code entry popup, sends the entered code to the server and closes itself when the
 * server accepts it. showPopup creates the instance at a tiny scale with a show animation and
 * stores the key through Init. Start then runs the tutorial check, adds the black fade image and
 * clears the input. While the popup is open, Update strips spaces and newlines from the input
 * every frame. OnOk validates the code before sendSerialCode posts it, and the reply arrives in
 * receiveData or receiveError. Closing goes through rollbackPosZ and animationClose, whose tween
 * drives evUpdate and ends in evEnd, which destroys the popup.
 */
using UnityEngine;

//----------------------------------
public class csSerialcodePopup : MonoBehaviour
{
    private const int defaultPosZ = -660;
    private const int posOffset = 30;

    //----------------------------------
    public UIInput    inputCode;
	public GameObject lbCode;
    public UILabel    labelCodePlaceholder;
 
	public GameObject lbAlert;
	
    //Query Panel
    private UIPanel   _panel;
	
    //----------------------------------
    protected string _key;

    //----------------------------------
    private static csPopup.PopupActionOk ns;
    /// <summary>
    /// Static, so the value is shared by all instances. createInstance places each popup at this Z,
    /// and rollbackPosZ moves it back toward defaultPosZ.
    /// </summary>
    private static int posZ = -630;

    //----------------------------------
    public static csSerialcodePopup showPopup(string key)
    {
        GameObject popup = getPopup();
        if (null != popup)
        {
            csSerialcodePopup cls = popup.GetComponent<csSerialcodePopup>();
            cls.Init(key);
        }

        return popup.GetComponent<csSerialcodePopup>();
    }
	
    //----------------------------------
    private static GameObject getPopup()
    {
        GameObject mainroot = GameObject.FindWithTag("MainRoot");
        if (null == mainroot)
        {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            return null;
        }

        string path = "Project/Thief/Prefabs/Common/SerialcodePopup";
        return createInstance(mainroot, path);
    }
	
    //----------------------------------
    private static GameObject createInstance(GameObject parent, string path)
    {
        GameObject inst = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        // The popup starts at 1% size so that ScaleAnimationShow can grow it into view.
        inst.transform.localScale = new Vector3(0.01f, 0.01f, 1);

        // Z 값 설정 
        csAssistFunc.LocalTransformSetZ(inst.transform, posZ);
		
        csAssistFunc.ScaleAnimationShow(inst);

        // Depth 값 설정 
        UIPanel panel = inst.GetComponent<UIPanel>();
        panel.depth = csAssistFunc.getForegroundDepth() + 1;

        return inst;
    }
	
    //----------------------------------
    void Start()
    {
        // The tutorial check runs only when a non-empty key was passed to showPopup.
        if(false == string.IsNullOrEmpty(_key))
        {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }

        csPopupComponentBase.addFadeBlackImg(this.gameObject);

        if(null != inputCode)
        {
            inputCode.value = string.Empty;
        }

        if (null == _panel)
            _panel = gameObject.GetComponent<UIPanel>();
    }
	
    //----------------------------------
    void Init(string key)
    {
        _key = key;
    }
	
    //----------------------------------
    void Update()
    {
        if(null != inputCode)
        {
            // Writing the stripped text back every frame keeps typed or pasted spaces out of the
            // field. OnOk still strips the text again before validating it.
            inputCode.text = shaveInvalidStrings(inputCode.text);
        }

        if(null != labelCodePlaceholder)
        {
            // The placeholder label is shown only while the field is empty.
            labelCodePlaceholder.gameObject.SetActive(string.IsNullOrEmpty(inputCode.text));
        }
    }
	
    //----------------------------------
    protected string shaveInvalidStrings(string org)
    {
        string shaved = org;
        // Removes ASCII spaces, ideographic spaces (U+3000) and newlines, so "AB 12\n" becomes
        // "AB12". Tabs and other whitespace are kept.
        shaved = shaved.Replace("\u0020", string.Empty );
        shaved = shaved.Replace("\u3000", string.Empty);
        shaved = shaved.Replace("\n", string.Empty);

        return shaved;
    }

    //----------------------------------
    public virtual void OnCancel()
    {
        rollbackPosZ();

        animationClose();
    }

    //----------------------------------
    public virtual void OnOk()
    {		
		string code = shaveInvalidStrings(inputCode.text);
        UILabel msg = lbAlert.GetComponent<UILabel>();
        // Clearing the alert first means an error from an earlier attempt never stays on screen
        // next to a new result.
        msg.text = string.Empty;
 
		// The checks run in order. An empty code shows the string for key CM000091, a code
		// rejected by csAssistFunc.IsAuthCode shows CM000093, and only a code that passes both
		// reaches the server.
		if ( string.IsNullOrEmpty(code) == true )
        {
            //Error Text !! 
            msg.text = csGameManager.GetString("CM000091");
        }
        else
        {
			if ( csAssistFunc.IsAuthCode(code) == false )
            {
                //Error Text !! 
                msg.text = csGameManager.GetString("CM000093");
            }
            else
            {
                //--------------------
                sendSerialCode(code);
            }
		}
	}
	
    //----------------------------------
    void sendSerialCode(string serialCode)
    {
        string[] args = { "serialcode", serialCode };

        // receiveData handles a normal reply to this request, and receiveError handles an error
        // reply.
        C.GM().NetMgr.SendPacket(args, csNetManager.Url_Type.MyTrySerialCode, gameObject, receiveData, receiveError);
	}
	
    //----------------------------------
    bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // A null or empty body returns false and leaves the popup alone. Any other body returns
        // true, even when jsoResultCheck fails and the popup stays open.
        if (null == jsonStr || jsonStr.Equals(string.Empty))
            return false;

        JSONObject jso = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(jso) == true)
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyTrySerialCode:
                    {
                        csGameManager mgr = C.GM();
                        // On success, this shows an OK popup with an empty title and message and a
                        // callback that does nothing, then moves Z back and closes this popup.
                        csPopup.showFitPopupOK(string.Empty, string.Empty, "OK", (key) => { }, null);

                        rollbackPosZ();

                        animationClose();
                    }
                    break;
            }
        }
        
        return true;
    }
	
    //----------------------------------
    bool receiveError(csNetManager.Url_Type type, string errorMessage)
    {
        if (string.IsNullOrEmpty(errorMessage))
            return false;

        JSONObject jso = new JSONObject(errorMessage);

        UILabel msg = lbAlert.GetComponent<UILabel>();
        // The error text is parsed as JSON, and its res_message value replaces the alert text. An
        // empty error message returns false and leaves the alert unchanged.
        msg.text = jsoUtil.jsoStringRead(jso, "res_message");
        
        return true;
    }
	
    //----------------------------------
    private void animationClose()
    {
        if (null == _panel)
            _panel = gameObject.GetComponent<UIPanel>();

        // Runs v from 0.0 to 1.0 over 0.2 seconds linearly, passing each step to evUpdate and
        // finishing in evEnd.
        iTweenManager.PlayWithHashTable(0.0f, 1.0f, 0.2f, 0.0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
    }
	
    //----------------------------------
    private void evUpdate(float v)
    {
        // Scale is 1.1 minus v, clamped to 0..1. It stays at 1.0 until v passes 0.1 and ends at
        // 0.1. For example, v = 0.5 gives scale 0.6 and alpha 0.5.
        float scale = Mathf.Clamp01((1.1f - v));
        csAssistFunc.ScaleformSetXAndY(gameObject.transform, scale, scale);
		
        float alpha = 1.0f - v;
        if (null != _panel)
            _panel.alpha = alpha;
    }
	
    //----------------------------------
    private void evEnd()
    {
        UnityEngine.GameObject.Destroy(gameObject);
    }

    //----------------------------------
    private void closePopup()
    {
        UnityEngine.GameObject.Destroy(gameObject);
    }

    //----------------------------------
    void rollbackPosZ()
    {
        // Adds 30, then caps the result at -660. From the starting -630, the first call gives
        // -600, which is above -660, so posZ becomes -660.
        posZ += posOffset;
        if (posZ > defaultPosZ)
            posZ = defaultPosZ;
    }
}
