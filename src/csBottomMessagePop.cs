/*
 * Shows a short message near the bottom of the screen, with an optional icon, and then removes
 * itself. A static showMessage call instantiates the prefab under the MainRoot-tagged object with
 * its panel above every active panel, positions it and calls Init. Unity's Start then lays out the
 * icon and label and plays the show clip. A coroutine waits the viewing time, plays the same clip
 * backwards, waits out its length, raises evClose and destroys the object. Each call makes a new
 * instance, so several messages can be on screen at once.
 */
using UnityEngine;
using System.Collections;

public class csBottomMessagePop : MonoBehaviour
{
    /// <summary>
    /// Bottom message pop does not kind of fixed pops.
    /// It makes multiple pops at a result. 
    /// </summary>

    public enum IconType
    {
        None,
        KaitouUsedTicket,
        ThiefUseCoin,
        Max,
    }
    /// <summary>
    /// The three tables are indexed by IconType in enum order: 0 None, 1 KaitouUsedTicket, 2
    /// ThiefUseCoin. Row 0 puts the label at the origin and carries no icon.
    /// </summary>
    static readonly Vector2[] kPosIcons =
    {
        new Vector2(),
        new Vector2(-110,0),    //! 注意アイコン
        new Vector2(-88,0),     //! +, -, 星, ...
    };
    static readonly Vector2[] kPosLabels =
    {
        new Vector2(),
        new Vector2(36,-1),    //! 注意
        new Vector2(-65, 1.5f),     //! +, -, 星, ...
    };

    static readonly string[] kImgIcons =
    {
        string.Empty,
        "img_popup_attention",
        "img_home_star_star",
    };

    [SerializeField]
    UIPanel _panel;
    [SerializeField]
    UILabel _labelMessage;
    [SerializeField]
    Animation _anim;
    [SerializeField]
    UISprite _spriteIcon;

    IconType _iconType;
    string _strMessage;
    float _viewingTime;

    const int defaultPosZ = -660;


    /// <summary>
    /// Local z given to every new instance.
    /// </summary>
    static int posZ = -630;

    /// <summary>
    /// One clip serves both directions: it plays forward to show and backward to hide.
    /// </summary>
    string _aniName = "BottomMessageHighHeight";

    const int centeredLabelWidth = 280;

    const int posOffset = 30;

    public delegate void OnClose(csBottomMessagePop messagePop);
    public event OnClose evClose;




    public static GameObject showMessage(IconType type, string message)
    {
        // Defaults are 1.5 seconds on screen at position (0, -275).
        return showMessage(type, message, 1.5f);
    }

    public static GameObject showMessage(IconType type, string message, float viewingTime)
    {
        return showMessage(type, message, viewingTime, new Vector2(0, -275));
    }

    public static GameObject showMessage(IconType type, string message, float viewingTime, Vector2 pos)
    {
        // When no MainRoot-tagged object exists, this returns null and nothing is shown.
        GameObject obj = getPop();
        if (obj != null)
        {
            csBottomMessagePop bm = obj.GetComponent<csBottomMessagePop>();

            csAssistFunc.LocalTransformSetXAndY(bm.transform, pos.x, pos.y);
            // Init runs before Unity's Start, so the icon type it stores is in place when Start
            // lays out the label.
            bm.Init(type, message, viewingTime);
        }

        return obj;
    }

    static GameObject getPop()
    {
        GameObject item = null;

        UnityEngine.GameObject obj = UnityEngine.GameObject.FindWithTag("MainRoot");

        if (obj == null)
        {
            UnityEngine.Debug.Log("$$$$$$$$$$$$ Set Tag!!! MainRoot $$$$$$$$$$$$$$");
        }
        else
        {
            item = createInstance(obj);
        }

        return item;
    }

    //! 현재 화면의 최상위 depth를 반환합니다.
    public static int getForegroundDepth()
    {
        // The search starts at 0, so no active panels, or only negative depths, give 0.
        UIPanel[] panels = NGUITools.FindActive<UIPanel>();
        int depth = 0;
        for (int i = 0, imax = panels.Length; i < imax; ++i)
        {
            UIPanel p = panels[i];
            if (p.depth > depth)
            {
                depth = p.depth;
            }
        }
        return depth;
    }

    static GameObject createInstance(GameObject parent)
    {
        int depth = getForegroundDepth();
        string path = "Project/Thief/Prefabs/Common/BottomMessage";

        GameObject item = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        csAssistFunc.LocalTransformSetZ(item.transform, posZ);

        UIPanel panel = item.GetComponent<UIPanel>();
        // The panel goes one above the highest active depth. For example, a top panel at 12 gives
        // 13, so the message draws over it.
        panel.depth = depth + 1;

        return item;
    }

	void Start () 
    {
        // Layout runs only when an icon sprite is wired. Without one, the label keeps its prefab
        // layout.
        if (_spriteIcon != null)
        {
            _spriteIcon.spriteName = kImgIcons[(int)_iconType];

            if (_iconType == IconType.None)
            {
                // With no icon, the label is centered and fixed at 280 wide so it sits in the
                // middle of the bar.
                _labelMessage.pivot = UIWidget.Pivot.Center;
                _labelMessage.alignment = NGUIText.Alignment.Center;
                _labelMessage.width = centeredLabelWidth;
                _labelMessage.MarkAsChanged();
            }
            else
            {
                _labelMessage.pivot = UIWidget.Pivot.Left;
            }

            _spriteIcon.gameObject.SetActive(_iconType != IconType.None);

            csAssistFunc.LocalTransformSetXAndY(_spriteIcon.transform, kPosIcons[(int)_iconType].x, kPosIcons[(int)_iconType].y);
            csAssistFunc.LocalTransformSetXAndY(_labelMessage.transform, kPosLabels[(int)_iconType].x, kPosLabels[(int)_iconType].y);
        }

        // This runs even without a sprite, so every message still shows and closes on its own.
        animationShow();
	}

    void Init(IconType type, string title, float viewingTime)
    {
        _strMessage = title;
        _viewingTime = viewingTime;
        _iconType = type;

        if (_labelMessage != null)
        {
            _labelMessage.text = _strMessage;
        }
    }

    void OnDestory()
    {
        _strMessage = null;
        evClose = null;
    }

    void closePopup()
    {
        // Listeners run before Destroy, while the object is still intact.
        if (this.evClose != null)
            this.evClose(this);

        Destroy(gameObject);
    }

    IEnumerator delay()
    {
        // The wait starts with the show clip, so the show animation's time counts toward the
        // viewing time.
        yield return new WaitForSeconds(_viewingTime);
        animationClose();
    }
    #region animation

	void animationShow()
	{
        _anim.animation[_aniName].speed = 1;
        _anim.animation[_aniName].time = 0;
		_anim.Play(_aniName);
		StartCoroutine(delay());
	}

	void animationClose()
	{
        // A negative speed, starting from the clip's end, plays it backwards to its first frame.
        _anim.animation[_aniName].speed = -1;
        _anim.animation[_aniName].time = _anim.animation[_aniName].length;
        _anim.Play(_aniName);
		StartCoroutine(delayRemove());
	}

	IEnumerator delayRemove()
	{
		// The extra 0.1 s lets the reverse play finish first. With 1.5 s of viewing and a 0.5 s
		// clip, the object is destroyed 2.1 s after it was shown.
		yield return new WaitForSeconds(_anim.animation[_aniName].length + 0.1f);
		closePopup();
	}

	#endregion
};
