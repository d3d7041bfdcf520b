/*
 * Drives the story scene's camera: each camera work moves and rotates the camera from a start
 * state to an end state, shakes it, stops it, or plays a chain of such works one after another. A
 * CameraWorkInfo read from the tables is first resolved against the talk characters or the current
 * camera. It is then either handed to iTween or jumped straight to its end. iTween feeds a 0 to 1
 * value into evUpdate and calls evEnd when done. evEnd either starts the next chain entry or, for
 * a non-looping work, raises evCameraWorkEnd and stops. Stop bumps a serial that the delay
 * coroutines check, so any newer work or stop cancels the pending ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// -------------------------------------------------------------------------
// C.IsShowCameraworkDebugLog  がtrue の場合、カメラワークの動作がログに出力される

/**
 * カメラワークを処理するクラス
 * csStoryScene内の子階層にアタッチされていることが前提となっています。
 */
public class csStoryCameraWork : MonoBehaviour
{
    // ----------------------------------------------------
    // 仕様上の画面の大きさ
    private const float BG_W = 3024;
    private const float BG_H = 1512;
    private const float BG_H_WIGGLE_ROOM = 14;

    // カメラのZ方向移動限界
    private float _fovRad;                                                    // カメラのFieldOfViewを計算しておく
    private float _Z_LEN_MAX;

    // スクリーンのカメラ
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private csCameraShake _cameraShake;
    // カメラワーク情報
    private Vector3     _homePos;
    /// <summary>
    /// _homePos and _difVec describe the move being played: evUpdate places the camera at _homePos
    /// + _difVec * v, so v = 0 is the start and v = 1 the target.
    /// </summary>
    private Vector3     _difVec;
    private float       _homeRotateZ;                                         // 初期状態に戻す際に使用するローテーション情報
    /// <summary>
    /// Z rotation added over the whole work; evUpdate applies _homeRotateZ + _difRotateZ * v.
    /// </summary>
    private float       _difRotateZ;
    /// <summary>
    /// Index into TalkChars used when a work's type is talk or talk_f; it is set from outside and
    /// read only when such a work is resolved.
    /// </summary>
    private int         _uImgIdx;
    private csTalkChar[] _talkChar;
    /// <summary>
    /// The info last given to CameraWorkFromInfo; CameraWorkReplay plays it again and
    /// evCameraWorkEnd reports it, even when a chain entry is what actually finished.
    /// </summary>
    private CameraWorkInfo _originalCameraInfo      = null;
    /// <summary>
    /// Record of the work now playing, reused for every work: each operation re-Inits it, Stop
    /// overwrites it with a stop-type record, and evEnd reads its LoopType to decide whether the
    /// work has ended.
    /// </summary>
    private CameraWorkInfo _camInfo                 = null;
    public delegate void CameraWorkEnd(CameraWorkInfo info);
    /// <summary>
    /// Raised when a non-looping work, or the last entry of a chain, has ended; its argument is the
    /// info given to CameraWorkFromInfo.
    /// </summary>
    public event CameraWorkEnd evCameraWorkEnd;
    /// <summary>
    /// Infos of the chain being played, looked up from its keys; it is emptied whenever a new
    /// single work or chain starts.
    /// </summary>
    private List<CameraWorkInfo> _chainList         = null;
    /// <summary>
    /// Position in _chainList of the entry now playing; evEnd moves it forward.
    /// </summary>
    private int                  _currentChainIdx   = 0;
    private bool                 _isAnimating       = false;
    /// <summary>
    /// Stamp of the current work: Stop increments it, and delayEvEnd and DelayStop capture it at
    /// start and do nothing if it changed while they waited, so a newer work cancels them.
    /// </summary>
    private int                  _workSerial        = 0;

    /// <summary>
    /// Order matters: AdjustToPos finds the talk image index by subtracting img1 or img1_f, so
    /// img1..img7 and img1_f..img7_f must stay consecutive. SetDictionary parses table type values
    /// by these exact names.
    /// </summary>
    public enum CameraWorkType : int
    {
        camera = 0,
        camerashake,
        relative,
        img1,
        img2,
        img3,
        img4,
        img5,
        img6,
        img7,
        talk,
        img1_f,
        img2_f,
        img3_f,
        img4_f,
        img5_f,
        img6_f,
        img7_f,
        talk_f,
        chain,
        shake,
        stop
    }

    /**
     * StroryContentのカメラを受け取る
     */
    public Camera ContentCamera { get { return _camera; } }

    /// <summary>
    /// While a work plays, this returns the work's target ToPos rather than where the camera is
    /// now, so a caller saving it gets the place the camera is heading for.
    /// </summary>
    public Vector3 ContentCameraPos
    {
        get
        {
            if (IsAnimating)
            {
                return CamInfo.ToPos;
            }
            else
            {
                return _camera.gameObject.transform.localPosition;
            }
        }
    }

    public int UImgIdx
    {
        get { return _uImgIdx; }
        set { _uImgIdx = value; }
    }

    public csTalkChar[] TalkChars
    {
        get { return _talkChar; }
        set { _talkChar = value; }
    }

    public CameraWorkInfo CamInfo
    {
        get { return _camInfo; }
    }

    public List<CameraWorkInfo> ChainList
    {
        get { return _chainList; }
        set { _chainList = value; }
    }

    public bool IsAnimating
    {
        get { return _isAnimating; }
    }

    /**
     * カメラ移動の際に、オブジェクトの参照をしている状態から
     * 初期化して、初期値に戻す
     */
    private void Awake() {

        _fovRad = _camera.fieldOfView * Mathf.PI / 180;                   // カメラのFieldOfViewを計算しておく
        _Z_LEN_MAX = 756 * Mathf.Sin(_fovRad) - BG_H_WIGGLE_ROOM; // カメラのZ方向移動限界

        // カメラ情報の初期化
        _camInfo            = new CameraWorkInfo();
        // The info keeps a back-reference to this component; resolving its positions reads the
        // camera and the talk characters through it.
        _camInfo.StoryCameraWork = this;
        _chainList          = new List<CameraWorkInfo>();
        // Captures the camera's starting transform as the home state.
        InitAnimation();
    }

    /**
     * UnityEventFunction デストラクタ
     */
    private void OnDestroy()
    {
        // Stops the tween on this object and bumps the serial, so any waiting coroutine ends
        // without touching the camera.
        Stop();
    }

    /**
     * カメラの初期化
     */
    private void InitAnimation() {
        // Stop comes first, so a running tween or pending delay cannot move the camera after the
        // new home state is captured.
        Stop();

        // カメラを初期値に戻す処理を設定
        _homeRotateZ = _camera.gameObject.transform.localRotation.z;
        _difRotateZ  = 0.0f;

        _homePos = _camera.gameObject.transform.localPosition;
        _difVec.x = _difVec.y = _difVec.z = 0.0f;

        // Resets both the inherited fields and this class's type and shake flag.
        _camInfo.Clear();
        _camInfo.ClearCameraWorkInfo();
    }

    #region CameraWork Operation
    // ----------------------------------------------------
    // カメラワークの操作

    /**
     * カメラの移動可能範囲にjudge
     */
    private Vector3 AdjustPosition(Vector3 org) {
        return org;
    }

    /**
     * 最後に指定されたカメラワークを再生し直す
     */
    public void CameraWorkReplay() {
        // Passes null through when nothing has been played yet, and CameraWorkFromInfo ignores
        // null.
        CameraWorkFromInfo(_originalCameraInfo);
    }

    private void CameraWorkPlay(CameraWorkInfo info)
    {
        // Resolves ToPos against characters or the current camera before playing. Each play starts
        // again from the table's offset, so replaying the same info does not add it twice.
        info.AdjustPositionWithCamType();

        // shake and stop have their own handling; every other type is a plain move and rotate,
        // including camerashake and the image, talk and relative types already resolved into
        // ToPos.
        switch(info.CamType)
        {
            case CameraWorkType.shake:
                PlayShakeCamera(info);
                break;
            case CameraWorkType.stop:
                // A stop with no delay ends at once. With a delay, the work counts as animating
                // until DelayStop fires, and a newer work started meanwhile cancels it through the
                // serial.
                if (info.Delay <= 0.0f)
                {
                    // Stop does not go through evEnd, so on this path no evCameraWorkEnd is raised
                    // and a chain does not move on to a later entry.
                    Stop();
                }
                else
                {
                    if (_isAnimating == false) {
                        _isAnimating = true;
                    }
                    _camInfo.Delay = info.Delay;
                    StartCoroutine(DelayStop(info.Delay));
                }
                break;
            default:
                DoCameraWork(info);
                break;
        }
        // Set after the work starts, so the shake component follows the latest work: it is on for
        // the camerashake type or any work flagged IsCamerashake, and off otherwise.
        _cameraShake.ShakeEnabled = (info.CamType == CameraWorkType.camerashake || info.IsCamerashake);
    }

    public void CameraWorkFromInfo(CameraWorkInfo info) {
        if (info != null)
        {
            // Stored before playing, so Replay and the end event refer to this outer info rather
            // than to a chain entry.
            _originalCameraInfo = info;
            if (info.IsChain)
            {
                ChainCameraWork(info);
            }
            else
            {
                CameraWork(info);
            }
        }
    }
    private void CameraWork(CameraWorkInfo info)
    {
        if (info == null)
        {
            return;
        }

        // Clearing the chain keeps a later evEnd from advancing into the entries of a chain that
        // this work replaced.
        ChainReset();

        info.StoryCameraWork = this;
        CameraWorkPlay(info);
    }


    private void ChainCameraWork(CameraWorkInfo chainInfo)
    {
        if (chainInfo == null && !chainInfo.IsChain)
        {
            return;
        }

        ChainReset();

        chainInfo.StoryCameraWork = this;
        csGameManager mgr = csGameManager.ShareInstance<csGameManager>();
        // Each key is looked up in the game manager's camera work table. LoopType is forced to
        // none on every entry, so the last entry's end takes evEnd's finishing branch.
        for(int i = 0; i < chainInfo.Chains.Count; i++)
        {
            string cKey = chainInfo.Chains[i];
            if(C.IsShowCameraworkDebugLog)
            {
                Debug.Log("cKey = " + cKey);
            }
            CameraWorkInfo info = mgr.StrMgr.Cameraworks.GetCamerawork(cKey);
            info.StoryCameraWork    = this;
            info.LoopType           = iTween.LoopType.none;

            _chainList.Add(info);
        }

        // Only the first entry starts here; evEnd starts each following entry when the previous
        // one ends. Example: keys a, b, c play a now, b after a's evEnd, c after b's, and c's
        // evEnd raises evCameraWorkEnd.
        CameraWorkPlay(_chainList[0]);
    }

    private void ChainReset()
    {
        _currentChainIdx = 0;
        _chainList.Clear();
    }

    /**
     * カメラの処理を開始します。
     * @param toPos         移動先位置情報
     * @param fromPos       移動元位置情報
     * @param rotateToZ     回転先Z
     * @param rotateFromZ   回転元Z
     * @param duration      カメラ演出を実行する秒数
     * @param delay         開始までの秒数
     * @param easeType      EaseType
     * @param loopType      LoopType
     * @param isCamerashake カメラシェイクのチェック
     */
    public void DoCameraWork(Vector3 toPos, Vector3 fromPos, float rotateToZ, float rotateFromZ, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType, bool isCamerashake)
    {
        // InitAnimation stops any running work; SetRotate and SetMove then replace the home values
        // with the from values.
        InitAnimation();
        SetRotate(rotateToZ, rotateFromZ);
        SetMove(toPos, fromPos);
        // The camera is snapped to the from rotation and position before the tween, so the first
        // evUpdate does not jump from wherever the camera was.
        csAssistFunc.RotationformSetZ(_camera.gameObject.transform, _homeRotateZ); // 変な順番ですが外でセットしてください
        _camera.gameObject.transform.localPosition = _homePos;

        _camInfo.Init(duration, delay, CameraWorkType.camera, easeType, loopType, toPos, fromPos, rotateToZ, rotateFromZ, isCamerashake);

        StartAnimation(duration, delay, easeType, loopType);
    }

    public void DoCameraWork(CameraWorkInfo info)
    {
        DoCameraWork(info.ToPos, info.FromPos, info.ToRotateZ, info.FromRotateZ, info.Duration, info.Delay, info.EaseType, info.LoopType, info.IsCamerashake);
    }

    private void StartAnimation(float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType) {
        // No delay and no duration: jumps to the end state and ends synchronously, which in a
        // chain plays the next entry within this same call. Delay only: waits in delayEvEnd, then
        // jumps. Otherwise iTween tweens 0 to 1 over the duration after the delay, calling
        // evUpdate each step and evEnd on completion.
        if (delay <= 0.0f && duration <= 0.0f) {
            evUpdate(1.0f);
            evEnd();
        }else if (duration <= 0.0f) {
            StartCoroutine(delayEvEnd(delay));
        }else {
            iTweenManager.PlayWithHashTable(
                                            0.0f,
                                            1.0f,
                                            duration,
                                            delay,
                                            "evUpdate",
                                            easeType.ToString(),
                                            loopType,
                                            this.gameObject,
                                            "evEnd",
                                            this.gameObject
            );
        }
    }

    private IEnumerator delayEvEnd(float t) {
        // The serial is taken when the coroutine starts, which is after InitAnimation's Stop, so
        // only a later Stop or a later work makes it bail out.
        int serial = _workSerial;
        yield return new WaitForSeconds(t);
        if (serial != _workSerial)
        {
            yield break;
        }
        evUpdate(1.0f);
        evEnd();
    }

    private void SetRotate(float to, float from)
    {
        // Marks the camera busy at once, so ContentCameraPos reports the target even before the
        // tween starts.
        _isAnimating    = true;
        _homeRotateZ    = from;
        // Example: from 10 to 30 gives a difference of 20, so v = 0.5 in evUpdate sets 10 + 20 *
        // 0.5 = 20.
        _difRotateZ     = to - from;
        
    }
    public void RotateToZFromZ(float to, float from, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        InitAnimation();
        SetRotate(to, from);
        csAssistFunc.RotationformSetZ(_camera.gameObject.transform, _homeRotateZ); // 変な順番ですが外でセットしてください

        // Recorded with zero positions, but the camera does not move: InitAnimation set _homePos
        // to the current position with zero difference.
        _camInfo.Init(duration, delay, CameraWorkType.camera, easeType, loopType, Vector3.zero, Vector3.zero, to, from, false);

        StartAnimation(duration, delay, easeType, loopType);
    }
    public void RotateToZ(float rotateZ, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        // The current Z rotation is the starting value.
        RotateToZFromZ(rotateZ, _camera.gameObject.transform.localRotation.z, duration, delay, easeType, loopType);
    }

    private void SetMove(Vector3 to, Vector3 from)
    {
        _isAnimating    = true;
        to              = AdjustPosition(to);
        from            = AdjustPosition(from);
        _homePos        = from;
        // Example: from (0,0,-100) to (100,50,-100) gives (100,50,0); at v = 0.5, evUpdate places
        // the camera at (50,25,-100).
        _difVec         = new Vector3(to.x - from.x, to.y - from.y, to.z - from.z);
    }

    public void MoveToPositionFromPosition(Vector3 to, Vector3 from, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        InitAnimation();

        SetMove(to, from);

        // Snap to the start position; rotation stays as is, because InitAnimation kept its current
        // value as home with zero difference.
        _camera.gameObject.transform.localPosition = _homePos;

        _camInfo.Init(duration, delay, CameraWorkType.camera, easeType, loopType, to, from, 0.0f, 0.0f, false);

        StartAnimation(duration, delay, easeType, loopType);
    }

    public void MoveToPosition(Vector3 position, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        // The current position is the starting point.
        MoveToPositionFromPosition(position, _camera.gameObject.transform.localPosition, duration, delay, easeType, loopType);
    }
    /**
     * iTween ValueTo第三引数のupdateメソッド
     */
    private void evUpdate(float v)
    {
        float rotZ = _homeRotateZ + (_difRotateZ * v);
        // Rotation is written only when the value changed, so a pure move never rewrites it.
        if(rotZ != _camera.transform.localRotation.z)
        {
            csAssistFunc.RotationformSetZ(_camera.gameObject.transform, rotZ);
        }

        // Plain blend of home and difference; any easing is already applied to v by iTween using
        // the work's ease type.
        var t = new Vector3(_homePos.x + _difVec.x * v,
                        _homePos.y + _difVec.y * v,
                        _homePos.z + _difVec.z * v);
        _camera.gameObject.transform.localPosition = AdjustPosition(t);
    }

    private void evEnd()
    {
        if(C.IsShowCameraworkDebugLog)
        {
            Debug.Log("evEnd = " + _camInfo.Description());
        }

        // More chain entries remain, so the next one plays. Example: with three entries, the ends
        // of entries 0 and 1 start entries 1 and 2; after entry 2, the check 3 < 3 fails and the
        // finishing branch is tried.
        if(0 < _chainList.Count && (_currentChainIdx + 1) < _chainList.Count)
        {
            ++_currentChainIdx;
            CameraWorkPlay(_chainList[_currentChainIdx]);
        }
        else if (_camInfo.LoopType == iTween.LoopType.none)
        {
            // When LoopType is not none, evEnd leaves everything as is. Only a non-looping work
            // clears the busy flag, reports the outer info and resets through Stop.
            _isAnimating = false;

            if (evCameraWorkEnd != null)
            {
                evCameraWorkEnd(_originalCameraInfo);
            }

            Stop();
        }
    }

    public void PlayShakeCamera(Vector3 pos, float duration, float delay, iTween.EaseType easeType, iTween.LoopType loopType)
    {
        Stop();

        _isAnimating = true;

        _camInfo.Init(duration, delay, CameraWorkType.shake, easeType, loopType, pos, Vector3.zero, 0.0f, 0.0f, false);

        // The camera is placed at pos, and iTween shakes it by up to 0.2 units on x and y without
        // using evUpdate; evEnd still runs on completion.
        _camera.gameObject.transform.localPosition = AdjustPosition(pos);
        float x = 0.2f;
        float y = 0.2f;
        iTween.ShakePosition(_camera.gameObject, iTween.Hash("x", x, "y", y,
                                                           "time", duration,
                                                           "delay", delay,
                                                           "easetype", easeType,
                                                           "loopType", loopType.ToString(),
                                                           "oncomplete", "evEnd",
                                                           "oncompletetarget", this.gameObject
                            ));
    }

    public void PlayShakeCamera(CameraWorkInfo info)
    {
        
        // The shake position is the ToPos already resolved by AdjustPositionWithCamType.
        PlayShakeCamera(info.ToPos, info.Duration, info.Delay, info.EaseType, info.LoopType);
    }

    private IEnumerator DelayStop(float wait)
    {
        // The stop only happens if no newer work or stop ran during the wait.
        int serial = _workSerial;
        yield return new WaitForSeconds(wait);
        if (serial == _workSerial)
        {
            Stop();
        }
    }

    public void Stop()
    {
        // _camInfo becomes a stop-type record with zero values and no loop, so CamInfo no longer
        // describes the previous work.
        _camInfo.Init(0.0f, 0.0f, CameraWorkType.stop, iTween.EaseType.linear, iTween.LoopType.none, Vector3.zero, Vector3.zero, 0.0f, 0.0f, false);
        iTweenManager.Stop(this.gameObject);
        _workSerial++;
        _isAnimating = false;
    }
    #endregion

    // ----------------------------------------------------
    public class CameraWorkInfo : csStoryTranslateInfo
    {
        // ----------------------------------------------------
        // 後に格納されますので、同じにしておいてください
        private CameraWorkType _camType = CameraWorkType.camera;
        /// <summary>
        /// The type is set only by SetDictionary and Init, and ClearCameraWorkInfo resets it to
        /// camera.
        /// </summary>
        public CameraWorkType CamType { get { return _camType; } }

        private bool _isCamerashake     = false;
        public bool IsCamerashake
        {
            get { return _isCamerashake; }
            set { _isCamerashake = value; }
        }


        private List<string> _chains    = null;
        public List<string> Chains
        {
            get { return _chains; }
            set { _chains = value; }
        }

        public bool IsChain
        {
            // Example: type chain with keys [a, b] is a chain; type chain with an empty or missing
            // list is not, and plays as a single work.
            get { return (_camType == CameraWorkType.chain && Chains != null && 0 < Chains.Count); }
        }

        /// <summary>
        /// Owning component, set before each play; resolving positions reads the camera and
        /// TalkChars through it, so it must be set before AdjustPositionWithCamType.
        /// </summary>
        private csStoryCameraWork _storyCameraWork    = null;
        // ToPos as the table gave it, kept by the first AdjustPositionWithCamType
        private Vector3? _offsetToPos = null;
        public csStoryCameraWork StoryCameraWork
        {
            get { return _storyCameraWork; }
            set { _storyCameraWork = value; }
        }

        public CameraWorkInfo()
            : base()
        {
            
        }

        public string Description()
        {
            string ret = base.Description();
            ret += "CAMTYPE:" + CamType.ToString() + ",ISCAMERASHAKE:" + IsCamerashake.ToString();
            return ret;
        }

        public void ClearCameraWorkInfo()
        {
            // Resets only this class's fields; the inherited ones are reset by Clear.
            _camType = CameraWorkType.camera;
            _isCamerashake = false;
        }

        public void Init(float duration, float delay, CameraWorkType camType, iTween.EaseType easeType, iTween.LoopType loopType, Vector3 toPos, Vector3 fromPos, float toRotateZ, float fromRotateZ, bool isCamerashake)
        {
            // Base Init gets zero vectors and values for its remaining parameters; the
            // camera-specific fields are set afterwards.
            Init(duration, delay, easeType, loopType, toPos, fromPos, toRotateZ, fromRotateZ, Vector2.zero, Vector2.zero, 0.0f, 0.0f);

            ClearCameraWorkInfo();
            _camType        = camType;
            _isCamerashake  = isCamerashake;
        }
        public override void SetDictionary(Dictionary<string, string> dic)
        {
            // A null or empty row changes nothing, not even the inherited fields.
            if (dic == null || dic.Count == 0)
            {
                return;
            }

            base.SetDictionary(dic);
            if (dic.ContainsKey("type"))
            {
                string key          = dic["type"];
                // Example: "chain:a:b" splits into [chain, a, b], giving type chain with Chains
                // [a, b]; a bare "chain" leaves Chains unset. Any other value is parsed whole, so
                // it must be exactly one enum name such as img3 or talk_f, or Enum.Parse throws.
                string[] tmp        = key.Split(new Char[] { ':' });
                if (1 < tmp.Length && tmp[0].Equals(CameraWorkType.chain.ToString()))
                {
                    key             = tmp[0];
                    _chains   = new List<string>(tmp);
                    _chains.RemoveAt(0);
                }
                _camType            = (CameraWorkType)System.Enum.Parse(typeof(CameraWorkType), key);
            }
            if (dic.ContainsKey("is_camerashake"))
            {
                // Any value that csAssistFunc.ToInt turns into a nonzero number sets the flag.
                _isCamerashake = (csAssistFunc.ToInt(dic["is_camerashake"]) != 0) ? true : false;
            }
        }

        public void AdjustPositionWithCamType()
        {
            if (_offsetToPos == null)
            {
                _offsetToPos = ToPos;
            }
            // Example: table ToPos (10,0,0) with a character at (100,50,0) gives (110,50,0) on
            // every play, not (210,50,0) on the second.
            ToPos = _offsetToPos.Value;
            AdjustToPos();
            AdjustFromPos(_storyCameraWork.ContentCamera.gameObject);
        }

        // ----------------------------------------------------
        // 移動先を調整
        private void AdjustToPos()
        {
            // TOスプライト位置を調整：トーク画像
            if (CameraWorkType.img1 <= CamType && CamType <= CameraWorkType.img7 || CamType == CameraWorkType.talk)
            {
                // トーク画像の大本のposition
                int imgIdx = (int)CamType - (int)CameraWorkType.img1;
                // トーク画像を参照するよう書き換え
                if (CamType == CameraWorkType.talk)
                {
                    // img1..img7 map to indexes 0..6 (img3 gives 2); talk uses the index set on
                    // the owner instead.
                    imgIdx = _storyCameraWork.UImgIdx;
                }

                // スプライトのcsTalkChar分調整
                // 中身をPrefabを参照して確認してください
                // csTalkChar.PosTweenObjはcsTalkChar.csTalkCharEyeMouseの親です
                Vector3 org = _storyCameraWork.TalkChars[imgIdx].gameObject.transform.parent.localPosition;
                // The target is the parent's local position plus the character's local position
                // plus the table offset. Example: parent (100,0,0), character (0,20,0) and offset
                // (0,30,-50) give (100,50,-50).
                org.x += _storyCameraWork.TalkChars[imgIdx].gameObject.transform.localPosition.x;
                org.y += _storyCameraWork.TalkChars[imgIdx].gameObject.transform.localPosition.y;
                org.z += _storyCameraWork.TalkChars[imgIdx].gameObject.transform.localPosition.z;
                // 
                org.x += ToPos.x;
                org.y += ToPos.y;
                org.z += ToPos.z;

                ToPos = org;

            }
            // TOスプライト位置を調整：バストアップ画像
            else if (CameraWorkType.img1_f <= CamType && CamType <= CameraWorkType.img7_f || CamType == CameraWorkType.talk_f)
            {
                // トーク画像の大本のposition
                int imgIdx = (int)CamType - (int)CameraWorkType.img1_f;
                // トーク画像を参照するよう書き換え
                if (CamType == CameraWorkType.talk_f)
                {
                    // Same index rule as above, counted from img1_f.
                    imgIdx = _storyCameraWork.UImgIdx;
                }

                // スプライトのcsTalkChar分調整
                // 中身をPrefabを参照して確認してください
                // csTalkChar.PosTweenObjはcsTalkChar.csTalkCharEyeMouseの親です
                Vector3 org = _storyCameraWork.TalkChars[imgIdx].gameObject.transform.parent.localPosition;
                org.x += _storyCameraWork.TalkChars[imgIdx].gameObject.transform.localPosition.x;
                org.y += _storyCameraWork.TalkChars[imgIdx].gameObject.transform.localPosition.y;
                org.z += _storyCameraWork.TalkChars[imgIdx].gameObject.transform.localPosition.z;
                // Bust-up types also add the AniSpriteM object's local position, so the camera
                // aims at that sprite rather than at the character root.
                org.x += _storyCameraWork.TalkChars[imgIdx].AniSpriteM.gameObject.transform.localPosition.x;
                org.y += _storyCameraWork.TalkChars[imgIdx].AniSpriteM.gameObject.transform.localPosition.y;
                org.z += _storyCameraWork.TalkChars[imgIdx].AniSpriteM.gameObject.transform.localPosition.z;
                // 
                org.x += ToPos.x;
                org.y += ToPos.y;
                org.z += ToPos.z;

                ToPos = org;

            }
            else if (CamType == CameraWorkType.relative)
            {
                // relative adds the offset to where the camera is at the moment of play. Example:
                // camera at (0,0,-500) and ToPos (50,0,0) give (50,0,-500).
                Vector3 org     = _storyCameraWork.ContentCamera.gameObject.transform.localPosition;
                org.x           += ToPos.x;
                org.y           += ToPos.y;
                org.z           += ToPos.z;
                ToPos           = org;
            }
            else
            {
                // Other types keep their own ToPos when ContainToPos reports true; otherwise the
                // target is the current camera position, so the work does not move the camera.
                if (!ContainToPos())
                {
                    ToPos                       = _storyCameraWork.ContentCamera.gameObject.transform.localPosition;;
                }
            }
        }
    }
}
