/*
 * Asks the user to accept the terms and remembers the acceptance in PlayerPrefs. IsNeedTerms
 * reports true until the key written by CheckedTerms exists. OnOK writes that key, raises
 * evClosedPopup and closes, but when a toggle is wired only once it is ticked. OnShowTerm opens
 * the terms view, and OnNO only shows a notice.
 */
using UnityEngine;

public class csCheckTermPopup : csPopupComponentBase
{
    public delegate void ClosedPopup();
    public event ClosedPopup evClosedPopup;

    [SerializeField] UIToggle _toggleCheck;
    bool _isCheckOK;

    [SerializeField] bool _isCheckBtnOnlyCheck;

    public static csCheckTermPopup createFromFrefab()
    {
        csCheckTermPopup popup = csAssistFunc.LoadTargetProjectPrefab<csCheckTermPopup>(C.MAINROOT(), "Common", "CheckTermPopup");
        popup.gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 1f);

        return popup;
    }

    /*
     * Term 필요한가?
     * true = 필요하다, false = 필요없다( 동의한 상태)
     */
    public static bool IsNeedTerms()
    {
        // Uses the same encrypted key name as CheckedTerms. Only the key's presence matters, not
        // the stored value.
        string key = csAssistFunc.EncriptString("kuserkeycheckterms");
        bool hasKey = PlayerPrefs.HasKey(key);
        return  !hasKey;
    }

    private static void CheckedTerms()
    {
        string key = csAssistFunc.EncriptString("kuserkeycheckterms");
        PlayerPrefs.SetInt(key, 1);
    }

    override protected void Awake()
    {
        base.Awake();
    }

    /*
     * target = CheckTermPopup
     * 동의 버튼 클릭시
     */
    public void OnToggleCheck()
    {
        if (_toggleCheck == null)
        {
            return;
        }

        // Mirrors the toggle's value so OnOK can check it.
        _isCheckOK = _toggleCheck.value;
    }

    /*
     * target = CheckTermPopup
     * 다음 버튼 클릭시
     */
    public void OnOK()
    {
        // When no toggle is wired, OK accepts straight away.
        if (_toggleCheck != null && _isCheckOK == false)
        {
            csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetString("CM000010"),
                csGameManager.GetString("CM000015"));
            return;
        }

        CheckedTerms();

        if (evClosedPopup != null)
            evClosedPopup();

        base.OnBack();
    }

    /*
     * target = CheckTermPopup
     * 약관보기 버튼 클릭시
     */
    public void OnShowTerm()
    {
        csWebView.ShowTerms();
    }

    /*
     * target = CheckTermPopup
     * 동의하지 않음 버튼 클릭 시
     */
    public void OnNO()
    {
        // Shows the same notice as an unticked OK and leaves the popup open.
        csPopup.showPopup(ePOPUP_TYPE.OK, csGameManager.GetString("CM000010"),
                csGameManager.GetString("CM000015"));
    }
};
