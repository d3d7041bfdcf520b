/*
 * Plays full-screen scene-transition overlays. Each static Fade pair loads the MoveSceneAnimation
 * prefab under MainRoot above every active panel, records it in current, adjusts timing or
 * sprites, and starts one tween. FadeIn variants run the tween value from 1 to 0 and destroy the
 * overlay when it ends. FadeOut variants run it from 0 to 1 and leave the overlay until Remove is
 * called. The value drives either the panel alpha or the scale of the sprite group, and on
 * completion evMoveSceneAnimationEnd receives the instance.
 */
using UnityEngine;

public class csMoveSceneAnimation : MonoBehaviour
{
    public delegate void MoveSceneAnimationEnd(csMoveSceneAnimation anim);

    /// <summary>
    /// Invoked from evEnd with this instance; getInstance subscribes the callback passed to a
    /// factory.
    /// </summary>
    public event MoveSceneAnimationEnd evMoveSceneAnimationEnd;

    private enum AnimationTypes
    {
        Alpha,
        Star,
        Triangle,
        Square,
    }

    /// <summary>
    /// Sprite-group scale at tween value 0; kEND_SCALE is the scale at value 1.
    /// </summary>
    private const float kSTART_SCALE = 52.0f;
    private const float kEND_SCALE = 0.1f;

    /// <summary>
    /// Most recently created overlay. evEnd sets it to null whenever any instance finishes, even if
    /// a newer one was created since.
    /// </summary>
    public static csMoveSceneAnimation current = null;

    /// <summary>
    /// Defaults used unless a factory overwrites them before startAnimation reads them.
    /// </summary>
    public float delay = 0f;
    public float duration = 0.4f;
    public iTween.EaseType easeType = iTween.EaseType.easeOutCubic;
    public iTween.EaseType reverseEaseType = iTween.EaseType.easeInCubic;

    [SerializeField] private GameObject _objSprites = null;
    [SerializeField] private UIPanel _panel = null;
    [SerializeField] private UISprite _spriteSilhouette = null;
    [SerializeField] private UISprite _spriteCenter = null;

    private AnimationTypes _animationType;
    /// <summary>
    /// True for FadeIn variants; evEnd uses it to decide whether the overlay destroys itself.
    /// </summary>
    private bool _isReverse = false;

    public static csMoveSceneAnimation FadeInLateAlpha(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationLateAlpha(true, callBack);
        return anim;
    }

    public static csMoveSceneAnimation FadeOutLateAlpha(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationLateAlpha(false, callBack);
        return anim;
    }

    private static csMoveSceneAnimation AnimationLateAlpha(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {

        var anim = getInstance(callBack);
        // Set after getInstance and before startAnimation, because the tween is built from these
        // fields. Example: LateAlpha waits 0.2 s and runs 0.9 s, while the plain alpha fade has no
        // delay and runs 0.3 s in or 0.2 s out.
        anim.duration = 0.9f;
        anim.delay = 0.2f;
        anim._spriteSilhouette.alpha = 0f;
        anim._spriteCenter.alpha = 1f;
        anim.startAnimation(isReverse, AnimationTypes.Alpha);
        return anim;
    }

    public static csMoveSceneAnimation FadeInAlpha(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationAlpha(true, callBack);
        return anim;
    }

    public static csMoveSceneAnimation FadeOutAlpha(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationAlpha(false, callBack);
        return anim;
    }

    private static csMoveSceneAnimation AnimationAlpha(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        var anim = getInstance(callBack);
        if (isReverse)
        {
            anim.duration = 0.3f;
        }
        else
        {
            anim.duration = 0.2f;
        }
        anim._spriteSilhouette.alpha = 0f;
        anim._spriteCenter.alpha = 1f;
        anim.startAnimation(isReverse, AnimationTypes.Alpha);
        return anim;
    }

    public static csMoveSceneAnimation FadeInSquare(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationSquare(true, callBack);
        return anim;
    }

    public static csMoveSceneAnimation FadeOutSquare(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationSquare(false, callBack);
        return anim;
    }

    private static csMoveSceneAnimation AnimationSquare(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        var anim = getInstance(callBack);
        // Square hides the silhouette sprite; the other shape types keep it and swap its sprite
        // name.
        anim._spriteSilhouette.gameObject.SetActive(false);
        anim.startAnimation(isReverse, AnimationTypes.Square);
        return anim;
    }

    public static csMoveSceneAnimation FadeInStar(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationStar(true, callBack);
        return anim;
    }

    public static csMoveSceneAnimation FadeOutStar(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationStar(false, callBack);
        return anim;
    }

    private static csMoveSceneAnimation AnimationStar(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        var anim = getInstance(callBack);
        anim._spriteSilhouette.spriteName = "mask_star";
        anim.startAnimation(isReverse, AnimationTypes.Star);
        return anim;
    }

    public static csMoveSceneAnimation FadeInTriangle(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationTriangle(true, callBack);
        return anim;
    }

    public static csMoveSceneAnimation FadeOutTriangle(MoveSceneAnimationEnd callBack = null)
    {
        var anim = AnimationTriangle(false, callBack);
        return anim;
    }

    private static csMoveSceneAnimation AnimationTriangle(bool isReverse, MoveSceneAnimationEnd callBack = null)
    {
        var anim = getInstance(callBack);
        anim._spriteSilhouette.spriteName = "MoveSceneAnimationBG";
        anim.startAnimation(isReverse, AnimationTypes.Triangle);
        return anim;
    }

    private static csMoveSceneAnimation getInstance(MoveSceneAnimationEnd callBack = null)
    {
        GameObject mainPanel = GameObject.FindWithTag("MainRoot");
        string path = "Project/Thief/Prefabs/Common/MoveSceneAnimation";
        var obj = NGUITools.AddChild(mainPanel, (Resources.Load(path) as GameObject)).GetComponent<csMoveSceneAnimation>();
        // One above the highest active panel depth, so the overlay covers every open panel.
        obj._panel.depth = getForegroundDepth() + 1;

        if (callBack != null)
        {
            obj.evMoveSceneAnimationEnd += callBack;
        }

        current = obj;

        return obj;
    }

    protected static int getForegroundDepth()
    {
        UIPanel[] panels = NGUITools.FindActive<UIPanel>();

        int depth = 0;
        foreach (var panel in panels)
        {
            if (panel.depth > depth)
                depth = panel.depth;
        }

        return depth;
    }

    void OnDestory()
    {
        evMoveSceneAnimationEnd = null;
    }

    private void startAnimation(bool isReverse, AnimationTypes animationType)
    {
        _isReverse = isReverse;

        _animationType = animationType;
        iTween.EaseType easeType = this.easeType;
        float f1 = 0.0f;
        float f2 = 1.0f;
        // A fade-in swaps the ends to run from 1 to 0 and uses reverseEaseType.
        if (isReverse == true)
        {
            easeType = this.reverseEaseType;
            f1 = 1.0f;
            f2 = 0.0f;
        }
        iTweenManager.PlayWithHashTable(f1, f2, duration, delay, "evUpdate", easeType.ToString(), iTween.LoopType.none, base.gameObject, "evEnd", base.gameObject);
        // Applied once right away, so the start state shows before the tween's first step,
        // including during any delay.
        this.evUpdate(f1);
    }

    private void evUpdate(float v)
    {
        switch (_animationType)
        {
            case AnimationTypes.Alpha:
                // The 0.001 offset keeps alpha above zero at the low end: v 0 gives 0.001 and v 1
                // gives 1.
                _panel.alpha = Mathf.Clamp01(v + 0.001f);
                break;
            case AnimationTypes.Star:
            case AnimationTypes.Triangle:
            case AnimationTypes.Square:
                // The centre sprite is opaque only when v is exactly 1, the final value of a
                // fade-out.
                _spriteCenter.alpha = (v == 1f) ? 1f : 0f;
                // Scale falls linearly from 52 at v 0 to 0.1 at v 1. Example: v 0.5 gives 0.1 +
                // 51.9 × 0.5 = 26.05.
                float scale = kEND_SCALE + (kSTART_SCALE - kEND_SCALE) * (1f - v);
                csAssistFunc.ScaleformSetXAndY(_objSprites.transform, scale, scale);
                break;
        }
    }

    private void evEnd()
    {
        if (evMoveSceneAnimationEnd != null)
        {
            // Subscribers run before current is cleared and before a fade-in overlay is destroyed.
            evMoveSceneAnimationEnd(this);
        }
        current = null;

        // Fade-out overlays are not destroyed here; they remain until Remove is called.
        if (_isReverse)
        {
            this.Remove();
        }
    }

    public void Remove()
    {
        Destroy(this.gameObject);
    }
}
