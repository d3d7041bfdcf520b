/*
 * Builds NGUI message popups through static show methods and routes button presses back to the
 * caller. A show call finds the object tagged MainRoot and instantiates the normal, large or
 * scroll prefab under it at the shared depth posZ. It puts the popup's panel above every active
 * panel, then fills in the title, message, buttons, key, callbacks and button captions before
 * Unity calls Start. Start supplies default captions, adds the dark backdrop and sends tutorial
 * and analytics events. Each button handler logs the tap, invokes its callback with the key,
 * shifts posZ and plays a shrink-and-fade tween that ends by destroying the popup.
 */
using UnityEngine;

public class csPopup : MonoBehaviour
{   
    public GameObject lbTitle;
    public GameObject lbMessage;
    public UIScrollView scrollView;
    public GameObject imgbtnNo;
    public GameObject imgbtnYes;
    public GameObject imgbtnOk;
    public UILabel _btnNo;
    public UILabel _btnYes;
    public UILabel _btnOk;
    
    /// <summary>
    /// Shared by all csPopup instances. Every new popup is placed at this local Z, and rollbackPosZ
    /// moves it by posOffset on each close, capping it at defaultPosZ. Example: from -630, a first
    /// close gives -600, which is above -660 and so becomes -660.
    /// </summary>
    private static int posZ = -630;

    private const int defaultPosZ = -660;       // 奥行きの最初の位置
    private const int posOffset = 30;           // ポップアップ重なったときにずれて積み重なっていくように

    private UIPanel popupPanel;
    private ePOPUP_TYPE _type;
    private enum ePOPUP_SIZE {
        NORMAL,
        LARGE,
        SCROLL, 
    };
    private ePOPUP_SIZE _size;
    /// <summary>
    /// Passed to every callback and used as the tutorial trigger. Popups shown without a key keep
    /// string.Empty and skip the tutorial check.
    /// </summary>
    private string _key;
    /// <summary>
    /// Custom captions. Null or empty ones are replaced in Start with localized defaults.
    /// </summary>
    private string _strYes;
    private string _strNo;
    private string _strOk;

    public string PopKey { get { return _key; } }


    public delegate void PopupActionYes(string key);

    public delegate void PopupActionNo(string key);

    public delegate void PopupActionOk(string key);

    public delegate void PopupActionBack(string key);

    public event PopupActionYes evActionYes;
    public event PopupActionNo evActionNo;
    public event PopupActionOk evActionOk;
    public event PopupActionBack evActionBack;


    public static GameObject showFitPopup(ePOPUP_TYPE type, string title, string message)
    {
        return showPopup(type, fitSizeType(message), title, message);
    }

    /// <summary>
    /// メッセージに合うサイズの種類を返す（現在は常にNORMAL）
    /// </summary>
    /// <returns>The size type.</returns>
    /// <param name="text">Text.</param>
    private static ePOPUP_SIZE fitSizeType(string text){
        return ePOPUP_SIZE.NORMAL;
    }

    private static GameObject showPopup(ePOPUP_TYPE type, ePOPUP_SIZE size, string title, string message) {
        // Returns null, creating nothing, when no MainRoot object exists, so callers receive null.
        GameObject popup = getPopup(size);
        if (popup != null) {
            csPopup script = popup.GetComponent<csPopup>();
            // The key starts empty here; the keyed show methods overwrite it afterwards through
            // InitKey.
            script.Init(type, size, string.Empty, title, message);
        }
        return popup;
    }

    public static GameObject showPopup(ePOPUP_TYPE type, string title, string message) {  
        return showPopup(type, ePOPUP_SIZE.NORMAL, title, message);
    }

    public static GameObject showPopupL(ePOPUP_TYPE type, string title, string message) {
        return showPopup(type, ePOPUP_SIZE.LARGE, title, message);
    }

    public static GameObject showPopupLScroll(ePOPUP_TYPE type, string title, string message) {
        return showPopup(type, ePOPUP_SIZE.SCROLL, title, message);
    }

    public static GameObject showPopupOK(string key, string title, string message, PopupActionOk actionOk, string strOk = null) {
        return showPopupOK(key, title, message, actionOk, null, strOk);
    }

    public static GameObject showPopupOK(string key, string title, string message, PopupActionOk actionOk, PopupActionBack actionBack, string strOk = null) {
        // Init, InitKey, InitAction and InitBtnStr all run in the same call that instantiated the
        // popup, so Start, which Unity calls later, already sees the key and any custom caption.
        GameObject obj = showPopup(ePOPUP_TYPE.OK, title, message);
        if(obj != null) {
            csPopup script = obj.GetComponent<csPopup>();
            script.InitKey(key);
            // Only the OK and back callbacks are attached; the Yes and No events stay empty.
            script.InitAction(null, null, actionOk, actionBack);
			script.InitBtnStr(null, null, strOk);
        }
        return obj;
    }

    public static GameObject showFitPopupOK(string key, string title, string message, PopupActionOk actionOk, string strOk = null) {
        return showFitPopupOK(key, title, message, actionOk, null, strOk);
    }

    public static GameObject showFitPopupOK(string key, string title, string message, PopupActionOk actionOk, PopupActionBack actionBack, string strOk = null) {
        GameObject obj = showFitPopup(ePOPUP_TYPE.OK, title, message);
        if(obj != null) {
            csPopup script = obj.GetComponent<csPopup>();
            script.InitKey(key);
            script.InitAction(null, null, actionOk, actionBack);
			script.InitBtnStr(null, null, strOk);
        }
        return obj;
    }

    public static GameObject showPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, string strYes = null, string strNo = null) {
        return showPopupYESNO(key, title, message, actionYes, actionNO, null, strYes, strNo);
    }

    public static GameObject showPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, PopupActionBack actionBack, string strYes, string strNo) {
        GameObject obj = showPopup(ePOPUP_TYPE.YESNO, title, message);
        if(obj != null) {
            csPopup script = obj.GetComponent<csPopup>();
            script.InitKey(key);
            script.InitAction(actionYes, actionNO, null, actionBack);
			script.InitBtnStr(strYes, strNo, null);
		}
		return obj;
	}

	public static GameObject showFitPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, string strYes = null, string strNo = null) {
		return showFitPopupYESNO(key, title, message, actionYes, actionNO, null, strYes, strNo);
	}

	public static GameObject showFitPopupYESNO(string key, string title, string message, PopupActionYes actionYes, PopupActionNo actionNO, PopupActionBack actionBack, string strYes, string strNo) {
		GameObject obj = showFitPopup(ePOPUP_TYPE.YESNO, title, message);
		if(obj != null) {
			csPopup script = obj.GetComponent<csPopup>();
			script.InitKey(key);
			script.InitAction(actionYes, actionNO, null, actionBack);
			script.InitBtnStr(strYes, strNo, null);
		}
		return obj;
	}

	private static GameObject getPopup(ePOPUP_SIZE size) {

		// Popups are parented to the object tagged MainRoot; without it nothing is created.
		GameObject mainPanel = GameObject.FindWithTag("MainRoot");
		if (mainPanel == null) {
			Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            // Tagをつけ忘れていないか確認すること
    		return null;        
        }
        
        // LARGE and SCROLL each pick their own prefab; NORMAL and any other size use the default
        // one.
        if (size == ePOPUP_SIZE.LARGE)
        {     
            return createInstanceL(mainPanel);
        }
        else if (size == ePOPUP_SIZE.SCROLL)
        {     
            return createInstanceLScroll(mainPanel);
        }

		return createInstance(mainPanel);
	}

	/// <summary>
	/// Gets the foreground depth.
	/// </summary>
	/// <returns>The foreground depth.</returns>
	public static int getForegroundDepth()
	{
		// Highest depth among active NGUI panels, or 0 if there are none or all are negative.
		// createInstance adds 1 so the popup draws above them.
		UIPanel[] panels = NGUITools.FindActive<UIPanel>();
		int maxDepth = 0;
		foreach (UIPanel panel in panels) {
			if (panel.depth > maxDepth) {
				maxDepth = panel.depth;
			}
		}
		return maxDepth;
	}

	private static GameObject createInstance(GameObject parent,string path)
	{
		GameObject prefab = Resources.Load(path) as GameObject;

		GameObject obj = NGUITools.AddChild(parent, prefab);

		// Starts at 1% scale on X and Y before the show animation runs.
		obj.transform.localScale = new Vector3( 0.01f, 0.01f, 1 );
        // Every popup opened before a close gets the same Z, since only rollbackPosZ changes posZ.
        csAssistFunc.LocalTransformSetZ(obj.transform, posZ);

		//アニメーション
        csAssistFunc.ScaleAnimationShow(obj);

		//UIPanel
        UIPanel panel = obj.GetComponent<UIPanel>();
		//一番手前に出す
		panel.depth = getForegroundDepth() + 1;

		csPopup script = obj.GetComponent<csPopup>();
		// Kept so the close animation can fade this panel's alpha.
		script.popupPanel = panel;

		return obj;
	}

	private static GameObject createInstance(GameObject parent)
	{
		string path = string.Empty;
        path = "Project/Thief/Prefabs/Common/Popup";

        return createInstance(parent, path);
    }
    
    private static GameObject createInstanceL(GameObject parent)
    {
        string path = string.Empty;
        path = "Project/Thief/Prefabs/Common/PopupL";

        return createInstance(parent, path);
    }

    private static GameObject createInstanceLScroll(GameObject parent)
    {
        string path = string.Empty;
        path = "Project/Thief/Prefabs/Common/PopupLScroll";

        return createInstance(parent, path);
    }

	void Start() {

        // Defaults are chosen in Start rather than Init, so a caption set by InitBtnStr after Init
        // still wins. All three labels are written even if their buttons are inactive.
        if (string.IsNullOrEmpty(_strNo))
        {
			_strNo = csGameManager.GetLocalString("ER000005"); 
        }
        if (string.IsNullOrEmpty(_strOk))
        {
			_strOk = csGameManager.GetLocalString("ER000003"); 
        }
        if (string.IsNullOrEmpty(_strYes))
        {
			_strYes = csGameManager.GetLocalString("ER000004"); 
        }
		_btnNo.text = _strNo;
		_btnYes.text = _strYes;
		_btnOk.text = _strOk;

        // When a scroll view is assigned, its panel is put one depth above the popup's panel and
        // the view is reset to its starting position.
        if (scrollView != null) {
            // デフォルトスクロールバー制御コンポーネントの補正
            UIPanel scrollBarPanel = scrollView.gameObject.GetComponent<UIPanel>();
            if (scrollBarPanel != null) {
                UIPanel popupPanel = gameObject.GetComponent<UIPanel>();
                scrollBarPanel.depth = popupPanel.depth + 1;
            }
            scrollView.ResetPosition();
        }

        // 背後のブロック生成
        csPopupComponentBase.addFadeBlackImg(gameObject);

        // 起動チュートリアルのチェック
        if (!string.IsNullOrEmpty(_key)) {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }

        // Both analytics managers receive this class name and the message text shown, or null if
        // the message object has no UILabel.
        csTreasureDataManager treasureDataManager = SingletonMonoBehaviour<csTreasureDataManager>.ShareInstance<csTreasureDataManager>();
        // 現在開いているポップアップの中にあるメッセージを取ってきて送るよ。
        UILabel popupPanelInLabel = lbMessage.GetComponent<UILabel>();
        if(treasureDataManager != null)
        {
            treasureDataManager.addEventAtDisplayName(this.GetType().ToString(), popupPanelInLabel != null ? popupPanelInLabel.text : null);
        }
         csAdjustManager adjustManager = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if(adjustManager != null)
        {
            adjustManager.addEventAtDisplayName(this.GetType().ToString() , popupPanelInLabel != null ? popupPanelInLabel.text : null );
        }
    }

    private void InitKey(string key) {
        _key = key;
    }

    /// <summary>
    /// Shows only the OK button for OK, and both Yes and No for YESNO; any other type activates no
    /// button here.
    /// </summary>
    private void InitType(ePOPUP_TYPE type, ePOPUP_SIZE size, string key) {

        _type = type;
        _size = size;
        _key = key;

        if (_type == ePOPUP_TYPE.OK) imgbtnOk.SetActive(true);
        else if (_type == ePOPUP_TYPE.YESNO) {
            imgbtnNo.SetActive(true);
            imgbtnYes.SetActive(true);
        }
    }

    private void Init(ePOPUP_TYPE type, ePOPUP_SIZE size, string key, string title, string message) {

        InitType(type, size, key);
        
        //------
        // TITLE
        //------
        UILabel lbTitleComp;
        // With a title, the title label is switched on and filled. Without one, the title label is
        // left as it is and the message is moved instead.
        if (!string.IsNullOrEmpty(title))
        {
            //ラベル
            lbTitle.SetActive(true);
            lbTitleComp = lbTitle.GetComponent<UILabel>();
            lbTitleComp.text = title;
        }

        //------
        // MESSAGE
        //------
        lbMessage.SetActive(true);
        UILabel lbMessageComp = lbMessage.GetComponent<UILabel>();

        if (!string.IsNullOrEmpty(message))
        {
            // The token @n in the text becomes a newline; null or empty messages are written
            // unchanged.
            message = message.Replace("@n", "\n");
        }
        lbMessageComp.text = message;

        if (string.IsNullOrEmpty(title))
        {
            // タイトルなしの場合のオフセット
            float beforePosY = lbMessage.transform.localPosition.y;

            // Moves the message 10% of the way toward the title position, keeping its X, then
            // grows its height by the title label's height plus three times the vertical shift.
            // Example: message at y 0 and title at y 100 gives y 10, a shift of 10, so the height
            // grows by titleHeight + 30.
            Vector3 msgOffset = Vector3.Lerp(lbMessage.transform.localPosition, lbTitle.transform.localPosition, 0.1f);
            msgOffset.x = lbMessage.transform.localPosition.x;

            lbMessage.transform.localPosition = msgOffset;

            // メッセージ表示領域を広げておく
            float msgDisplaceFactor = Mathf.Abs(beforePosY - lbMessage.transform.localPosition.y) * 3;
            lbMessageComp.height += Mathf.RoundToInt(lbTitle.GetComponent<UILabel>().height + msgDisplaceFactor);

        }
    }

	private void InitBtnStr(string strYes, string strNo, string strOk) {
		_strNo = strNo;
		_strYes = strYes;
		_strOk = strOk;
	}

    /// <summary>
    /// Adds to the events rather than replacing them, so handlers already subscribed remain; null
    /// arguments are skipped.
    /// </summary>
    private void InitAction(PopupActionYes actionYes, PopupActionNo actionNO, PopupActionOk actionOk, PopupActionBack actionBack) {

        if (actionYes != null) evActionYes += actionYes;
        if (actionNO != null) evActionNo += actionNO;
        if (actionOk != null) evActionOk += actionOk;
        if (actionBack != null) evActionBack += actionBack;
    }

    void OnDestory() {

        evActionYes = null;
        evActionNo = null;
        evActionOk = null;
        evActionBack = null;
    }

    public void SetMessage(string message)
    {
        lbMessage.SetActive(true);
        UILabel lbMessageComp = lbMessage.GetComponent<UILabel>();

        if (!string.IsNullOrEmpty(message))
        {
            message = message.Replace("@n", "\n");
        }
        lbMessageComp.text = message;
    }

//--------------------
// BUTTON
//--------------------
    public void OnOk() {
        csAdjustManager adjustManager = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if(adjustManager != null)
        {
            // このクラス名と、タップされたボタンの種類を送る。
            adjustManager.addEventAtButtonTap(
                this.GetType().ToString() ,
                csAdjustManager.EventTapName.ok,
                null
                );               
        } 
        // The callback runs before the close animation starts, so the popup still exists and the
        // caller receives the key given at creation.
        if (this.evActionOk != null) 
        {
            evActionOk(this._key);
        }
        rollbackPosZ();
        animationClose();
    }

    public void OnYes() {
        
        csAdjustManager adjustManager = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if(adjustManager != null)
        {
            adjustManager.addEventAtButtonTap(
				this.GetType().ToString() ,
                csAdjustManager.EventTapName.yes,
                null
                );               
        } 

        // Same order as OnOk: log the tap, call back with the key, shift the depth, then close.
        if (this.evActionYes != null) evActionYes(this._key);
        rollbackPosZ();
        animationClose();
    }

    public void OnNo() {

        csAdjustManager adjustManager = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if(adjustManager != null)
        {
            adjustManager.addEventAtButtonTap(
                this.GetType().ToString() ,
                csAdjustManager.EventTapName.no,
                null
                );               
        } 

        if(this.evActionNo != null) 
        {
            evActionNo(this._key);
        }
        rollbackPosZ();
        animationClose();
    }

    public void OnBack()
    {
        csAdjustManager adjustManager = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if(adjustManager != null)
        {
            adjustManager.addEventAtButtonTap(
                this.GetType().ToString() ,
                csAdjustManager.EventTapName.close,
                null
                );               
        } 
        // Back notifies only its own callback; the OK, Yes and No callbacks are not invoked.
        if(this.evActionBack != null) 
        {
            evActionBack(this._key);
        }
        rollbackPosZ();
        animationClose();
    }


    /// <summary> 奥行きをデフォルトに戻してポップアップの奥行き位置を補正する </summary>
    private void rollbackPosZ()
    {
        posZ += posOffset;
        if (posZ > defaultPosZ) {
            posZ = defaultPosZ;
        }
    }

    //--------------------
    // アニメーション
    //--------------------
    private void animationClose() {

        // Re-read here so the fade has a panel even if popupPanel was never assigned.
        popupPanel = gameObject.GetComponent<UIPanel>();
        // Runs a linear tween from 0 to 1 whose updates go to evUpdate and whose end calls evEnd,
        // which destroys the popup.
        iTweenManager.PlayWithHashTable(0, 1, 0.2f, 0.0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
    }

    void evUpdate(float v) {

        // Scale stays 1 while v is below 0.1, then shrinks linearly to 0.1 at v = 1, while alpha
        // falls from 1 to 0 across the whole tween. Example: at v = 0.5, scale is 0.6 and alpha is
        // 0.5.
        float alpha = Mathf.Clamp01(1.1f - v);
        csAssistFunc.ScaleformSetXAndY(gameObject.transform, alpha, alpha);

        float panelAlpha = 1f - v;
        if (popupPanel != null) {
            popupPanel.alpha = panelAlpha;
        }
    }

    void evEnd() {

        Destroy(gameObject);
    }
}
