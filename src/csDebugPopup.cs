/*
 * Pages through MyDebug's history string, showing up to 10000 characters from a start offset
 * _index. The OnGUI buttons move that offset by 300 characters, or by 3000 for the double arrows.
 * Because _index is static, it is shared by every instance and survives closing the popup.
 */
using UnityEngine;

public class csDebugPopup : csPopupComponentBase
{
    public static void ShowDebugLogPopup ()
    {
        // Loads the DebugPopup prefab from Common under C.MAINROOT().
        GameObject obj = csAssistFunc.LoadTargetProjectPrefab (C.MAINROOT (), "Common", "DebugPopup");
    }
    
    protected override void Awake ()
    {
        base.Awake ();
    }

    [SerializeField] private UILabel _labelStr;
    [SerializeField] private UILabel _labelIndex;
    private static int _index = 0; // 静的に持っとく限り一つのページしか存在できない
    private const int kPERPAGE = 10000;
    private const int kOFFSET = 300;

    protected override void Start ()
    {
        base.Start ();
        _labelStr.text = getString ();
    }
    
    void OnGUI ()
    {
        // Draws six 70-pixel square buttons in a row, starting at x = 150 along the top of the
        // screen.
        float x = 150;
        float w = 70;
        if (GUI.Button (new Rect (x, 0, w, w), "CLEAR"))
            OnClear ();

        x += w;
        if (GUI.Button (new Rect (x, 0, w, w), "<<"))
            OnPrev2 ();

        x += w;
        if (GUI.Button (new Rect (x, 0, w, w), "<"))
            OnPrev ();

        x += w;
        if (GUI.Button (new Rect (x, 0, w, w), ">"))
            OnNext ();   

        x += w;
        if (GUI.Button (new Rect (x, 0, w, w), ">>"))
            OnNext2 ();  

        x += w;
        if (GUI.Button (new Rect (x, 0, w, w), "X"))
            OnBack ();
    }

    protected override void Update ()
    {
        base.Update ();
    }

    public void OnClear ()
    {
        // The history is cleared too, so the index is reset to keep Substring within range.
        _index = 0;
        _labelStr.text = string.Empty;
        MyDebug.clearDebugHistoryString ();
    }

    public void OnNext ()
    {
        // Stops advancing once fewer than 300 characters remain past _index. With 1000 characters,
        // an index of 600 moves to 900, and 900 stays put.
        if (_index >= MyDebug.getDebugHistoryString().Length - kOFFSET) {
        } else {
            _index += kOFFSET;
        }
        _labelStr.text = getString ();
    }

    public void OnPrev ()
    {
        // The index never drops below 0.
        if (_index < kOFFSET) {
            _index = 0;
        } else {
            _index -= kOFFSET;
        }
        _labelStr.text = getString ();
    }

    public void OnNext2 ()
    {
        for (int i = 0; i < 10; i ++) {
            OnNext ();
        }
    }

    public void OnPrev2 ()
    {
        for (int i = 0; i < 10; i ++) {
            OnPrev ();
        }
    }

    // ページ数で切り取って返す
    private string getString ()
    {
        // The length is capped at one page, then cut to what remains after _index. With 25000
        // characters and _index 21000, 4000 characters are returned; from index 0, a full 10000.
        int len = MyDebug.getDebugHistoryString().Length;
        if (len > kPERPAGE) {
            len = kPERPAGE;
        }

        if (MyDebug.getDebugHistoryString().Length - _index <= kPERPAGE) {
            len = MyDebug.getDebugHistoryString().Length - _index;
        }
        _labelIndex.text = _index + " / " + MyDebug.getDebugHistoryString().Length;

        return MyDebug.getDebugHistoryString ().Substring (_index, len);
    }
}
