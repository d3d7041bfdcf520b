/*
 * Shows and hides a retry overlay with one tween that fades the panel first and then its content.
 * After the tween ends, Update fills the retry sprite over about one second. CloseRetry runs the
 * same tween backwards, and the end handler deactivates the object once the panel is fully
 * transparent.
 */
using UnityEngine;

public class csDoubtPartRetry : MonoBehaviour
{
    public delegate void DoubtPartRetry(csDoubtPartRetry doubtPartRetry);
    public event DoubtPartRetry evDoubtPartRetry;

    [SerializeField]
    private UIPanel _panel;
    [SerializeField]
    private UIWidget _widgetContent;

    [SerializeField]
    private UISprite _spriteRetry;
    [SerializeField]
    private UISprite _spriteRetryTxt;

    private bool _isShow = false;
    public bool IsShow
    {
        get { return _isShow; }
    }

    private bool _retryButtonStart;
    private float _retryBGEffetcProgress;

    void Update()
    {
        // Progress grows by frame time, so the fill and text fade finish after about one second
        // and then stop.
        if (_retryButtonStart && _retryBGEffetcProgress < 1f)
        {
            _retryBGEffetcProgress = Mathf.Clamp01(_retryBGEffetcProgress + Time.deltaTime);

            _spriteRetry.fillAmount = _retryBGEffetcProgress;
            _spriteRetryTxt.alpha = _retryBGEffetcProgress;
        }
    }

    private void OnDestroy()
    {
        evDoubtPartRetry = null;
    }

    public void ShowRetry()
    {
        _isShow = true;

        gameObject.SetActive(true);

        iTweenManager.PlayWithHashTable(
            0f,
            1.0f,
            1,
            0f,
            "evShowRetryUpdate",
            iTween.EaseType.easeOutCubic.ToString(),
            iTween.LoopType.none,
            gameObject,
            "evShowRetryEnd", gameObject);
    }

    public void CloseRetry()
    {
        _isShow = false;

        iTweenManager.PlayWithHashTable(
            1f,
            0.0f,
            1,
            0f,
            "evShowRetryUpdate",
            iTween.EaseType.easeOutCubic.ToString(),
            iTween.LoopType.none,
            gameObject,
            "evShowRetryEnd", gameObject);
    }

    /// <summary>
    /// Panel alpha reaches 1 at v = 0.4, and content alpha spans 0.4 to 1. At v = 0.7 the panel is
    /// 1 and the content is 0.5.
    /// </summary>
    public void evShowRetryUpdate(float v)
    {
        float panelToValue = 0.4f;
        float panelValue = Mathf.Clamp01(v / panelToValue);
        _panel.alpha = panelValue;

        float contentValue = Mathf.Clamp01((v - panelToValue) / (1 - panelToValue));
        _widgetContent.alpha = contentValue;
    }

    public void evShowRetryEnd()
    {
        // This runs after both show and close, so the fill effect restarts from zero either way.
        _retryButtonStart = true;
        _retryBGEffetcProgress = 0f;

        _spriteRetry.fillAmount = 0;
        _spriteRetryTxt.alpha = 0;

        // Only a finished close leaves the panel at 0, so only that case hides the object.
        if (_panel.alpha == 0f)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnRetry()
    {
        if (evDoubtPartRetry != null)
        {
            evDoubtPartRetry(this);
        }
    }
}
