/*
 * Tweens an object's local position, Z rotation, scale and an alpha value together from one start
 * state to one end state. Every run goes through DoTranslate, which records its parameters as the
 * last translation, stores each start value and its difference to the end, snaps the transform to
 * the start, and then drives a value from 0 to 1 through evUpdate. evUpdate writes start +
 * difference × value and raises the matching events. A run comes from the inspector fields through
 * Play(), from a named store entry through Play(key), or from a direct call, and chained entries
 * advance from evEnd. Stop cancels the tween and the delay coroutine, and Reset restores the
 * values captured when the last run began.
 */
using System.Collections;
using UnityEngine;

public class csStoryTranslate : MonoBehaviour {
    //============================================================
    // Define
    //============================================================
    public delegate void UpdatePos(Vector3 pos);

    public delegate void UpdateRotateZ(float rotateZ);

    public delegate void UpdateScale(Vector3 scale);

    public delegate void UpdateAlpha(float alpha);

    //============================================================
    // Const
    //============================================================
    private const string kANIMATION_NAME = "csStoryTranslate";

    //============================================================
    // Event
    //============================================================
    public event UpdatePos evUpdatePos;

    public event UpdateRotateZ evUpdateRotateZ;

    public event UpdateScale evUpdateScale;

    public event UpdateAlpha evUpdateAlpha;

    //============================================================
    // Key
    //============================================================
    public Vector3 _toPos = new Vector3(0, 0, 0);
    public Vector3 _toScale = new Vector3(1, 1, 1);
    public Vector3 _fromScale = new Vector3(1, 1, 1);
    public float _toAlpha = 1.0F;
    public float _fromAlpha = 1.0F;
    public float _duration = 1.0F;
    public float _delay = 0.0F;
    public iTween.EaseType _easeType = iTween.EaseType.linear;
    public iTween.LoopType _loopType = iTween.LoopType.none;
    /// <summary>
    /// When set, Start runs Play with the inspector values once the home state has been captured.
    /// </summary>
    public bool playAutomatically = false;
    /// <summary>
    /// Awake replaces an empty name with the GameObject's name.
    /// </summary>
    public string _animationName = string.Empty;
    public float _rotateToZ = 0.0F;

    /// <summary>
    /// 変更前の値
    /// </summary>
    private Vector3 _orgPos;

    /// <summary>
    /// 開始値
    /// </summary>
    private Vector3 _homePos;

    /// <summary>
    /// End position minus start position; evUpdate adds it scaled by the tween value.
    /// </summary>
    private Vector3 _difVec;

    /// <summary>
    /// 変更前の値
    /// </summary>
    private float _orgRotateZ;

    /// <summary>
    /// 開始値
    /// </summary>
    private float _homeRotateZ;

    private float _difRotateZ;

    /// <summary>
    /// 変更前の値
    /// </summary>
    private Vector3 _orgScale;

    /// <summary>
    /// 開始値
    /// </summary>
    private Vector3 _homeScale;

    private Vector3 _difScale;

    /// <summary>
    /// 変更前の値
    /// </summary>
    private float _orgAlpha;

    /// <summary>
    /// 開始値
    /// </summary>
    private float _homeAlpha;

    private float _difAlpha;

    public UIWidget _alphaTarget = null;

    /// <summary>
    /// Holds the last key passed to Play(string); Stop sets it back to null.
    /// </summary>
    private string translateName;

    /// <summary>
    /// Holds the info of the current named or inspector run. evEnd reads its loop type to decide
    /// whether to chain, stop or keep going.
    /// </summary>
    private csStoryTranslateInfo _translateInfo;

    /// <summary>
    /// Rebuilt on every DoTranslate call. Replay uses it, and the reset commands in Play(string)
    /// restore values only when it exists.
    /// </summary>
    private csStoryTranslateInfo _lastTranslateInfo;

    public csStoryTranslateInfo TranslateInfo {
        get { return _translateInfo; }
    }

    private bool _isAnimating = false;

    /// <summary>
    /// Kept so that Stop can cancel a pending end of a delay-only run.
    /// </summary>
    private Coroutine _delayEndCoroutine;

    /// <summary>
    /// 移動中かどうか
    /// </summary>
    public bool IsAnimating {
        get {
            return _isAnimating;
        }
    }

    //============================================================
    // MonoBehaviour Message
    //============================================================
    void Awake() {
        if (string.IsNullOrEmpty(_animationName)) {
            _animationName = gameObject.name;
        }
    }

    void Start() {
        InitAnimation();
        if (playAutomatically) {
            Play();
        }
    }

    void OnDestroy() {
        // Clearing the events drops the references to listeners once the object is gone.
        Stop();

        evUpdatePos = null;
        evUpdateRotateZ = null;
        evUpdateScale = null;
        evUpdateAlpha = null;
    }

    //============================================================
    // Internal
    //============================================================
    private void InitAnimation() {
        // Stopping first means a running tween cannot write values while the bases are being
        // reset.
        Stop();
        // RotateZ
        _homeRotateZ = gameObject.transform.localRotation.z;
        _difRotateZ = 0F;

        // Pos
        _homePos = gameObject.transform.localPosition;
        _difVec = Vector3.zero;

        // Scale
        _homeScale = gameObject.transform.localScale;
        _difScale = Vector3.one;

        // Alpha
        _homeAlpha = 1F;
        _difAlpha = 1F;
    }

    private void SetMove(Vector3 to, Vector3 from) {
        _isAnimating = true;

        // Captured before anything changes so that Reset can put the object back where it was
        // before this run.
        _orgPos = gameObject.transform.localPosition;

        _homePos = from;
        // For example, from (0,0,0) to (100,50,0) gives a difference of (100,50,0), so at tween
        // value 0.5 the object sits at (50,25,0).
        _difVec = new Vector3(to.x - from.x, to.y - from.y, to.z - from.z);
    }

    private void SetRotate(float to, float from) {
        _isAnimating = true;

        // Reset uses this Euler Z, which can differ from the from value the tween starts at.
        _orgRotateZ = gameObject.transform.localEulerAngles.z;

        _homeRotateZ = from;
        _difRotateZ = to - from;
    }

    private void SetScale(Vector3 to, Vector3 from) {
        _isAnimating = true;

        _orgScale = gameObject.transform.localScale;

        _homeScale = from;
        _difScale = new Vector3(to.x - from.x, to.y - from.y, to.z - from.z);
    }

    private void SetAlpha(float to, float from) {
        _isAnimating = true;

        // No prior alpha is read, so after any run Reset sets the alpha to 1.
        _orgAlpha = 1F;

        _homeAlpha = from;
        _difAlpha = to - from;
    }

    //============================================================
    // External
    //============================================================
    public void Play() {
        // The start position and Z rotation come from the current transform, so repeated calls
        // continue from wherever the object is.
        _translateInfo = new csStoryTranslateInfo();
        _translateInfo.Init(
            _duration,
            _delay,
            _easeType,
            _loopType,
            _toPos,
            gameObject.transform.localPosition,
            _rotateToZ,
            gameObject.transform.localEulerAngles.z,
            _toScale,
            _fromScale,
            _toAlpha,
            _fromAlpha);
        _translateInfo.AdjustPosition(gameObject);
        DoTranslate(_translateInfo);
    }

    public void Play(string key) {
        translateName = key;

        if (!string.IsNullOrEmpty(translateName)) {
            // Five key names are commands rather than store entries: Stop, ZeroResetX, ZeroResetY,
            // ZeroResetZ and Reset. Any other key is looked up in the translate store.
            if (translateName.Equals("Stop")) {
                Stop();
            } else if (translateName.Equals("ZeroResetX")) {
                // Zeroing one axis of the saved position before Reset returns the object with that
                // axis at 0; for example, a saved (10,20,0) becomes (0,20,0).
                _orgPos.x = 0F;
                // These keys clear _translateInfo only when a prior Play has set it, and restore
                // only values that an earlier translation captured.
                if (_translateInfo != null) { _translateInfo.Clear(); }
                if (_lastTranslateInfo != null) { Reset(); }
                Stop();
            } else if (translateName.Equals("ZeroResetY")) {
                _orgPos.y = 0F;
                if (_translateInfo != null) { _translateInfo.Clear(); }
                if (_lastTranslateInfo != null) { Reset(); }
                Stop();
            } else if (translateName.Equals("ZeroResetZ")) {
                _orgPos.z = 0F;
                if (_translateInfo != null) { _translateInfo.Clear(); }
                if (_lastTranslateInfo != null) { Reset(); }
                Stop();
            } else if (translateName.Equals("Reset")) {
                if (_translateInfo != null) { _translateInfo.Clear(); }
                if (_lastTranslateInfo != null) { Reset(); }
                Stop();
            } else {
                // A key missing from the store leaves _translateInfo null and plays nothing. evEnd
                // of a tween still running then falls back to the inspector loop type.
                _translateInfo = C.GM().StrMgr.Translate.GetTranslate(translateName);
                if (_translateInfo != null) {
                    // A chain entry plays the entry stored under its current sub-key, and evEnd
                    // moves on to the next sub-key each time one finishes.
                    if (_translateInfo.OriginalLoopType == csStoryTranslateInfo.TranslateLoopType.chain
                        || _translateInfo.OriginalLoopType == csStoryTranslateInfo.TranslateLoopType.chainLoop) {
                        csStoryTranslateInfo info
                            = C.GM().StrMgr.Translate.GetTranslate(_translateInfo.CurrentSubKey);
                        if (info != null) {
                            DoTranslate(info);
                        }
                    } else {
                        _translateInfo.AdjustPosition(gameObject);
                        DoTranslate(_translateInfo);
                    }
                }
            }
        }
    }

    public void Replay() {
        // Puts the object back to its pre-run values, then plays the same parameters again;
        // nothing happens before a first run.
        if (_lastTranslateInfo != null) {
            Reset();
            DoTranslate(_lastTranslateInfo);
        }
    }

    public void DoTranslate(
        Vector3 toPos,
        Vector3 fromPos,
        float rotateToZ,
        float rotateFromZ,
        Vector3 toScale,
        Vector3 fromScale,
        float toAlpha,
        float fromAlpha,
        float duration,
        float delay,
        iTween.EaseType easeType,
        iTween.LoopType loopType
        ) {
        _lastTranslateInfo = new csStoryTranslateInfo();
        _lastTranslateInfo.Init(
            duration,
            delay,
            easeType,
            loopType,
            toPos,
            fromPos,
            rotateToZ,
            rotateFromZ,
            toScale,
            fromScale,
            toAlpha,
            fromAlpha);
        // InitAnimation also stops any running tween, so a new translation interrupts the old one.
        InitAnimation();

        SetRotate(rotateToZ, rotateFromZ);

        SetMove(toPos, fromPos);

        SetScale(toScale, fromScale);

        SetAlpha(toAlpha, fromAlpha);

        // Snapping to the start matters in the delay-only case, because no evUpdate runs until the
        // delay ends.
        gameObject.transform.localPosition = _homePos;

        csAssistFunc.RotationformSetZ(gameObject.transform, _homeRotateZ);
        gameObject.transform.localScale = new Vector3(_homeScale.x, _homeScale.y, _homeScale.z);

        StartAnimation(duration, delay, easeType, loopType);
    }

    public void DoTranslate(csStoryTranslateInfo info) {
        DoTranslate(
            info.ToPos,
            info.FromPos,
            info.ToRotateZ,
            info.FromRotateZ,
            info.ToScale,
            info.FromScale,
            info.ToAlpha,
            info.FromAlpha,
            info.Duration,
            info.Delay,
            info.EaseType,
            info.LoopType);
    }

    private void StartAnimation(float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType) {
        // With no delay and no duration, the run finishes at once. With a delay but no duration,
        // it waits and then jumps to the end values. Otherwise iTween drives evUpdate from 0 to 1
        // and calls evEnd. For example, duration 0 with delay 0.5 shows the start for half a
        // second and then the end.
        if (delay <= 0.0F
            && duration <= 0.0F) {
            evUpdate(1.0F);
            evEnd();
        } else if (duration <= 0.0F) {
            _delayEndCoroutine = StartCoroutine(delayEvEnd(delay));
        } else {
            evUpdate(0.0F);
            iTweenManager.PlayWithHashTable(
                kANIMATION_NAME + _animationName, 0.0F, 1.0F, duration, delay, "evUpdate", easeType.ToString(), loopType, gameObject, "evEnd", gameObject);
        }
    }

    private IEnumerator delayEvEnd(float t) {
        yield return new WaitForSeconds(t);
        _delayEndCoroutine = null;
        evUpdate(1.0F);
        evEnd();
    }

    /// <summary>
    /// アニメーション中に呼ばれるコールバック
    /// </summary>
    private void evUpdate(float v) {
        // Each value is start + difference × v; for example, a rotation from 10 to 40 at v = 0.5
        // gives 25.
        float rotateZ = _homeRotateZ + _difRotateZ * v;
        if (rotateZ != gameObject.transform.localRotation.z) {
            csAssistFunc.RotationformSetZ(gameObject.transform, rotateZ);
        }
        if (evUpdateRotateZ != null) {
            evUpdateRotateZ(rotateZ);
        }

        Vector3 pos = new Vector3(_homePos.x + _difVec.x * v, _homePos.y + _difVec.y * v, _homePos.z + _difVec.z * v);
        gameObject.transform.localPosition = pos;
        if (evUpdatePos != null) {
            evUpdatePos(pos);
        }

        Vector3 scale = new Vector3(
            _homeScale.x + _difScale.x * v,
            _homeScale.y + _difScale.y * v,
            _homeScale.z + _difScale.z * v);
        gameObject.transform.localScale = scale;
        if (evUpdateScale != null) {
            evUpdateScale(scale);
        }

        float alpha = _homeAlpha + _difAlpha * v;
        // The alpha goes to a widget only when _alphaTarget is set; otherwise the evUpdateAlpha
        // listeners are its only consumers.
        if (_alphaTarget != null) {
            _alphaTarget.alpha = alpha;
        }

        if (evUpdateAlpha != null) {
            evUpdateAlpha(alpha);
        }
    }

    /// <summary>
    /// アニメーション終了時に呼ばれるコールバック
    /// </summary>
    private void evEnd() {
        if (C.IsShowCameraworkDebugLog) {
            Debug.Log("csStoryTranslate.evEnd = " + _translateInfo.Description());
        }

        // A run started by a direct DoTranslate call may have no info, and then the inspector loop
        // type decides whether the run ends.
        if (_translateInfo != null) {
            if (_translateInfo.OriginalLoopType == csStoryTranslateInfo.TranslateLoopType.chain
                || _translateInfo.OriginalLoopType == csStoryTranslateInfo.TranslateLoopType.chainLoop) {
                csStoryTranslateInfo info
                    = C.GM().StrMgr.Translate.GetTranslate(_translateInfo.NextSubKey());
                // When no entry is found for the next sub-key, the chain stops.
                if (info != null) {
                    DoTranslate(info);
                } else {
                    _isAnimating = false;
                    Stop();
                }
            } else if (_translateInfo.LoopType == iTween.LoopType.none) {
                _isAnimating = false;
                Stop();
            }
        } else {
            if (_loopType == iTween.LoopType.none) {
                _isAnimating = false;
                Stop();
            }
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop() {
        translateName = null;

        // Cancels both ways a run can end, the named tween and the delay coroutine, so that
        // neither calls evEnd later.
        iTween.StopByName(gameObject, kANIMATION_NAME + _animationName);
        if (_delayEndCoroutine != null) {
            StopCoroutine(_delayEndCoroutine);
            _delayEndCoroutine = null;
        }
        _isAnimating = false;
    }

    /// <summary>
    /// 変更前の値に戻す
    /// </summary>
    public void Reset() {
        // Raises each event with the restored value so that listeners follow the object back.
        csAssistFunc.RotationformSetZ(gameObject.transform, _orgRotateZ);
        if (evUpdateRotateZ != null) {
            evUpdateRotateZ(_orgRotateZ);
        }

        gameObject.transform.localPosition = _orgPos;
        if (evUpdatePos != null) {
            evUpdatePos(_orgPos);
        }

        Vector3 orgScale = new Vector3(_orgScale.x, _orgScale.y, _orgScale.z);
        gameObject.transform.localScale = orgScale;
        if (evUpdateScale != null) {
            evUpdateScale(orgScale);
        }

        if (_alphaTarget != null) {
            _alphaTarget.alpha = _orgAlpha;
        }

        if (evUpdateAlpha != null) {
            evUpdateAlpha(_orgAlpha);
        }

    }
}
