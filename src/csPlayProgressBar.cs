/*
 * Shows a current/max ratio on a UIProgressBar, either set at once through Init or animated over
 * two seconds through setValue. It turns a particle effect on or off according to the widget's
 * alpha. Every value change first stops the iTweens on this object, so a new value never competes
 * with a running tween.
 */
using UnityEngine;

public class csPlayProgressBar : MonoBehaviour
{
    #region SERIALIZE
    /// BER
    [SerializeField]
    private UIProgressBar _slider;
    /// v
    [SerializeField]
    private UIWidget _widget;
    /// パV
    [SerializeField]
    private ParticleSystem _particle;
    #endregion SERIALIZE

    #region PROPERTY
    /// 婴ぅ铯ㄏノ
    public UIWidget Widget{get{return this._widget;}}
    #endregion PROPERTY

    #region PRIVATE_VARIABLE
    /// プログレス
    private int _currentValue;
    /// プログレスMAX
    private int _maxValue;
    #endregion PRIVATE_VARIABLE

    #region UNITY_FUNCTION
    private void Start()
    {
        // Start also stops tweens and snaps to the stored ratio, so a setValue issued before the
        // first frame shows as a jump instead of an animation.
        iTween.Stop(this.gameObject);
        this._slider.value = this.getProg();
    }

    private void Update()
    {
        // Only an alpha of exactly 0 or 1 switches the particles; at alpha values in between,
        // during a fade, they stay as they were.
        if(this._widget.alpha == 0.0f)
        {
            this._particle.gameObject.SetActive(false);
        }
        else if(this._widget.alpha == 1.0f)
        {
            this._particle.gameObject.SetActive(true);
        }
    }
    #endregion UNITY_FUNCTION

    #region PRIVATE_FUNCTION
    /// <summary>
    /// プログレス、のを取得
    /// </summary>
    /// <returns></returns>
    private float getProg()
    {
        // A max of zero or below gives 0 instead of dividing by it.
        if(this._maxValue <= 0)
        {
            return 0.0f;
        }
        // For example, current 3 and max 4 give 0.75. The values are not clamped, so a current
        // above max gives a ratio over 1.
        return (float)this._currentValue/(float)this._maxValue;
    }
    #endregion PRIVATE_FUNCTION

    #region PUBLIC_FUNCTION
    /// <param name="current">現在</param>
    /// <param name="max">ラマックス</param>
    public void Init(int current, int max)
    {
        this._currentValue = current;
        this._maxValue = max;
        iTween.Stop(this.gameObject);
        this._slider.value = this.getProg();
    }
    
    /// <param name="current">現在</param>
    /// <param name="max">ラマックス</param>
    public void setValue(int current, int max)
    {
        this._currentValue = current;
        this._maxValue = max;
        
        iTween.Stop(this.gameObject);

        // Tweens from the bar's present value, which may be partway through an earlier tween, to
        // the new ratio over 2 seconds.
        iTweenManager.PlayWithHashTable(
            "alpha",
            this._slider.value,
            this.getProg(),
            2.0f,
            "updateVal",
            iTween.EaseType.linear.ToString(),
            this.gameObject);
    }
    #endregion PUBLIC_FUNCTION

    #region I_TWEEN
    /// <param name="val"></param>
    private void updateVal(float val)
    {
        // No code here calls updateVal directly; setValue passes its name as a string to
        // iTweenManager, so renaming it breaks that link.
        this._slider.value = val;
    }
    #endregion I_TWEEN
}
