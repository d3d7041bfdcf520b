/*
 * Shows a popup with the thumbnail of one neta item. showPopup creates the prefab under the object
 * tagged MainRoot, finds this component on it, and passes it the neta ID and the close callback
 * through setData. Start then looks up the item's thumbnail name and loads that texture. Unity
 * runs Start later than this synchronous call, so the ID is already set when it does.
 */
using UnityEngine;

public class csStoryThiefNetaGetPopup : csStoryThiefGetPopupBase {
    [SerializeField] private UITexture _texNetaThumbnail;

    private string _netaId;

    /// <summary>
    /// ポップアップを表示する
    /// </summary>
    /// <returns>The popup.</returns>
    /// <param name="netaId">ネタID</param>
    public static csStoryThiefNetaGetPopup showPopup(string netaId, csStoryThiefGetPopupBase.ClosePopup ev) {
        GameObject popup = getPopup();
        csStoryThiefNetaGetPopup popupComponent = null;
        // The result is null when no instance was created or the prefab lacks this component, so
        // callers must check it.
        if(popup != null) {
            popupComponent = popup.GetComponent<csStoryThiefNetaGetPopup>();
            if(popupComponent != null) {
                popupComponent.setData(netaId, ev);
            }
        }
        return popupComponent;
    }

    private static GameObject getPopup() {
        // ポップアップ置き場
        GameObject root = GameObject.FindWithTag("MainRoot");
        string prefabPath = "Project/Thief/Prefabs/Story/GetNetaImgPopup";

        return csPopupComponentBase.createInstance(root, prefabPath, -630);
    }

    // override
    protected override void Awake() {
        _isMustOnlyOne = false;
        base.Awake();
    }

    protected override void Start() {
        base.Start();
        // _netaId stays null when the prefab is created without showPopup, and the thumbnail then
        // keeps whatever the prefab holds.
        if(_netaId != null) {
            ThiefNetaData data = C.GM().StrMgr.Neta.getNetaData(_netaId);
            // Thumbnails sit under THUMB/; for example, thumbnail name n01 gives the path
            // THUMB/n01.
            string path = "THUMB/" + data.Thumbnail;
            _texNetaThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(path);
        }
    }

    /// <summary>
    /// 各データの割り当て
    /// </summary>
    /// <param name="netaId"></param>
    /// <param name="ev"></param>
    private void setData(string netaId, csStoryThiefGetPopupBase.ClosePopup ev) {
        _netaId = netaId;
        _evClosePopup = ev;
    }
}
