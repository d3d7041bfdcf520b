/*
 * Draws numbered stage buttons for a season, like the single strip, and reports taps as indexes 0
 * to 2. It also drives a number label, a lock sprite and each button's collider. initData must
 * come first. setBtn applies per-stage clear marks and colliders and draws the first selection in
 * place, and refreshCurrentStage restyles all buttons and slides the selector.
 */
using System;
using UnityEngine;

public class csStoryMapThiefItemBtnTriple : MonoBehaviour
{
    public delegate void TouchStageButton(int index);

    [SerializeField]
    private UISprite[] _spriteBtnStages;

    [SerializeField]
    private UISprite[] _spriteBtnStageNum;

    [SerializeField]
    private UISprite[] _spriteBtnStageLock;

    [SerializeField]
    private UILabel[] _labelBtnStageNum;

    [SerializeField]
    private UISprite[] _spriteBtnStageRead;

    [SerializeField]
    private GameObject[] _objClear;

    [SerializeField]
    private UISprite _spriteSelectStageBtn;

    private int _index;

    private ThiefSeasonData _data;

    public event csStoryMapThiefItemBtnTriple.TouchStageButton _evTouchStageButton;

    private void Awake()
    {
    }

    /// <summary>
    /// Only stages with a clear object are handled. A played stage shows its clear mark, with its
    /// number sprite and label shifted 12 units right. A stage that cannot be read gets its
    /// BoxCollider disabled, so its button receives no touches.
    /// </summary>
    public void setBtn(int currentIndex)
    {
        for (int i = 0; i < this._data.StageList.Count; i++)
        {
            if (i < this._objClear.Length)
            {
                ThiefStageData thiefStageData = this._data.StageList[i];
                bool flag = thiefStageData.PlayCount > 0;
                this._objClear[i].SetActive(flag);
                this._spriteBtnStageNum[i].transform.LocalTransformSetX(flag ? 12f : 0f);
                this._labelBtnStageNum[i].transform.LocalTransformSetX(flag ? 12f : 0f);
                BoxCollider component = this._spriteBtnStages[i].GetComponent<BoxCollider>();
                component.enabled = thiefStageData.IsCanRead;
            }
        }
        this.refreshCurrentStage(currentIndex, true);
    }

    public void initData(ThiefSeasonData data)
    {
        this._data = data;
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// With -1, every button is drawn disabled with its lock showing and the selector hidden. An
    /// index past StageList returns without change.
    /// </summary>
    public void refreshCurrentStage(int currentIndex, bool isFirstTime = false)
    {
        if (currentIndex < 0)
        {
            this._spriteSelectStageBtn.enabled = false;
            for (int i = 0; i < this._spriteBtnStages.Length; i++)
            {
                this._spriteBtnStages[i].spriteName = "btn_home_story_disable";
                this._spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_n";
                this._spriteBtnStageNum[i].MakePixelPerfect();
                this._labelBtnStageNum[i].color = C.kCOLOR_LABEL_BUTTON_OFF;
                this._spriteBtnStageLock[i].alpha = 1f;
            }
            return;
        }
        if (currentIndex >= this._data.StageList.Count)
        {
            return;
        }
        this._spriteSelectStageBtn.enabled = true;
        Vector3 position = this._spriteSelectStageBtn.transform.position;
        position.x = this._spriteBtnStages[currentIndex].transform.position.x;
        // Stopping the old tween keeps two slides from fighting. The first draw jumps into place;
        // later ones move over 0.15 seconds.
        iTween.Stop(this._spriteSelectStageBtn.gameObject);
        if (isFirstTime)
        {
            this._spriteSelectStageBtn.transform.position = position;
        }
        else
        {
            iTweenManager.MoveTo(position, 0.15f, this._spriteSelectStageBtn.gameObject);
        }
        // Three looks are used. Selected gets the on sprite, a highlighted label and no lock.
        // Locked or None gets the disabled sprite, an off label and a visible lock. The rest get
        // the off sprite and a normal label. Example: j = 2 selected gives txt_home_story03_on.
        for (int j = 0; j < this._spriteBtnStages.Length; j++)
        {
            if (j < this._data.StageList.Count)
            {
                ThiefStageData thiefStageData = this._data.StageList[j];
                if (currentIndex == j)
                {
                    this._spriteBtnStages[j].spriteName = "btn_home_story_on";
                    this._spriteBtnStageNum[j].spriteName = "txt_home_story0" + (j + 1).ToString() + "_on";
                    this._spriteBtnStageNum[j].MakePixelPerfect();
                    this._labelBtnStageNum[j].color = C.kCOLOR_LABEL_BUTTON_HIGHLIGHTED;
                    this._spriteBtnStageLock[j].alpha = 0f;
                }
                else if (thiefStageData.Status == ThiefStageData.StageStatus.locked || thiefStageData.Status == ThiefStageData.StageStatus.None)
                {
                    this._spriteBtnStages[j].spriteName = "btn_home_story_disable";
                    this._spriteBtnStageNum[j].spriteName = "txt_home_story0" + (j + 1).ToString() + "_n";
                    this._spriteBtnStageNum[j].MakePixelPerfect();
                    this._labelBtnStageNum[j].color = C.kCOLOR_LABEL_BUTTON_OFF;
                    this._spriteBtnStageLock[j].alpha = 1f;
                }
                else
                {
                    this._spriteBtnStages[j].spriteName = "btn_home_story_off";
                    this._spriteBtnStageNum[j].spriteName = "txt_home_story0" + (j + 1).ToString();
                    this._spriteBtnStageNum[j].MakePixelPerfect();
                    this._labelBtnStageNum[j].color = C.kCOLOR_LABEL_BUTTON_NORMAL;
                    this._spriteBtnStageLock[j].alpha = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Raises index 0; OnSelect02 and OnSelect03 raise 1 and 2, each only when a handler is
    /// subscribed.
    /// </summary>
    public void OnSelect01()
    {
        if (this._evTouchStageButton != null)
        {
            this._evTouchStageButton(0);
        }
    }

    public void OnSelect02()
    {
        if (this._evTouchStageButton != null)
        {
            this._evTouchStageButton(1);
        }
    }

    public void OnSelect03()
    {
        if (this._evTouchStageButton != null)
        {
            this._evTouchStageButton(2);
        }
    }
}
