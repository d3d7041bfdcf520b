/*
 * Spawns a short-lived touch effect where a tap ends. It records where the first touch began. When
 * that touch ends, it converts the position to UI units, and if the touch stayed within
 * kNEAR_LENGTH of its start and a MainRoot exists, it adds the effect prefab under the root above
 * the foreground, to be destroyed after 0.5 s.
 */
using UnityEngine;

public class csTouchEffect : MonoBehaviour {
    private const float kNEAR_LENGTH = 40;
    private Vector2 _touchDownPos = Vector2.zero;

    void Update () {
        Vector3 touchPosition = Vector3.zero;
        bool isTouchDown = false;
        bool isTouchUp = false;

        if (Input.touches.Length > 0) {
            Touch touch = Input.touches [0];
            touchPosition = touch.position;
            if (touch.phase == TouchPhase.Began) {
                isTouchDown = true;
            } else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                isTouchUp = true;
            }
        }

        if (isTouchDown) {
            touchPosition = Camera.main.ScreenToWorldPoint(touchPosition);
            // Converts world units to UI units by scaling by half of C.kSC_HEIGHT; the other touch
            // scripts use the same conversion.
            _touchDownPos = new Vector2(touchPosition.x * (C.kSC_HEIGHT * 0.5f), touchPosition.y * (C.kSC_HEIGHT * 0.5f));
        }
        if (isTouchUp) {
            touchPosition = Camera.main.ScreenToWorldPoint(touchPosition);
            Vector2 nowTouchPos = new Vector2(touchPosition.x * (C.kSC_HEIGHT * 0.5f), touchPosition.y * (C.kSC_HEIGHT * 0.5f));
            GameObject root = GameObject.FindWithTag("MainRoot");
            // A touch that moved farther than 40 units counts as a drag and shows no effect.
            if (root == null || !_touchDownPos.isNear(nowTouchPos, kNEAR_LENGTH)) {
                return;
            }

            string path = "Project/Thief/Prefabs/Common/TouchEffect";
            GameObject prefab = NGUITools.AddChild(root, Resources.Load(path) as GameObject);
            prefab.transform.LocalTransformSetXAndY(nowTouchPos.x, nowTouchPos.y);
            UIPanel panel = prefab.GetComponent<UIPanel>();
            // One above the current foreground depth, so the effect draws on top.
            panel.depth = csAssistFunc.getForcegroundDepth(panel.gameObject) + 1;
			GameObject.DontDestroyOnLoad(prefab);
            GameObject.DestroyObject(prefab, 0.5f);
        }
    }
}
