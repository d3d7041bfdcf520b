/*
 * Draws a strip of numbered stage buttons for a season and reports taps by index. initData stores
 * the season, setBtn marks played stages and draws the first selection without motion, and
 * refreshCurrentStage restyles the buttons and slides the selector on later changes. Taps arrive
 * through OnSelect01 to OnSelect03 and go out through _evTouchStageButton as indexes 0 to 2.
 */
using System;
using UnityEngine;

public class csStoryMapThiefItemBtnSingle : MonoBehaviour
{
    public delegate void TouchStageButton(int index);

    [SerializeField]
    private UISprite[] _spriteBtnStages;

    [SerializeField]
    private UISprite[] _spriteBtnStageNum;

    [SerializeField]
    private UISprite[] _spriteBtnStageRead;

    [SerializeField]
    private GameObject[] _objClear;

    [SerializeField]
    private UISprite _spriteSelectStageBtn;

    private int _index;

    private ThiefSeasonData _data;

    public event csStoryMapThiefItemBtnSingle.TouchStageButton _evTouchStageButton;

    private void Awake()
    {
    }

    /// <summary>
    /// Requires initData first. Only stages with a matching clear object are marked; a played stage
    /// (PlayCount above 0) shows it and shifts its number sprite 17 units right. _spriteBtnStageNum
    /// must be at least as long as _objClear.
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
                this._spriteBtnStageNum[i].transform.LocalTransformSetX(flag ? 17f : 0f);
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
    /// -1 means no selection: the selector is hidden and every button shows the off style. An index
    /// past StageList leaves everything as it was.
    /// </summary>
    public void refreshCurrentStage(int currentIndex, bool isFirstTime = false)
    {
        if (currentIndex < 0)
        {
            this._spriteSelectStageBtn.enabled = false;
            for (int i = 0; i < this._spriteBtnStages.Length; i++)
            {
                this._spriteBtnStages[i].spriteName = "btn_home_story_off";
                this._spriteBtnStageNum[i].spriteName = "txt_home_story0" + (i + 1).ToString() + "_n";
                this._spriteBtnStageNum[i].MakePixelPerfect();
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
        // Stops any running tween first so an earlier slide cannot keep moving the selector. The
        // first draw jumps into place; later ones slide over 0.15 seconds.
        iTween.Stop(this._spriteSelectStageBtn.gameObject);
        if (isFirstTime)
        {
            this._spriteSelectStageBtn.transform.position = position;
        }
        else
        {
            iTweenManager.MoveTo(position, 0.15f, this._spriteSelectStageBtn.gameObject);
        }
        // Buttons beyond StageList keep their old sprites. Number sprite names are built from the
        // position: j = 1 gives txt_home_story02, plus "_on" when selected or "_n" for locked or
        // None stages.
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
                }
                else if (thiefStageData.Status == ThiefStageData.StageStatus.locked || thiefStageData.Status == ThiefStageData.StageStatus.None)
                {
                    this._spriteBtnStages[j].spriteName = "btn_home_story_off";
                    this._spriteBtnStageNum[j].spriteName = "txt_home_story0" + (j + 1).ToString() + "_n";
                    this._spriteBtnStageNum[j].MakePixelPerfect();
                }
                else
                {
                    this._spriteBtnStages[j].spriteName = "btn_home_story_off";
                    this._spriteBtnStageNum[j].spriteName = "txt_home_story0" + (j + 1).ToString();
                    this._spriteBtnStageNum[j].MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// The event is null when nothing is subscribed, hence the check; OnSelect02 and OnSelect03
    /// raise 1 and 2 the same way.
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
