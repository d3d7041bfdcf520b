/*
 * Runs the story's choice screens and applies the pick to the story. The show methods each open
 * one sub-screen (money doubt, money normal, money route, thief doubt or thief select) and give it
 * the list. The sub-screens' evSelectedItem events, wired in Awake and removed in OnDestroy, come
 * back here: the handler records the choice in _story, sets the page jump, updates and saves, then
 * hides the screens. showSelectObjs instead fills the built-in _selectItems slots; that pick comes
 * in through OnSelectItem and ends in FinishSelectEffectScale. _isWaitForSelect turns away a
 * second show while one is open, and _isSelected turns away a second pick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSelectObj : MonoBehaviour
{
    [SerializeField] private csStory _story;
    [SerializeField] private csStoryTouchChecker _touchChecker;
    [SerializeField] private csSelectMoneyDoubt _moneyDoubt;
    [SerializeField] private csSelectMoneyNormal _moneyNormal;
    [SerializeField] private csSelectMoneyRoute _moneyRoute;
    [SerializeField] private csSelectThiefDoubt _thiefDoubt;
    [SerializeField] private csSelectThiefNormal _thiefSelect;
    /// <summary>
    /// Fixed slots used by showSelectObjs; InitItems fills them in order and clears the rest.
    /// </summary>
    [SerializeField] private csSelectItem[] _selectItems;
    /// <summary>
    /// Set by a show call and cleared when the pick is applied or turnOff runs; the guarded show
    /// methods return early while it is set.
    /// </summary>
    private bool _isWaitForSelect;

    /// <summary>
    /// Indexed by AniType, so the ShowObjs content is element 1.
    /// </summary>
    [SerializeField] private GameObject[] _objContents; // effect, showobjs

    [SerializeField] private GameObject _objSelectedAnimation;
    [SerializeField] private UISprite _spriteSelectEffect;
    [SerializeField] private Animation _animationShow;

    private List<SelectData> _list;
    private string _actionId;

    /// <summary>
    /// Set when a pick is accepted; the handlers ignore further picks until a show call clears it.
    /// </summary>
    private bool _isSelected;
    public bool IsWaitForSelect { get { return _isWaitForSelect; } }

    public UISprite SpriteSelectEffect { get { return _spriteSelectEffect; } }

    public bool IsSelected
    {
        get { return _isSelected; }
    }

    private void Awake()
    {
        if (_moneyDoubt != null)
        {
            _moneyDoubt.evSelectedItem += evSelectedMoneyDoubtItem;
        }
        if (_moneyNormal != null)
        {
            _moneyNormal.evSelectedItem += evSelectedMoneyNormalItem;
        }
        if (_moneyRoute != null)
        {
            _moneyRoute.evSelectedItem += evSelectMoneyRouteItem;
        }


        if(_thiefDoubt != null)
        {
            _thiefDoubt.evSelectedItem += evSelectedThiefDoubtItem;
        }

        // The thief select screen reports through the same handler as the thief doubt screen.
        if(_thiefSelect != null)
        {
            _thiefSelect.evSelectedItem += evSelectedThiefDoubtItem;
        }
    }

    /// <summary>
    /// Removes the same handlers Awake added, so the sub-screens stop calling into this object once
    /// it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (_moneyDoubt != null)
        {
            _moneyDoubt.evSelectedItem -= evSelectedMoneyDoubtItem;
        }
        if (_moneyNormal != null)
        {
            _moneyNormal.evSelectedItem -= evSelectedMoneyNormalItem;
        }
        if (_moneyRoute != null)
        {
            _moneyRoute.evSelectedItem -= evSelectMoneyRouteItem;
        }

        if (_thiefDoubt != null)
        {
            _thiefDoubt.evSelectedItem -= evSelectedThiefDoubtItem;
        }

        if (_thiefSelect != null)
        {
            _thiefSelect.evSelectedItem -= evSelectedThiefDoubtItem;
        }
    }

    private enum AniType
    {
        ShowEffect,
        ShowObjs
    }

    /// <summary>
    /// Only stores the list and action ID; showItems later passes them to InitItems.
    /// </summary>
    private void setItems(List<SelectData> list, string actionId)
    {
        _list = list;
        _actionId = actionId;
    }

    /// <summary>
    /// Clears every slot, then fills slots in order with the matching entries, passing each entry's
    /// index in the full list. Example: in a list of 5 where entries 1 and 3 match, slot 0 gets
    /// (entry 1, 1) and slot 1 gets (entry 3, 3). Matches beyond the slot count are counted but
    /// dropped.
    /// </summary>
    private void InitItems(List<SelectData> list, string actionId)
    {
        bool isMatch = false;
        foreach (csSelectItem item in _selectItems)
        {
            item.setData(null, 0);
        }


        for (int k = 0, s = 0; k < list.Count; k++)
        {
            // 선택지 인덱스와 액션 ID가 맞아야 한다.
            if (list[k].localId.Equals(actionId))
            {
                if (s < _selectItems.Length)
                {
                    _selectItems[s].setData(list[k], k);
                }
                s++;

                isMatch = true;
            }
        }

        // A missing match is only logged; the slots stay cleared.
        if (!isMatch)
        {
            Debug.LogError("ERROR!!!!! NOT MATCH .. ACTION ID != CHOICE LOCAL ID , action id is " + actionId);
        }
    }

    /// <summary>
    /// Each money and thief show method works the same way: it returns while a choice is open or
    /// when its screen is unassigned, otherwise it activates this object and the sub-screen, resets
    /// the flags and passes the data on.
    /// </summary>
    public void showSelectDoubtsObjs(List<SelectData> list, string question, string actionId)
    {

        if (_isWaitForSelect)
        {
            return;
        }

        if (_moneyDoubt == null)
        {
            return;
        }

        gameObject.SetActive(true);
        _isWaitForSelect = true;

        _isSelected = false;

        _moneyDoubt.gameObject.SetActive(true);

        _moneyDoubt.setData(question, list, actionId);
    }

    public void showSelectThiefNormalObjs(List<SelectData> list, string question, string actionId)
    {
        if (_isWaitForSelect)
        {
            return;
        }

        if (_thiefSelect == null)
        {
            return;
        }

        gameObject.SetActive(true);
        _isWaitForSelect = true;

        _isSelected = false;

        _thiefSelect.gameObject.SetActive(true);

        _thiefSelect.setData(question, list, actionId);
    }

    public void showSelectThiefDoubtsObjs(List<SelectData> list, string question, string actionId)
    {
        if (_isWaitForSelect)
        {
            return;
        }

        if (_thiefDoubt == null)
        {
            return;
        }

        gameObject.SetActive(true);
        _isWaitForSelect = true;

        _isSelected = false;

        _thiefDoubt.gameObject.SetActive(true);

        _thiefDoubt.setData(question, list, actionId);
    }

    /// <summary>
    /// Sets the flags without checking them, then shows the result screen. Its callback clears the
    /// wait, marks the choice made, hides this object, moves the story to its next row rather than
    /// a jump page, updates and saves.
    /// </summary>
    public void showSelectThiefDoubtResult(string sceMasterId, string actionId)
    {


        _isWaitForSelect = true;
        _isSelected = false;
        gameObject.SetActive(true);

        csSelectThiefDoubtResult.show(sceMasterId, actionId, () => {
            _isWaitForSelect = false;
            _isSelected = true;
            gameObject.SetActive(false);

            _story.Row.setNextDataFromSceneData();
            _story.OnUpdateToStory();
            _story.saveData(false);
        });
    }

    public void showSelectNormalObjs(List<SelectData> list, string question, string actionId)
    {
        if (_isWaitForSelect)
        {
            return;
        }

        if (_moneyNormal == null)
        {
            return;
        }

        gameObject.SetActive(true);
        _isWaitForSelect = true;

        _isSelected = false;

        _moneyNormal.gameObject.SetActive(true);

        _moneyNormal.setData(question, list, actionId);
    }

    public void showSelectRouteObjs(List<SelectData> list, string question, string actionId)
    {
        if (_isWaitForSelect)
        {
            return;
        }

        if (_moneyRoute == null)
        {
            return;
        }

        gameObject.SetActive(true);
        _isWaitForSelect = true;

        _isSelected = false;

        _moneyRoute.gameObject.SetActive(true);

        _moneyRoute.setData(question, list, actionId);
    }

    /// <summary>
    /// Both variants simply forward to showSelectObjs.
    /// </summary>
    public void showSelectNormalRouteObjs(List<SelectData> list, string actionId)
    {
        showSelectObjs(list, actionId);
    }

    public void showSpecialSelectObjs(List<SelectData> list, string actionId)
    {
        showSelectObjs(list, actionId);
    }

    /// <summary>
    /// Null and empty lists are turned away before the wait flag is checked, so they log an error
    /// even while a choice is open; in debug mode an empty list also shows a popup.
    /// </summary>
    public void showSelectObjs(List<SelectData> list, string actionId)
    {
        if (list == null)
        {
            Debug.LogError("SELECT LIST IS NULL");
            return;
        }

        if (list.Count == 0)
        {
            if (C.isDEBUGMODE)
            {
                csPopup.showPopup(ePOPUP_TYPE.OK, "ERROR", "NOT FOUND SELECT MASTER DATA = " + actionId);
            }
             
            Debug.LogError("SELECT LIST COUNT IS 0 !!!!!!!!!!!!!!!");
            return;
        }

        if (_isWaitForSelect)
        {
            return;
        }

        _isWaitForSelect = true;
        gameObject.SetActive(true);

        setItems(list, actionId);
        _isSelected = false;

        // Fills and shows the slots at once, through showObjsAnimation and showItems.
        playShowAnimation();

        csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Select, actionId);
    }


    /// <summary>
    /// Applies a pick from the money doubt screen. It is ignored for null data, when no choice is
    /// open, or when a pick was already applied. Otherwise it records the choice, jumps to
    /// data.link, updates and saves the story, and hides both screens.
    /// </summary>
    public void evSelectedMoneyDoubtItem(SelectData data)
    {
        if (data == null)
        {
            return;
        }

        if (!_isWaitForSelect || _isSelected)
        {
            return;
        }

        _isWaitForSelect = false;
        _isSelected = true;

        _story.setSelectData(data.localId, data.masterId, data.link);
        _story.setJumpPage(data.link);
        _story.OnUpdateToStory();
        _story.saveData(false);

        _moneyDoubt.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same steps as evSelectedMoneyDoubtItem, for the money normal screen.
    /// </summary>
    public void evSelectedMoneyNormalItem(SelectData data)
    {
        if (data == null)
        {
            return;
        }

        if (!_isWaitForSelect || _isSelected)
        {
            return;
        }

        _isWaitForSelect = false;
        _isSelected = true;

        _story.setSelectData(data.localId, data.masterId, data.link);
        _story.setJumpPage(data.link);
        _story.OnUpdateToStory();
        _story.saveData(false);

        _moneyNormal.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same steps again, for the route screen.
    /// </summary>
    public void evSelectMoneyRouteItem(SelectData data)
    {
        if (data == null)
        {
            return;
        }

        if (!_isWaitForSelect || _isSelected)
        {
            return;
        }

        _isWaitForSelect = false;
        _isSelected = true;

        _story.setSelectData(data.localId, data.masterId, data.link);
        _story.setJumpPage(data.link);
        _story.OnUpdateToStory();
        _story.saveData(false);

        _moneyRoute.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared by both thief screens. Besides the usual steps it sets one-time auto play, hides
    /// whichever thief screens exist, and runs SkipNextSequence.
    /// </summary>
    public void evSelectedThiefDoubtItem(SelectData data)
    {
        if (data == null)
        {
            return;
        }

        if (!_isWaitForSelect || _isSelected)
        {
            return;
        }

        _isWaitForSelect = false;
        _isSelected = true;

        _story.setSelectData(data.localId, data.masterId, data.link);
        _story.setJumpPage(data.link);
        _story.boolOnetimeAutoPlay = true;
        _story.OnUpdateToStory();
        _story.saveData(false);

        if (_thiefDoubt != null) _thiefDoubt.gameObject.SetActive(false);
        if (_thiefSelect != null) _thiefSelect.gameObject.SetActive(false);


        // The coroutine is started on _story because the next line deactivates this object, and
        // Unity stops coroutines running on an inactive object.
        _story.StartCoroutine(SkipNextSequence());
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies a slot pick: it records the choice and saves at once but leaves _isWaitForSelect
    /// set, because the page jump happens in FinishSelectEffectScale.
    /// </summary>
    public void OnSelectItem(csSelectItem item)
    {
        if (item == null)
        {
            Debug.LogError("NOT SELECTITEM");
            return;
        }

        if (!_isWaitForSelect || _isSelected)
        {
            return;
        }

        _isSelected = true;

        _story.setSelectData(item.LocalId, item.MasterId, item.Link);
        _story.saveData(false);

        _objSelectedAnimation.SetActive(false);

        for (int i = 0; i < _selectItems.Length; i++)
        {
            // hideObj gets true only for the slot whose GameObject belongs to the picked item.
            _selectItems[i].hideObj(_selectItems[i].gameObject.Equals(item.gameObject));
        }


        

    }

    /// <summary>
    /// Closes the slot screen. If a choice was still open, it hides the slots without animation,
    /// clears the wait flag and jumps to the item's link; a second call finds the flag cleared and
    /// only hides things again.
    /// </summary>
    public void FinishSelectEffectScale(csSelectItem item)
    {
        gameObject.SetActive(false);
        _objContents[(int)AniType.ShowObjs].SetActive(false);

        if (_isWaitForSelect)
        {
            for (int i = 0; i < _selectItems.Length; i++)
            {
                _selectItems[i].hideObjNoAni();

            }
            _isWaitForSelect = false;

            // 페이지 넘기기
            _story.setJumpPage(item.Link);
            _story.OnUpdateToStory();
        }
    }

    public void OnResetHighlightItems()
    {
        foreach(csSelectItem item in _selectItems)
        {
            item.resetStatsAndColorAni();
        }
    }


    /// <summary>
    /// Moves the marker to the y of the first highlighted slot; if no slot is highlighted, it is
    /// still shown but stays where it was.
    /// </summary>
    public void OnSetHighlightAnimation()
    {
        _objSelectedAnimation.SetActive(true);

        foreach (csSelectItem item in _selectItems)
        {
            if (item.IsHighlight)
            {
                csAssistFunc.LocalTransformSetY(_objSelectedAnimation.transform, item.transform.localPosition.y);
                break;
            }
        }
    }

    private void playShowAnimation()
    {
        showObjsAnimation();
    }

    public void showObjsAnimation()
    {
        showItems();
    }

    public void finishedShowAnimation()
    {

    }

    private void showItems()
    {
        _objContents[(int)AniType.ShowObjs].SetActive(true);

        InitItems(_list, _actionId);
    }

    /// <summary>
    /// Closes the slot screen without applying anything. If a choice was open, the slots are reset
    /// and the wait flag cleared; _isSelected is left as it was.
    /// </summary>
    public void turnOff()
    {
        gameObject.SetActive(false);
        _objContents[(int)AniType.ShowObjs].SetActive(false);

        if (_isWaitForSelect)
        {
            for (int i = 0; i < _selectItems.Length; i++)
            {
                _selectItems[i].hideObjNoAni();
                _selectItems[i].finishedShowAni();
            }
            _isWaitForSelect = false;
        }
    }

    /// <summary>
    /// Hides the next-scenario button and the touch checker for 1.5 s, updates the story once more,
    /// then shows both again.
    /// </summary>
    private IEnumerator SkipNextSequence()
    {
        _story.UserStatusView.NextScenario.gameObject.SetActive(false);
        _touchChecker.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);

        _story.OnUpdateToStory();

        _story.UserStatusView.NextScenario.gameObject.SetActive(true);
        _touchChecker.gameObject.SetActive(true);
    }
}
