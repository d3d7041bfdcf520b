/*
 * Collects a birth date from a date picker and sends it to the server as the user's age.
 * OnSelectYear opens the picker and, on selection, stores the date in _age and shows its year and
 * month on the label. OnOK sends _age if a date was picked, or shows an error popup if not. The
 * reply handler writes the age and payment limit into the shared user info and then closes the
 * popup.
 */
using UnityEngine;
public class csAgeVerificationPopup : csPopupComponentBase
{
 
    [SerializeField] UILabel  _selectedAge;
    /// <summary>
    /// Picker result as eight digits in the form yyyymmdd. It stays null until a date is picked,
    /// which is what OnOK checks.
    /// </summary>
    string _age;

    public static csAgeVerificationPopup createFromFrefab()
    {
        // The popup starts at 0.01 scale. Its panel is set one above the current top depth so it
        // draws over every open panel.
        csAgeVerificationPopup popup = csAssistFunc.LoadTargetProjectPrefab<csAgeVerificationPopup>(C.MAINROOT(), "Common", "AgeVerificationPopup");
        popup.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1f);


        int depth = csPopup.getForegroundDepth();
        UIPanel panel = popup.GetComponent<UIPanel>();
        panel.depth = depth + 1;

        return popup;
    }

    override protected void Awake()
    {
        base.Awake();        
    }

    
    public void OnOK() 
	{
        if (!string.IsNullOrEmpty(_age))
        {
            this.sendRetry(_age);
        }
        else
        {
            csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetString("ER000001"), csGameManager.GetString("ER000004"));
        }
	}

    public void OnSelectYear()
    {
        csSelectAgePopup selectPopup = csSelectAgePopup.createInstanceFromPrefab();
        selectPopup.evSelected += delegate(int year, int month, int day)
        {
            // Each part is zero-padded, so year 1990, month 5 and day 3 give 19900503.
            _age = (year).ToString("#0000") + (month).ToString("#00") + (day).ToString("#00");

            // Only the year and month go into the display text; the day is kept only in _age.
            string strDate = csGameManager.GetString("CM000019").Replace("@d1", (year).ToString("#0000"));
            strDate = strDate.Replace("@d2", (month).ToString("#00"));

            _selectedAge.text = strDate;
        };
    }

    private void sendRetry(string age)
    {
        string[] param = new string[] { "birth_year", _age };
        // The packet carries the _age field under birth_year, and receiveData handles the reply.
        this.GM.NetMgr.SendPacket(param, csNetManager.Url_Type.PaymentSetAge, this.gameObject, receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // An empty reply returns false. Any parsed reply returns true, whether or not the result
        // check passes.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.PaymentSetAge:
                    {
                        // 정보 업데이트
                        string age = jsoUtil.jsoStringRead(jso, "res_data", "age");
                        int PayPossibleLimit = jsoUtil.jsoIntRead(jso, "res_data", "paypossible");

                        this.GM.GameInfo.UserInfo.Age = age;
                        this.GM.GameInfo.UserInfo.PayPossibleLimit = PayPossibleLimit;

                        // 끝
                        csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000009"));
                        // The popup closes only inside the successful PaymentSetAge branch, after
                        // the user info is updated.
                        this.OnBack();
                    }
                    break;
                default: break;
            }
        }

        return true;
    }
};
