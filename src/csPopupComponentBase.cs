/*
 * Base class for popups, providing creation helpers, shared setup in Awake and an animated close.
 * The static helpers instantiate a prefab under a parent and set its z, scale and depth, usually
 * one above every active panel. Awake can destroy a same-named duplicate; otherwise it finds the
 * game manager, adds a screen-wide collider and a dim backdrop, and sends analytics events. Start
 * plays the scale-in. OnBack leads to startCloseAnimation, whose tween calls evUpdate on each step
 * and evEnd at the end; evEnd calls close, which sends the close event and destroys the object.
 */
using UnityEngine;
using System;

public class csPopupComponentBase : MonoBehaviour
{
    [HideInInspector]
    private csGameManager _gm;
	private GameObject _objBlackFade;

    /// <summary>
    /// The panel faded by the close tween, looked up in startCloseAnimation.
    /// </summary>
    private UIPanel _animationPanel = null;

    /// <summary>
    /// When true, Awake destroys this popup if another object with the same name already exists, so
    /// only the first copy stays.
    /// </summary>
    protected bool _isMustOnlyOne = true;

    protected csGameManager GM
    {
        get
        {
            // Null when Awake found no GameManager-tagged object, unless setGM fills it.
            return _gm;
        }
    }

    //! parent 아래에 붙일 오브젝트의 프리팹 경로
    public static csPopupComponentBase getComponentFromPrefab(string path, UnityEngine.GameObject parent, float z)
    {
        UnityEngine.GameObject obj = NGUITools.AddChild(parent, UnityEngine.Resources.Load(path) as UnityEngine.GameObject);
        if (obj == null)
        {
            UnityEngine.Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
        }

        obj.transform.parent = parent.transform;
        // The float overload sets the z position and a 0.01 start scale. A call with an int
        // argument picks the depth overload instead, so the argument's type decides which overload
        // runs.
        obj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        csAssistFunc.LocalTransformSetZ(obj.transform, z);

        return obj.GetComponent<csPopupComponentBase>();
    }

    public static csPopupComponentBase getComponentFromPrefab(string path, UnityEngine.GameObject parent, int depth)
    {
        UnityEngine.GameObject obj = NGUITools.AddChild(parent, UnityEngine.Resources.Load(path) as UnityEngine.GameObject);
        if (obj == null)
        {
            UnityEngine.Debug.Log("ERROR !!!! createInstance !!!!!!!!! item is null");
        }

        // Depth goes to the root UIPanel if there is one, otherwise to a root UIWidget. With
        // neither, no depth is set.
        UIPanel panel = obj.GetComponent<UIPanel>();
        if (panel)
        {
            panel.depth = depth;
        }
        else
        {
            UIWidget widget = obj.GetComponent<UIWidget>();
            if (widget)
            {
                widget.depth = depth;
            }
        }
        
        return obj.GetComponent<csPopupComponentBase>();
    }

    protected static int getForegroundDepth()
    {
        UIPanel[] panels = NGUITools.FindActive<UIPanel>();
        // The search starts at 0, so no active panels, or only negative depths, give 0.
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

    //! 경로, Z
    protected static UnityEngine.GameObject createInstance(UnityEngine.GameObject parent, string path, float posZ)
    {
        return createInstance(parent, path, posZ, true);
    }

    //! 경로, Z, 
    protected static UnityEngine.GameObject createInstance(UnityEngine.GameObject parent, string path, float posZ, bool isAnimation)
    {
        UnityEngine.GameObject item = NGUITools.AddChild(parent, UnityEngine.Resources.Load(path) as UnityEngine.GameObject);

        csAssistFunc.LocalTransformSetZ(item.transform, posZ);
        if (isAnimation)
        {
            csAssistFunc.ScaleAnimationShow(item);
            //! scale 초기화
            item.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        }
        else
        {
            // Without animation, the popup appears at full scale 1.
            item.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        // The prefab must have a UIPanel at its root. Its depth is set one above the highest
        // active panel, for example 7 when the top is 6.
        UIPanel panel = item.GetComponent<UIPanel>();
        panel.depth = getForegroundDepth() + 1;

        return item;
    }
   
    virtual protected void Awake()
    {
        if (_isMustOnlyOne)
        {
            // Every GameObject in the scene is compared by name. Two instances of the same prefab
            // share a name, so the second one destroys itself and skips the rest of Awake.
            UnityEngine.GameObject[] gfind = UnityEngine.GameObject.FindObjectsOfType(typeof(UnityEngine.GameObject)) as UnityEngine.GameObject[];
            foreach (UnityEngine.GameObject go in gfind)
            {
                if (gameObject.Equals(go) == false && this.gameObject.name.Equals(go.name))
                {
                    Destroy(this.gameObject);
                    return;
                }
            }
        }

        UnityEngine.GameObject gobj =  UnityEngine.GameObject.FindGameObjectWithTag("GameManager");
        if (gobj == null)
        {
            // With no tagged GameManager, _gm stays null, and the GM.bDebugMode read below is
            // skipped.
            if (C.IsStartCurrentScene == false)
            {
                csGameManager.MoveToGameManagerCreateScene ();
            }
        }
        else
        {
            _gm = gobj.GetComponent<csGameManager>();
        }

        ///! 처리. 만약 하위 팝업이 boxcollider를 가지고 있지 않다면 콜라이더 추가.
        if (this.gameObject.GetComponent<BoxCollider> () == null) {
			// This is added only when the prefab has no collider. A 12000 by 12000 box at z 1
			// catches presses across the screen, so controls beneath the popup do not receive
			// them.
			BoxCollider col = this.gameObject.AddComponent<BoxCollider> ();
			col.center = new Vector3 (0, 0, 1);
			col.size = new Vector3 (12000.0f, 12000.0f, 1.0f);
		}

		//! ## 배경 어둡게
		addFadeBlackImg (this.gameObject);

        if (C.IsShowComponentLifeCycleDebugLog)
        {
            MyDebug.Log("== POPUP COMPONENT CREATE ==. Type is = " + this.GetType());
        }

        //!< 팝업 박스 GA 로그 남김.
        if ((GM != null && GM.bDebugMode) || C.isDEBUGMODE)
        {
            Extras.sendGAEvent  ("GameSystem-Debug", "ShowPopupBase", this.GetType().ToString());
            Extras.sendGAScreen ("DEBUG pop - " + this.GetType().ToString());
        }
        else
        {
            Extras.sendGAEvent ("GameSystem", "ShowPopupBase", this.GetType().ToString());
            Extras.sendGAScreen("pop - " + this.GetType().ToString());
        }

        /*
         * Treasure Data 이벤트
         */
        csTreasureDataManager treasureDataMgr = SingletonMonoBehaviour<csTreasureDataManager>.ShareInstance<csTreasureDataManager>();
        // Both analytics managers are optional; each event is sent only if its singleton instance
        // exists.
        if (treasureDataMgr != null)
        {
            treasureDataMgr.addEventAtDisplayName(this.GetType().ToString(), null);
        }
        
        /*
         * Adjust 이벤트
         */
        csAdjustManager adjustMgr = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if (adjustMgr != null)
        {
            // Paired with the "close" event sent in close, and keyed by the concrete popup type
            // name.
            adjustMgr.addEventAtDisplayName(this.GetType().ToString(), "open");
        }
    }

    virtual protected void Start()
    {
        csAssistFunc.ScaleAnimationShow(gameObject);
    }

    virtual protected void close()
    {
        if (C.IsShowComponentLifeCycleDebugLog)
        {
            MyDebug.Log("== POPUP COMPONENT Destroy ==. Type is = " + this.GetType());
        }

        /*
         * Adjust 이벤트
         */
        csAdjustManager adjustMgr = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
        if (adjustMgr != null)
        {
            adjustMgr.addEventAtDisplayName(this.GetType().ToString(), "close");
        }


        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this collection and unload pass runs
        // while the object still exists.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    protected void setGM()
    {
        // Fills the manager from C.GM() as an alternative to the tagged lookup in Awake.
        _gm = C.GM();
    }

	public static void addFadeBlackImg(GameObject obj)
	{
		Type[] components = new Type[] {typeof(UITexture), typeof(UIWidget)};
		// The backdrop is a child named fade on the popup's layer. At 999000 square, depth -10 and
		// alpha 0.3, it dims the whole screen behind the popup's own widgets.
		GameObject fade = new GameObject("fade", components);
		fade.layer = obj.layer;
		fade.transform.parent = obj.transform;
		UITexture t0 = fade.GetComponent<UITexture>();
		t0.mainTexture = Resources.Load("Common/black") as Texture;
		t0.width = t0.height = 999000;
		t0.depth = -10;
		t0.alpha = 0.3f;
	}

	virtual protected  void Update () {
	
	}

    public virtual void OnBack()
    {
        if (_objBlackFade != null)
           _objBlackFade.SetActive(false);

        startCloseAnimation ();
    }

    protected virtual void startCloseAnimation()
    {
        _animationPanel = gameObject.GetComponent<UIPanel>();

        // With no panel, or one already fully transparent, there is nothing to fade, so the popup
        // closes at once.
        if (_animationPanel != null && _animationPanel.alpha > 0)
        {
            // The tween feeds evUpdate on each step and finishes in evEnd, which closes the popup.
            iTweenManager.PlayWithHashTable(0.0f, 1.0f, 0.2f, 0.0f, "evUpdate", iTween.EaseType.linear.ToString(),
                iTween.LoopType.none, gameObject, "evEnd", gameObject);
        }
        else
        {
            evEnd();
        }
    }

    protected virtual void evUpdate(float v)
    {
        // v = 0 gives scale 1 (1.1 clamped) and alpha 1; v = 0.5 gives 0.6 and 0.5; v = 1 gives
        // 0.1 and 0. The popup therefore shrinks as it fades out.
        float scaleValue = Mathf.Clamp01(1.1f - v);
        csAssistFunc.ScaleformSetXAndY(gameObject.transform, scaleValue, scaleValue);

        float alphaValue = 1.0f - v;

        if (_animationPanel != null)
        {
            _animationPanel.alpha = alphaValue;
        }
    }

    protected virtual void evEnd()
    {
        // Both the tween's end and the no-fade path in startCloseAnimation arrive here, so
        // overriding close changes every close.
        close();
    }
};
