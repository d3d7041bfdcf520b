/*
 * Base for the gacha tabs: each tab keeps its own UIPanel, a link back to the main page and an
 * Open hook. Init must be called first to set the link and the panel depth. Subclasses override
 * Open to redraw, and the base Open does nothing.
 */
using UnityEngine;

/// <summary>
/// ページ
/// </summary>
public class csGachaThiefTabBase : MonoBehaviour
{
    #region SERIALIZE
    /// パネル
    [SerializeField]
    private UIPanel _panel;
    #endregion SERIALIZE

    #region PROPERTY
    public UIPanel Panel {get{return this._panel;}}

    //===========================================================================
    /// <summary>
    /// ガチャガチャページの取得
    /// </summary>
    //===========================================================================
    protected csGachaThiefMainPage GachaThiefMainPage
    {
        get
        {
            // Null until Init has run.
            return this._gachaThiefMainPage;
        }
    }
    #endregion PROPERTY

    #region PRIVATE_VARIABLE
    /// ガチャガチャメインページ
    private csGachaThiefMainPage _gachaThiefMainPage;
    #endregion PRIVATE_VARIABLE
    
    #region UNITY_FUNCTION
    //===========================================================================
    /// <param name="gachaThiefMainPage"></param>
    /// <param name="depth"></param>
    //===========================================================================
    public void Init(csGachaThiefMainPage gachaThiefMainPage, int depth)
    {
        this._gachaThiefMainPage = gachaThiefMainPage;
        // Subclasses that stack panels above this one read this depth, e.g. the mission tab places
        // its scroll view at depth plus one.
        this.Panel.depth = depth;
    }
    
    //===========================================================================
    /// <summary>
    /// /みpH理
    /// </summary>
    //===========================================================================
    public virtual void Open()
    {
    }
    #endregion UNITY_FUNCTION
}
