/*
 * Builds and drives a full-screen loading overlay. GetLoading creates a panel under the parent,
 * with a dimming texture and a loading icon, and attaches this component. DrawLoading and
 * StopLoading keep a nesting count; while it is positive, touches count as disabled and the panel
 * fades in. When the count reaches zero or less, the message is cleared and the panel fades out.
 * Update keeps the panel above the foreground depth and, once fully faded while idle, raises
 * evLoadingKill on every such frame. _panelAlpha is static, so all instances share one fade level.
 */
using UnityEngine;

public class csLoading : MonoBehaviour
{
    /// <summary>
    /// Alpha per second: fading in takes about 1/3.5 ≈ 0.29 s, and fading out takes about 1/6.5 ≈
    /// 0.15 s.
    /// </summary>
    private const float kFadeInSpd = 3.5f; // [1.0f.秒]
    private const float kFadeOutSpd = 6.5f; // [1.0f.秒]
    private static float _panelAlpha = 0;

    public delegate void LoadingKill();
    public LoadingKill evLoadingKill;

    UIPanel _panel;
    UILabel _labelMessage;
    bool _isLoading;
    /// <summary>
    /// Count of outstanding DrawLoading calls not yet matched by StopLoading.
    /// </summary>
    int _drawLoadingCnt;
    public bool IsTouchDisable {
        get {
            return (0 < _drawLoadingCnt);
        }
    }
    public bool IsLoading {
        get {
            return _isLoading;
        }
    }
    public int DrawLoadingCnt {
        get {
            return _drawLoadingCnt;
        }
    }

	private void Awake()
	{
		GameObject go = csAssistFunc.LoadTargetProjectPrefab(gameObject, "Common", "LoadingMessage");
		_labelMessage = go.GetComponentInChildren<UILabel>();
	}

    private void Update() {
        UpdateView();
    }

    private void UpdateView()
    {
        if (_panel == null){
            _panel = gameObject.GetComponent<UIPanel>();
        }

        if (IsLoading){
            // Frame-rate independent: the alpha change is speed times the frame time, clamped to
            // 0..1.
            _panelAlpha += kFadeInSpd * Time.deltaTime;
            if(1.0f <= _panelAlpha){
                _panelAlpha = 1f;
            }
        }
        else{
            _panelAlpha += -kFadeOutSpd * Time.deltaTime;
            if(_panelAlpha <= 0.0f){
                _panelAlpha = 0f;
            }
        }

        if(_panel.alpha != _panelAlpha){
            _panel.alpha = _panelAlpha;
        }

        int depth = csAssistFunc.getForcegroundDepth(_panel.gameObject);
        // Raises the panel only when it is at or below the foreground depth, so other UI does not
        // cover it.
        if (_panel.depth <= depth) _panel.depth = depth + 1;

        // Not one-shot: this fires on every frame while idle and fully transparent, as long as a
        // handler is set.
        if (!IsLoading && _panelAlpha <= 0f)
        {
            if(evLoadingKill != null){
                evLoadingKill();
            }
        }
    }

    public static GameObject GetLoading(GameObject parent)
    {
        // Only logs; execution continues into GetBlackOut.
        if (parent == null)
        {
            Debug.LogError("Hey!!! Please set TAG 'MainPanel' !!!!");
        }

        GameObject loading = GetBlackOut(parent);
        loading.name = "Loading";
        GameObject loadImage = GetObjLoad(loading);
        loadImage.name = "LoadImage";

        csLoading csl = loading.AddComponent<csLoading>();

        return loading;
    }

    public void DrawLoading()
    {
        // Only the first nested call starts loading; later calls just add to the count.
        if (_drawLoadingCnt == 0 && !_isLoading)
        {
            _isLoading = true;
        }
        _drawLoadingCnt++;
        if (C.IsShowBoxcolliderCntDebugLog) MyDebug.Log("DRAWCOUNT ++, cnt = " + _drawLoadingCnt);
    }

    public void StopLoading()
    {
        _drawLoadingCnt--;
        if (C.IsShowBoxcolliderCntDebugLog) MyDebug.Log("DRAWCOUNT --, cnt = " + _drawLoadingCnt);
        // Uses <= 0, so extra StopLoading calls that push the count negative still end loading.
        if (_drawLoadingCnt <= 0)
        {
            _isLoading = false;
            setString(string.Empty);
        }
    }

    public void showLoadingPanel(bool isShow){
        _panel.enabled = isShow;
    }

    public void setString(string str)
    {
        // Empty or null input clears the label.
        if (string.IsNullOrEmpty(str))
        {
            _labelMessage.text = string.Empty;
            return;
        }
        if (!object.ReferenceEquals(_labelMessage, null))
        {
            _labelMessage.text = str;
        }
    }


    /// <summary>
    /// ローディング時の背景の黒まくを用意
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject GetBlackOut(GameObject parent)
    {
        //新設
        GameObject wrap = new GameObject();
        wrap.layer = 13;
        wrap.transform.parent = parent.transform;
        csAssistFunc.LocalTransformSetZ(wrap.transform, -500f);
        wrap.transform.localScale = Vector3.one;

        //UIPanel追加
        UIPanel panel = wrap.AddComponent<UIPanel>();
        int basicDepth = panel.depth;
        int forceDepth = csPopup.getForegroundDepth();
        // Places the panel one above the popup foreground depth, unless it already equals that
        // depth.
        if (panel.depth != forceDepth)
        {
            panel.depth = forceDepth + 1;
        }

        //--------

        GameObject blackTextureParent = new GameObject();
        blackTextureParent.layer = 13;
        blackTextureParent.transform.parent = wrap.transform;
        blackTextureParent.name = "BlackOut";

        //真っ黒テクスチャ設定
        UITexture tex = blackTextureParent.AddComponent<UITexture>();
        tex.mainTexture = Resources.Load("Common/black") as Texture;
        tex.shader = Shader.Find("Unlit/Transparent Colored");
        tex.alpha = 0.6f;

        // Fixed 12000-pixel square.
        tex.width = 12000;
        tex.height = 12000;

        //深度の設定
        tex.depth = 799;


        //----------

        return wrap;
    }

    /// <summary>
    /// ローディングアイコンを用意
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    private static GameObject GetObjLoad(GameObject parent)
    {
        // Each assignment overwrites the last, so only the LoadingNowLoading prefab is loaded.
        string strObjFile = string.Empty;
        
        //カード型へのシルエット変更
        strObjFile = "Project/Thief/Prefabs/Common/LoadingCard";
        //時計型へのシルエット変更
        strObjFile = "Project/Thief/Prefabs/Common/LoadingClock";
        //短冊型へのシルエット変更
        strObjFile = "Project/Thief/Prefabs/Common/LoadingNowLoading";
        
        GameObject obj = null;
        if (!string.IsNullOrEmpty(strObjFile))
        {
            // The loaded prefab is instantiated as a child of the overlay.
            obj = NGUITools.AddChild(parent, Resources.Load(strObjFile) as GameObject);
            obj.layer = 13;
        }

        return obj;
    }

}
