/*
 * Lets the player enter a first and last name and registers it with the server. showPopup
 * instantiates the prefab under the MainRoot-tagged object at the shared depth posZ, above the
 * foreground panels. Start prefills both inputs with the stored name or with guest strings, and
 * Update strips spaces, full-width spaces and newlines from both inputs every frame. OnOk
 * validates the names and sends them; receiveData then stores the name, calls evActionNameRegist
 * and closes. A server error shows its message in the alert label instead.
 */
using UnityEngine;

public class csRegistNamePopup : MonoBehaviour
{

    public UIInput inputFirstName;
    public UIInput inputLastName;
    public GameObject lbFirstName;
    public GameObject lbLastName;
    public GameObject lbAlert;
    public GameObject imgbtnCancel;

    /// <summary>
    /// Shared Z for new popups of this class, separate from csPopup's. rollbackPosZ moves it on
    /// each close and caps it at defaultPosZ.
    /// </summary>
    private static int posZ = -630;

    private const int defaultPosZ = -660;       // 奥行きの最初の位置
    private const int posOffset = 30;           // ポップアップ重なったときにずれて積み重なっていくように

    private UIPanel _panel;
    private string _key;

    /// <summary>
    /// Longest name part accepted, counted in C# string characters (UTF-16 units); a five-character
    /// name is rejected.
    /// </summary>
    public static readonly int kVALUE_LENGTH_MAX = 4;

    // 名前登録完了時のコールバック（名, 姓）
    public delegate void PopupActionNameRegist(string firstName, string lastName);

    public event PopupActionNameRegist evActionNameRegist;

    public static csRegistNamePopup showPopup(string key, bool cancelButton)
    {
        GameObject popup = getPopup();
        if (popup != null)
        {
            csRegistNamePopup script = popup.GetComponent<csRegistNamePopup>();
            script.Init(key, cancelButton);
        }
        return popup.GetComponent<csRegistNamePopup>();
    }

    private static GameObject getPopup()
    {
        GameObject mainPanel = GameObject.FindWithTag("MainRoot");
        if (mainPanel == null)
        {
            Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainPanel $$$$$$$$$$$$$$");
            // Tagをつけ忘れていないか確認すること
            return null;
        }


        string path = string.Empty;
        path = "Project/Thief/Prefabs/Common/RegistNamePopup";

        return createInstance(mainPanel, path);
    }

    private static GameObject createInstance(GameObject parent, string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;

        GameObject obj = NGUITools.AddChild(parent, prefab);
        obj.transform.localScale = new Vector3(0.01f, 0.01f, 1);

        csAssistFunc.LocalTransformSetZ(obj.transform, posZ);
        csAssistFunc.ScaleAnimationShow(obj);

        //UIPanel
        UIPanel panel = obj.GetComponent<UIPanel>();
        //一番手前に出す
        panel.depth = csAssistFunc.getForegroundDepth() + 1;

        return obj;
    }

    // Start is called before the first frame update
    void Start()
    {
        // 起動チュートリアルを実行
        if (!string.IsNullOrEmpty(_key))
        {
            csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Popup, _key);
        }

        // 背後のブロック生成
        csPopupComponentBase.addFadeBlackImg(gameObject);
        
        csGameManager gm = C.GM();
        // Empty parts of the stored name are replaced with localized placeholders so both inputs
        // start filled.
        string firstName = gm.GameInfo.UserInfo.FirstName;
        string lastName = gm.GameInfo.UserInfo.LastName;
        if (string.IsNullOrEmpty(firstName))
        {
            //ゲストの場合
            firstName = csGameManager.GetString("CM000056");
        }
        if (string.IsNullOrEmpty(lastName))
        {
            //ゲストの場合
            lastName = csGameManager.GetString("CM000055");
        }
        inputFirstName.value = firstName;
        inputLastName.value = lastName;

        // The panel is cached for the close fade.
        if (_panel == null)
        {
            _panel = gameObject.GetComponent<UIPanel>();
        }
	}

    private void Init(string key, bool cancelButton)
    {
        _key = key;
        cancelButton = false;
        imgbtnCancel.SetActive(cancelButton);
    }

    void OnDestory()
    {
        evActionNameRegist = null;
    }

    void Update()
    {
        // Runs every frame, so typed or pasted whitespace is removed at once rather than only at
        // submit.
        inputFirstName.text = shaveInvalidStrings(inputFirstName.text);
        inputLastName.text = shaveInvalidStrings(inputLastName.text);
    }

    string shaveInvalidStrings(string org)
    {
        string res = org;
        // Removes ASCII spaces, the ideographic space U+3000 and line feeds; other whitespace,
        // such as tabs, is kept.
        res = res.Replace(" ", string.Empty);
        res = res.Replace("\u3000", string.Empty);
        res = res.Replace("\n", string.Empty);
        return res;
    }

    public void OnCancel()
    {
        //戻る

        rollbackPosZ();
        animationClose();
    }

    public void OnOk()
    {
        // Names are read from the label objects and trimmed the same way as the inputs.
        UILabel firstNameLabel = lbFirstName.GetComponent<UILabel>();
        UILabel lastNameLabel = lbLastName.GetComponent<UILabel>();
        string firstName = shaveInvalidStrings(firstNameLabel.text);
        string lastName = shaveInvalidStrings(lastNameLabel.text);
        
        csGameManager gm = C.GM();
        // When a name is already stored and both parts equal the entered ones, the popup closes
        // without a request. A player with an empty stored name always goes through validation.
        if (!string.IsNullOrEmpty(gm.GameInfo.UserInfo.FirstName) &&
            !string.IsNullOrEmpty(gm.GameInfo.UserInfo.LastName) &&
            gm.GameInfo.UserInfo.FirstName.Equals(firstName) &&
            gm.GameInfo.UserInfo.LastName.Equals(lastName))
        {
            //戻る
            rollbackPosZ();
            animationClose();
            return;
        }

        UILabel lableAlert = lbAlert.GetComponent<UILabel>();
        // Checks run in a fixed order and stop at the first failure, each writing its own message:
        // empty last name, empty first name, last name too long, first name too long, last name
        // not Japanese, first name not Japanese.
        lableAlert.text = string.Empty;
        if (string.IsNullOrEmpty(lastName))
        {
            lableAlert.text = csGameManager.GetString("CM000038");
            return;
        }
        if (string.IsNullOrEmpty(firstName))
        {
            lableAlert.text = csGameManager.GetString("CM000039");
            return;
        }

        if (kVALUE_LENGTH_MAX < lastName.Length)
        {
            //文字数が多いかどうか
            lableAlert.text = csGameManager.GetString("CM000150");
            return;
        }
        if (kVALUE_LENGTH_MAX < firstName.Length)
        {
            //文字数が多いかどうか
            lableAlert.text = csGameManager.GetString("CM000151");
            return;
        }

        if (!csAssistFunc.IsJapaness(lastName))//IsJapaness
        {
            //日本語かどうか
            lableAlert.text = csGameManager.GetString("CM000147");
            return;
        }
        if (!csAssistFunc.IsJapaness(firstName))//IsJapaness
        {
            //日本語かどうか
            lableAlert.text = csGameManager.GetString("CM000148");
            return;
        }

        // Only reached when every check passes; the popup stays open until the response arrives.
        sendRegistUserName(firstName, lastName);
    }

    void sendRegistUserName(string firstName, string lastName)
    {
        // Parameters alternate key and value: first_name, then last_name.
        string[] parameters = {
            "first_name", firstName,
            "last_name", lastName
        };

        csGameManager gm = C.GM();
        // receiveData handles a response body and receiveLoginError an error message; both are
        // methods of this popup.
        gm.NetMgr.SendPacket(parameters, csNetManager.Url_Type.MyRegistUserName, gameObject,
                             this.receiveData, this.receiveLoginError, null);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // A null or empty body returns false. Any other body returns true, even when the result
        // check fails and nothing else happens.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            //response failed
            return false;
        }

        JSONObject hashTable = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(hashTable))
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyRegistUserName:
                    csGameManager gm = C.GM();
                    // The saved and reported names are re-read from the labels at response time.
                    UILabel firstNameLabel = lbFirstName.GetComponent<UILabel>();
                    UILabel lastNameLabel = lbLastName.GetComponent<UILabel>();
                    // csGameManager値セット
                    string firstName = firstNameLabel.text;
                    string lastName = lastNameLabel.text;
                    gm.GameInfo.UserInfo.SetUserName(firstName, lastName);

                    // コールバック
                    if (evActionNameRegist != null)
                    {
                        evActionNameRegist(firstName, lastName);
                    }
                    // 戻る
                    rollbackPosZ();
                    animationClose();
                    break;
                default:
                    break;
            }//switch end
        }
        return true;
    }

    private bool receiveLoginError(csNetManager.Url_Type type, string errorMessage)
    {
        // Without a message, the handler returns false and the alert is left unchanged.
        if (string.IsNullOrEmpty(errorMessage))
        {
            //error
            return false;
        }

        JSONObject errorLogin = new JSONObject(errorMessage);

        UILabel lableAlert = lbAlert.GetComponent<UILabel>();
        // Shows the server's res_message with @n turned into newlines, leaving the popup open for
        // another try.
        lableAlert.text = jsoUtil.jsoStringRead(errorLogin, "res_message").Replace("@n", "\n");

		MyDebug.Log ("Error " + jsoUtil.jsoStringRead (errorLogin, "res_message"));
		MyDebug.Log ("errorMessage = " + errorMessage);

        return true;
    }

    //--------------------
    // アニメーション
    //--------------------
    private void animationClose()
    {
        if (_panel == null)
        {
            _panel = gameObject.GetComponent<UIPanel>();
        }
        // Same close tween as csPopup: updates go to evUpdate, and the end goes to closePopup,
        // which destroys the object.
        iTweenManager.PlayWithHashTable(0, 1, 0.2f, 0.0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "closePopup", gameObject);
    }

    void evUpdate(float v) {

        // Scale stays 1 until v reaches 0.1, then shrinks to 0.1 at v = 1, while the panel alpha
        // falls from 1 to 0.
        float scale = Mathf.Clamp01(1.1f - v);
        csAssistFunc.ScaleformSetXAndY(gameObject.transform, scale, scale);

        float panelAlpha = 1f - v;
        if (_panel != null) {
            _panel.alpha = panelAlpha;
        }
    }

    void closePopup() {

        Destroy(gameObject);
    }

    /// <summary> 奥行きをデフォルトに戻してポップアップの奥行き位置を補正する </summary>
    private void rollbackPosZ()
    {
        posZ += posOffset;
        if (posZ > defaultPosZ) {
            posZ = defaultPosZ;
        }
    }
}
