/*
 * Shows one side-story entry on the story map and starts that side story when it is tapped. Data
 * arrives through setData and is drawn by setViews, which builds the lock, status badge, labels
 * and thumbnail once and ignores every later call. A tap may open an introduction popup, then
 * hands coin payment and scene movement to GameHandlerThief, with callbacks that either go through
 * the popup or change scene directly.
 */
using UnityEngine;

public class csStoryMapThiefMainSideItem2 : MonoBehaviour
{
    [SerializeField]
    private UILabel _labelSubTitle;

    [SerializeField]
    private UILabel _labelTitle;

    [SerializeField]
    private UISprite _spriteStatus;

    [SerializeField]
    private UISprite _spriteBG;         // background of the button

    [SerializeField]
    private GameObject _objLock;

    [SerializeField]
    private UITexture _texThumbnail;

    private ThiefSideMasterData _data;

    /// <summary>
    /// Set by the first setViews call that finds data; after that setViews returns at once, so a
    /// later setData changes _data but not what is drawn.
    /// </summary>
    private bool _isInitFinished = false;

    void Start()
    {
        // The subtitle is hidden whether Start or setData runs first, although setViews still
        // writes its text.
        _labelSubTitle.gameObject.SetActive(false);
        // If setData already ran, this returns at the _isInitFinished check; with no data yet it
        // does nothing and setData builds the views later.
        setViews(_data);
    }

    public void setData(ThiefSideMasterData data)
    {
        _data = data;
        setViews(_data);
    }

    private void setViews(ThiefSideMasterData data)
    {
        if (_isInitFinished)
        {
            return;
        }
        if (_data != null)
        {
            _isInitFinished = true;
            // A locked entry gets the lock overlay, no status badge, off-state label colours and
            // its button sound component disabled; its thumbnail is dimmed further below.
            if (_data.IsLocked)
            {
                _objLock.SetActive(true);
                _spriteStatus.gameObject.SetActive(false);
                //button background;
                _spriteBG.spriteName = "btn_home_ss2";
                _labelTitle.color = C.kCOLOR_LABEL_BUTTON_OFF;
                _labelSubTitle.color = C.kCOLOR_LABEL_BUTTON_OFF;
                GetComponent<csButtonSound>().enabled = false;
            }
            else
            {
                _objLock.SetActive(false);
                _spriteBG.spriteName = "btn_home_ss1";
                _labelTitle.color = C.kCOLOR_LABEL_BUTTON_NORMAL;
                _labelSubTitle.color = C.kCOLOR_LABEL_BUTTON_NORMAL;

                // Only a new entry shows a badge; unread and read entries both hide the status
                // sprite.
                if (_data.IsNew)
                {
                    //new
                    _spriteStatus.spriteName = "img_home_new";
                    _spriteStatus.gameObject.SetActive(true);
                }
                else if (_data.IsUnRead)
                {
                    //unread
                    _spriteStatus.gameObject.SetActive(false);
                }
                else
                {
                    // read
                    _spriteStatus.gameObject.SetActive(false);
                }
            }
            
            _labelSubTitle.text = _data.StageSubTitle;
            _labelTitle.text = _data.StageTitle;

            string filename = "THUMB/" + _data.ThumbnailForSeasonMap;
            _texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(filename);
            
            // When no texture loads, the miss is only logged and the thumbnail object keeps
            // whatever active state it had.
            if (_texThumbnail.mainTexture == null)
            {
                MyDebug.Log("NO SIDE THUMBNAIL .... id = " + _data.StageId
                    + ", filename = " + filename);
            }
            else
            {
                _texThumbnail.gameObject.SetActive(true);
                // Locked thumbnails use the monotone shader at half alpha; unlocked ones use the
                // plain transparent shader at full alpha.
                if (_data.IsLocked)
                {
                    _texThumbnail.shader = Shader.Find("SixDoubts/Story/Monotone");
                    _texThumbnail.alpha = 0.5f;

                }
                else
                {
                    _texThumbnail.shader = Shader.Find("Unlit/Transparent Colored");
                    _texThumbnail.alpha = 1f;
                }
            }
        }
    }

    public void OnTapItem()
    {
        if (_data.IsLocked)
        {
            return;
        }

        // Tutorial must turned off.
        // Because tutorial work in coverflow, but thean this item tap will disappear from scene.
        var tutorialController = csStoryMapThiefViaCoverFlowTutorialSide.instance;
        if (tutorialController != null)
        {
            tutorialController.Hide();

        }

        // When a popup opens, reading waits for its evIntroductionRead and passes the popup on so
        // it handles the move; when none opens, reading starts at once with a null popup.
        var popup = csStoryIntroductionPopup.showPopup(_data.StageId
            , _data.IsUnRead
            , _data.NeedCoin
            , _data.SideType
            , _data.StageTitle);
        if (popup != null)
        {
            popup.evIntroductionRead += (csStoryIntroductionPopup readPopup) =>
            {
                readStoryProg(_data, readPopup);
            };
        }
        else
        {
            readStoryProg(_data, null);
        }
    }

    private void readStoryProg(ThiefSideMasterData data,csStoryIntroductionPopup popup)
    {
                // Pays with this entry's coin cost and stage id. The first two callbacks act the
                // same: the popup moves to the side story, or without a popup the game moves there
                // from STORY_MAP with the flag true. The third only closes the popup; the fourth
                // reloads the story map without using the scene stack.
                GameHandlerThief.useCoinForStory(
                   data.NeedCoin
                   , data.StageId
                   , () =>
                   {
                       if (popup != null)
                       {
                           popup.moveSideStory(data.StageId, data.NeedCoin);
                       }
                       else
                       {
                           bool isShowFH = true;
                           GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isShowFH);
                       }
                   }
                   , () =>
                   {
                       if (popup != null)
                       {
                           popup.moveSideStory(data.StageId, data.NeedCoin);
                       }
                       else
                       {
                           bool isShowFH = true;
                           GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isShowFH);
                       }

                   }
                   , () =>
                   {
                       if (popup != null)
                       {
                           popup.OnClose();
                       }
                   }
                   , () =>
                   {
                       var swapData = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, (byte)C.SceMenuType.STORY_MAP, 0);
                       C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
                   }
                   , false
                   );
    }

}
