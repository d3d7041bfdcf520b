/*
 * Builds the stage-and-scene heading from a localized template and writes it to the title label
 * and its bold shadow. Start does this once, and the status view calls ResetTitle again from
 * CommitView.
 */
using UnityEngine;

public class csStoryTitle : csStoryUserStatusPartsBase {
    //============================================================
    // Key
    //============================================================
    [SerializeField]
    private UILabel _labelTitle;
    [SerializeField]
    private UILabel _labelTitleShadow;

    //============================================================
    // MonoBehaviour Message
    //============================================================
    void Start() {
        ResetTitle();
    }

    public void ResetTitle() {
        // Parent is null when the parent object has no status view, and the title then keeps its
        // old text.
        if (Parent != null) {
            string stageNoNum = Parent.GM.GameInfo.CurrentStoryInfo.StageNoNum;
            string sceneNoNum = Parent.GM.GameInfo.CurrentStoryInfo.SceneNoNum;
            // @d1 is replaced with the stage number and @d2 with the scene number, both taken as
            // strings from the current story info.
            string label = csGameManager.GetString("ST000033").Replace("@d1", stageNoNum);
            label = label.Replace("@d2", sceneNoNum);

            SetTitle(label);
        }
    }

    private void SetTitle(string title) {
        _labelTitle.text = title;
        _labelTitleShadow.text = "[b]" + _labelTitle.text;
    }
}
