/*
 * Displays one scene tile on the stage page. getItem loads the prefab under a parent and stores
 * the scene data before Unity calls Start, so Start can read it to draw the tile. A locked scene
 * gets the monotone thumbnail and no titles or markers. An open scene shows the colored thumbnail,
 * its titles, and the focus, clear and new markers. Only open scenes raise the selection event.
 */
using UnityEngine;

public class csStoryMapMoneySceneItem : csStoryMapMoneyItemBase {
    private const string kSTRING_THUMB_TAIL = "_thumb";
    public delegate void SceneItemSelect(csStoryMapMoneySceneItem item);
    public event SceneItemSelect evSceneItemSelect;

    [SerializeField]
    private UITexture _textureMonotoneThumbnail;
    [SerializeField]
    private UILabel _labelClear;
    [SerializeField]
    private UISprite _spriteTitleBG;
    [SerializeField]
    private UISprite _spriteLoading;

    private MoneySceneData _currentData;
    public MoneySceneData CurrentData { get { return _currentData; } }

    public static csStoryMapMoneySceneItem getItem(GameObject parent, MoneySceneData data) {
        var item = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneySceneItem>(parent, "StoryMap", "StoryMapMoneySceneItem");
        item.Init(data);

        return item;
    }

    private void Start() {
        // The thumbnail path is built from the scene's thumbnail name plus the "_thumb" tail; for
        // example, "a01" gives "THUMB/a01_thumb". Both the locked and the open branch use the same
        // texture.
        var thumbTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _currentData.Thumbnail + kSTRING_THUMB_TAIL);

        if(_currentData.IsLock) {
            _objLock.SetActive(true);
            _textureThumbnail.gameObject.SetActive(false);
            _textureMonotoneThumbnail.gameObject.SetActive(true);
            _textureMonotoneThumbnail.mainTexture = thumbTexture;
            _labelTitle.text = string.Empty;
            _labelSubTitle.text = string.Empty;
            _spriteFocus.gameObject.SetActive(false);
            _labelClear.gameObject.SetActive(false);
            _spriteTitleBG.gameObject.SetActive(false);
            _spriteLoading.gameObject.SetActive(false);
            _spriteNew.gameObject.SetActive(false);

        } else {
            _objLock.SetActive(false);
            _textureThumbnail.gameObject.SetActive(true);
            _textureMonotoneThumbnail.gameObject.SetActive(false);
            _textureThumbnail.mainTexture = thumbTexture;
            _labelTitle.text = _currentData.Title;
            _labelSubTitle.text = _currentData.SubTitle;
            _spriteFocus.gameObject.SetActive(_currentData.IsFocus);
            _labelClear.gameObject.SetActive(ClearStatus.Clear == _currentData.Status);
            _spriteTitleBG.gameObject.SetActive(true);
            _spriteLoading.gameObject.SetActive(true);
            _spriteNew.gameObject.SetActive(_currentData.IsNew);
        }
    }

    private void OnDestroy() {
        // Clearing the event drops every subscriber's reference to this item once the item is
        // gone.
        evSceneItemSelect = null;
    }

    private void Init(MoneySceneData data) {
        _currentData = data;
    }

    /// <summary>
    /// Taps on locked scenes, and taps with no listener, are ignored.
    /// </summary>
    public void OnItemSelect() {
        if(!_currentData.IsLock && null != evSceneItemSelect) {
            evSceneItemSelect(this);
        }
    }
}
