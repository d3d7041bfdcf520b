/*
 * Base for story display objects. It holds a sort priority, a database column name, hide and
 * alpha-animation flags, and the previous sprite data. It also holds a csStoryTranslate on the
 * same object, adding one when none exists. Alpha values tweened by that translate are forwarded
 * to updateForcingAlpha. setDepth, updateAlpha and updateForcingAlpha are empty here for
 * subclasses to fill. PlayTranslate plays the translation named in TranslateName.
 */
using UnityEngine;

public class csStoryViewObjBase : MonoBehaviour {
    public const float kTimeAlphaAnimation = 0.5F;
    //============================================================
    // Key
    //============================================================
    [SerializeField]
    private int _priority;

    [SerializeField]
    private string _dbColumnName;

    /// <summary>
    /// 表示のアルファアニメーション中
    /// </summary>
    [SerializeField]
    protected bool _isAlphaAnimation = false;

    protected float _timeAlphaAnimation = kTimeAlphaAnimation;

    public float TimeAlphaAnimation {
        get { return _timeAlphaAnimation; }
        set {
            // A negative time falls back to kTimeAlphaAnimation; for example, -1 becomes 0.5,
            // while 0 is kept as 0.
            if (value < 0F) {
                _timeAlphaAnimation = kTimeAlphaAnimation;
            } else {
                _timeAlphaAnimation = value;
            }
        }
    }

    private csStoryTranslate _translate = null;

    [SerializeField]
    protected string _translateName = null;

    [SerializeField]
    protected bool _isHide = true;

    protected SceneData.SpriteData _prevSpriteData = null;

    [SerializeField]
    protected string _prevOrgData = string.Empty;

    //============================================================
    // MonobBehaviour Message
    //============================================================
    protected virtual void Awake() {
        _translate = gameObject.GetComponent<csStoryTranslate>();
        if (_translate == null) {
            _translate = gameObject.AddComponent<csStoryTranslate>();
        }
        // The alpha handler is subscribed here, and the Translate getter subscribes again only
        // when it has to find or add the component itself.
        _translate.evUpdateAlpha += updateForcingAlpha;
    }

    //============================================================
    // Process
    //============================================================
    public int Priority {
        get { return _priority; }
    }

    public string DBColumnName {
        get { return _dbColumnName; }
        set { _dbColumnName = value; }
    }

    public bool IsHide {
        get { return _isHide; }
    }

    public bool IsAlphaAnimation {
        get { return _isAlphaAnimation; }
        set {
            // Turning the flag off snaps the alpha to its final state, 0 when hidden and 1 when
            // shown. Turning it on leaves the alpha as it is.
            if (value == false) {
                if (IsHide) {
                    updateAlpha(0F);
                } else {
                    updateAlpha(1F);
                }
            }
            _isAlphaAnimation = value;
        }
    }

    public csStoryTranslate Translate {
        get {
            // Covers access from other objects before this object's Awake has run.
            if (_translate == null) {
                _translate = gameObject.GetComponent<csStoryTranslate>();
                if (_translate == null) {
                    _translate = gameObject.AddComponent<csStoryTranslate>();
                }
                _translate.evUpdateAlpha += updateForcingAlpha;
            }
            return _translate;
        }
    }

    private void HandleevUpdateAlpha(Vector2 scale) {

    }

    public string TranslateName {
        get { return _translateName; }
        set { _translateName = value; }
    }

    public SceneData.SpriteData PrevSpriteData {
        get { return _prevSpriteData; }
        set { _prevSpriteData = value; }
    }

    public bool isSameToPrevSpriteData(SceneData.SpriteData data) {
        bool isSame = false;

        // Null or empty data, or no previous data, counts as different. All five fields must
        // match, so a change of shader alone makes the data differ.
        if (!data.IsNullOrEmpty() && _prevSpriteData != null) {
            if (_prevSpriteData.Org.Equals(data.Org)
                && _prevSpriteData.rearImgFilename.Equals(data.rearImgFilename)
                && _prevSpriteData.centerImgFilename.Equals(data.centerImgFilename)
                && _prevSpriteData.frontImgFilename.Equals(data.frontImgFilename)
                && _prevSpriteData.shader.Equals(data.shader)) {
                isSame = true;
            }
        }

        return isSame;
    }

    public string PrevOrgData {
        get { return _prevOrgData; }
        set { _prevOrgData = value; }
    }

    //============================================================
    // Internal
    //============================================================
    public virtual void setDepth(int depth) {
    }

    public virtual void updateForcingAlpha(float val) {
    }


    protected virtual void updateAlpha(float val) {
    }

    //============================================================
    // External
    //============================================================
    public void PlayTranslate() {
        // A null or empty name makes Play do nothing, and the names Stop, Reset and ZeroResetX/Y/Z
        // act as commands instead of store lookups.
        Translate.Play(TranslateName);
    }
}
