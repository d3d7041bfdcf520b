/*
 * Acts on animation events. evCallParticle spawns a particle prefab as a child, and
 * evFinishAnimation notifies evAnimationEnd subscribers and then destroys its own GameObject.
 * evStartAnimation only logs.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////
//方  法：csAnimation
//目  的：csAnimation.cs
//备忘录：
///////////////////////////////////////////////////////////////////
public class csAnimation : MonoBehaviour
{
    [SerializeField]
    private Animation _animation;

    public Animation Anim {
        get {
            return _animation;
        }
    }

    [SerializeField]
    private GameObject _objParticleTarget;
    [SerializeField]
    private GameObject _objParticle;

    public delegate void AnimationEnd();
    public event AnimationEnd evAnimationEnd;

    public void evStartAnimation()
    {
        MyDebug.Log("evStartAnimation");
    }

    public void evCallParticle()
    {
        MyDebug.Log("evCallParticle");
        if (_objParticle != null) {
            // NGUITools.AddChild parents the copy under this object, so the localPosition set
            // below is relative to it. With no target, the copy sits at the local origin.
            GameObject objCharge = NGUITools.AddChild(gameObject, _objParticle);

            if (_objParticleTarget == null) {
                objCharge.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            } else {
                objCharge.transform.localPosition = _objParticleTarget.transform.localPosition;
            }

            // GetComponents reads only the spawned root, not its children. Depth 200 applies only
            // to the renderers found there.
            UIUnityRenderer[] aryRenderer = objCharge.GetComponents<UIUnityRenderer>();
            foreach (UIUnityRenderer objRenderer in aryRenderer) {
                objRenderer.depth = 200;
            }
             
        }
    }
    public void evFinishAnimation()
    {
        MyDebug.Log("evFinishAnimation");
        // Subscribers run before Destroy, while the object still exists.
        if (evAnimationEnd != null) {
            evAnimationEnd();
        }
        Destroy(gameObject);
    }
}
