using UnityEngine;

public class csStoryUserStatusPartsBase : MonoBehaviour {
    private csStoryUserStatusView _parent;
    protected csStoryUserStatusView Parent {
        get { return _parent; }
    }

    //============================================================
    // MonoBehaviour Message
    //============================================================
    void Awake() {
        _parent = gameObject.transform.parent.gameObject.GetComponent<csStoryUserStatusView>();
        if (_parent == null) {
#if UNITY_EDITOR
            Debug.Log("parent is null");
#endif
        }
    }
}
