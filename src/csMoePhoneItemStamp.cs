/*
 * Builds and drives one stamp-style list entry. createInstanceFromPrefab loads the prefab and
 * passes the info to Init, and Start then lays out the stamp sprite and the already-read marker
 * for stamp, investigating and progress content. Investigating entries show a remaining-time
 * label, and progress entries show a fill bar with digit sprites. Update rewrites both every frame
 * from csMoePhone, so they stay current. Where the stamp is placed depends on the inherited
 * _isHeroine flag.
 */
using UnityEngine;

public class csMoePhoneItemStamp : csMoePhoneItem {
    [SerializeField]
    GameObject _objectDoing;
    [SerializeField]
    UILabel _doingLabelDoing;
    [SerializeField]
    GameObject _objectStamp;
    [SerializeField]
    UISprite _stampSpriteStamp;
    [SerializeField]
    GameObject _objectProgress;
    [SerializeField]
    UISprite _progressSpriteLevel;
    [SerializeField]
    UISprite _progressSpriteProgressFirst;
    [SerializeField]
    UISprite _progressSpriteProgressSecond;
    [SerializeField]
    UISprite _progressSpriteProgressThird;

    /// <summary>
    /// Stamp x positions: bottom-left anchor for non-heroine entries, bottom-right anchor for
    /// heroine entries.
    /// </summary>
    private static int kVALUE_STAMP_POS_LEFT = -215;
    private static int kVALUE_STAMP_POS_RIGHT = 258;
    /// <summary>
    /// Prefix for the digit sprites; a digit 0 to 9 is appended, so 7 gives "txt_request_7".
    /// </summary>
    private static string kSPRITENAME_PROGRESS_TXT = "txt_request_";
    
    public static csMoePhoneItemStamp createInstanceFromPrefab(csMoePhoneInfo info) {
        csMoePhoneItemStamp itemScript = csAssistFunc.LoadTargetProjectPrefab<csMoePhoneItemStamp>(C.MAINROOT(), "MoePhone", "MoePhoneItemStamp");
        // Init runs here, before Unity calls Start, so _moePhoneInfo is already set when Start
        // reads it.
        itemScript.Init(info);
        return itemScript;
    }

    protected override void Start() {
        base.Start();

        // 스탬프인 경우
        if (_moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.stamp ||
            _moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.investigating ||
            _moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.progress
        ) {
            _objectStamp.SetActive(true);
            
            // 스탬프 이미지 바꾸기
            string atlastName = _moePhoneInfo.Content;
            // For these content types, Content holds the name of the sprite to show.
            _stampSpriteStamp.spriteName = atlastName;
            
            if (!_isHeroine) {
                _stampSpriteStamp.pivot = UIWidget.Pivot.BottomLeft;
                // The stamp shares its y with the progress level sprite, so stamp and bar line up.
                _stampSpriteStamp.transform.localPosition = new Vector3(
                    kVALUE_STAMP_POS_LEFT,
                    _progressSpriteLevel.transform.localPosition.y, 0);
            } else {
                _stampSpriteStamp.pivot = UIWidget.Pivot.BottomRight;
                _stampSpriteStamp.transform.localPosition = new Vector3(
                    kVALUE_STAMP_POS_RIGHT,
                    _progressSpriteLevel.transform.localPosition.y, 0);
            }
            
            // Resizes the widget to the new sprite's native size, so the width and height read
            // below match this stamp.
            _stampSpriteStamp.MakePixelPerfect();
            
            // The marker sits half the stamp height below the stamp's y. Its x is the stamp x
            // minus the stamp width and the read margin; a heroine entry 100 wide gives 258 - 100
            // - margin.
            float _calc = _stampSpriteStamp.transform.localPosition.y - (_stampSpriteStamp.height * 0.5f);
            _objectAlreadyRead.transform.localPosition = new Vector3(
                _stampSpriteStamp.transform.localPosition.x - _stampSpriteStamp.width - kVALUE_READ_MARGIN,
                _calc, 0
            );
            
            if (_moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.investigating) {
                _objectDoing.SetActive(true);
                // The "@s" placeholder in the localized string is replaced by the remaining time.
                _doingLabelDoing.text = csGameManager.GetString("MP000001").Replace("@s", csMoePhone.GetMoeTimeLeft());
            }
            else if (_moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.progress) {
                _objectProgress.SetActive(true);
                
                // Progress as a percentage; the factor 0.01 turns it into a 0..1 fill, so 57.3
                // fills 0.573.
                float current = csMoePhone.GetMoeProgress() * _currentProgress;
                _progressSpriteLevel.fillAmount = (csMoePhone.GetMoeProgress() * _currentProgress) * 0.01f;
                
                // Ones and tens digits of the truncated value. For 57.3 these are "txt_request_7"
                // and "txt_request_5"; for 100 they are 0 and 0, and the third sprite below is
                // shown as well.
                _progressSpriteProgressFirst.spriteName = kSPRITENAME_PROGRESS_TXT + ((int)(current) % 10).ToString();
                _progressSpriteProgressSecond.spriteName = kSPRITENAME_PROGRESS_TXT + (((int)(current) / 10) % 10).ToString();
                
                // The third sprite is shown only when the value is 100 or more.
                _progressSpriteProgressThird.gameObject.SetActive(100.0f <= current);
            }
        }
    }

    protected override void Update() {
        base.Update();
        // 조사중일때는 남은 시간을 구한다
        if (_moePhoneInfo != null) {
            if (_moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.investigating) {
                _doingLabelDoing.text = csGameManager.GetString("MP000001").Replace("@s", csMoePhone.GetMoeTimeLeft());
            }
            else if (_moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.progress) {
                float current = csMoePhone.GetMoeProgress() * _currentProgress;
                _progressSpriteLevel.fillAmount = (csMoePhone.GetMoeProgress() * _currentProgress) * 0.01f;

                _progressSpriteProgressFirst.spriteName = kSPRITENAME_PROGRESS_TXT + ((int)current % 10).ToString();
                _progressSpriteProgressSecond.spriteName = kSPRITENAME_PROGRESS_TXT + (((int)current / 10) % 10).ToString();

                _progressSpriteProgressThird.gameObject.SetActive(100.0f <= current);
            }
        }
    }
    
    protected override void Init(csMoePhoneInfo info) {
        base.Init(info);
        // Fixed row height for this entry type, set after the base Init.
        height = 320;
    }
}
