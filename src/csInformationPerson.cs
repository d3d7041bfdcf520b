/*
 * Runs a screen of person items laid out on pages in a centered scroll view, with arrows showing
 * which way more pages lie. Start stacks the panels above the foreground, hooks every item's touch
 * event and asks the server for the user's cleared stages. The response passes that list to each
 * item and then keeps only cleared items in _personItems. Touching a cleared item opens a
 * csInformationPersonList and wires its left and right events to step through _personItems,
 * refreshing that view and scrolling these pages to follow. ShowInformationPersion stores the side
 * status list merged into each opened profile and plays the items' entry animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csInformationPerson : MonoBehaviour
{
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private List<GameObject> _objPersonPages;
    [SerializeField] private UICenterOnChild _centerOnChild;
    [SerializeField] private csStoryMapThiefArrowAnimation _arrowAnimation;
    [SerializeField] private UIPanel _panelArrow;

    /// <summary>
    /// Starts as the items set in the inspector; after the stage response only cleared items
    /// remain, and positions in this list become the PersonIndex values used for paging.
    /// </summary>
    [SerializeField] private List<csInformationPersonItem> _personItems;

    private List<ThiefSideMasterData> _sideStatusList;

    private void Start()
    {
        // The scroll panel gets foreground+1 and the arrow panel foreground+2, so the arrows draw
        // above the pages.
        int depth = csAssistFunc.getForegroundDepth();
        _scrollView.panel.depth = ++depth;
        _panelArrow.depth = ++depth;

        foreach (csInformationPersonItem item in _personItems)
        {
            item.InformationPerson = this;
            item.evItemTouched += evItemTouched;
        }

        sendGetUserStageInfo();
    }

    private void Update()
    {
        GameObject centeredObject = _centerOnChild.centeredObject;

        // Page 0 only allows moving right, page 2 only left, page 1 both; when the centered object
        // is none of these three, the flags keep their last values.
        if (centeredObject == _objPersonPages[0])
        {
            _arrowAnimation.LeftEnable = false;
            _arrowAnimation.RightEnable = true;
        }
        else if (centeredObject == _objPersonPages[1])
        {
            _arrowAnimation.LeftEnable = true;
            _arrowAnimation.RightEnable = true;
        }
        else if (centeredObject == _objPersonPages[2])
        {
            _arrowAnimation.LeftEnable = true;
            _arrowAnimation.RightEnable = false;
        }
    }

    public void ShowInformationPersion(List<ThiefSideMasterData> sideStatusList)
    {
        _sideStatusList = sideStatusList;

        foreach (GameObject objPerson in _objPersonPages)
        {
            int idx = 0;
            var comps = objPerson.GetComponentsInChildren<csInformationPersonItem>();
            foreach (csInformationPersonItem comp in comps)
            {
                // The stagger restarts for each page: its first item starts at 0 s, the second at
                // 0.05 s, the third at 0.1 s.
                comp.MoveInDelay = (float)idx * 0.05f;
                comp.PlayMoveIn();
                idx++;
            }
        }
    }

    private void evItemTouched(csInformationPersonItem item)
    {
        // Ignored while the close animation runs, for items not cleared, or when no cleared items
        // remain.
        if (csThiefCloseButton.IsAnimating)
            return;

        if (item.IsClear == false)
            return;

        if (_personItems.Count == 0)
            return;

        item.CheckThisItem();

        item.CharProfileInfo.MergeSideStatuses(_sideStatusList);

        csInformationPersonList personList = csInformationPersonList.createInstanceFromPrefab(item.CharProfileInfo);
        personList.PersonIndex = _personItems.IndexOf(item);

        // Left is on from index 1 and right until the last index: with 5 items, index 0 gives left
        // off and right on, and index 4 the reverse.
        personList.ArrowAnimation.LeftEnable = (0 <= personList.PersonIndex - 1);
        personList.ArrowAnimation.RightEnable = (personList.PersonIndex + 1 < _personItems.Count);

        // Steps back one cleared person, reloads the open list view with the merged profile and
        // refreshes its arrows; at index 0 nothing happens.
        personList.evInformationPersonListOnLeft += (csInformationPersonList personList_) =>
        {
            if (0 <= personList_.PersonIndex - 1)
            {
                personList_.PersonIndex += -1;
                csInformationPersonItem nextItem = _personItems[personList_.PersonIndex];

                nextItem.CharProfileInfo.MergeSideStatuses(_sideStatusList);
                personList_.UpdateView(nextItem.CharProfileInfo, true);

                personList_.ArrowAnimation.LeftEnable = (0 <= personList_.PersonIndex - 1);
                personList_.ArrowAnimation.RightEnable = (personList_.PersonIndex + 1 < _personItems.Count);

                nextItem.CheckThisItem();

                // In either direction, a new item under page 0 centers one page to the left and
                // one under page 1 one page to the right; items under any other parent leave the
                // pages unchanged.
                if (_objPersonPages[0] == nextItem.transform.parent.gameObject)
                    OnArrowLeft();
                if (_objPersonPages[1] == nextItem.transform.parent.gameObject)
                    OnArrowRight();
            }
            return;
        };
        personList.evInformationPersonListOnRight += (csInformationPersonList personList_) =>
        {
            if (personList_.PersonIndex + 1 < _personItems.Count)
            {
                personList_.PersonIndex += 1;
                csInformationPersonItem nextItem = _personItems[personList_.PersonIndex];

                nextItem.CharProfileInfo.MergeSideStatuses(_sideStatusList);
                personList_.UpdateView(nextItem.CharProfileInfo, true);

                personList_.ArrowAnimation.LeftEnable = (0 <= personList_.PersonIndex - 1);
                personList_.ArrowAnimation.RightEnable = (personList_.PersonIndex + 1 < _personItems.Count);

                nextItem.CheckThisItem();

                if (_objPersonPages[0] == nextItem.transform.parent.gameObject)
                    OnArrowLeft();
                if (_objPersonPages[1] == nextItem.transform.parent.gameObject)
                    OnArrowRight();

                
            }
            return;
        };
    }

    public void OnArrowLeft()
    {
        // IndexOf gives -1 when the centered object is not a page, so left then does nothing,
        // while right in that case centers page 0.
        int targetIdx = _objPersonPages.IndexOf(_centerOnChild.centeredObject) - 1;
        if (0 <= targetIdx && targetIdx < _objPersonPages.Count)
            _centerOnChild.CenterOn(_objPersonPages[targetIdx].transform);
    }

    public void OnArrowRight()
    {
        int targetIdx = _objPersonPages.IndexOf(_centerOnChild.centeredObject) + 1;
        if (0 <= targetIdx && targetIdx < _objPersonPages.Count)
            _centerOnChild.CenterOn(_objPersonPages[targetIdx].transform);
    }

    private void sendGetUserStageInfo()
    {
        string[] trans = new string[0];

        C.GM().NetMgr.SendPacket(trans, csNetManager.Url_Type.MyGetUserStageInfo, gameObject, receiveData);
    }

    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // Only a null or empty body returns false; a body whose result check fails still returns
        // true without changing anything.
        if ((jsonStr != null) && (!jsonStr.Equals(string.Empty)))
        {
            JSONObject jso = new JSONObject(jsonStr);
            if (jsoUtil.jsoResultCheck(jso))
            {
                switch (type)
                {
                    case csNetManager.Url_Type.MyGetUserStageInfo:
                        List<string> clearStageList = new List<string>();
                        // Collects the sce_stage_id of each of the stage_list_cnt entries in
                        // res_data.stage_list.
                        int stageList_cnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_list_cnt");

                        for (int i = 0; i < stageList_cnt; i++)
                        {
                            string stage_no = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "sce_stage_id");
                            clearStageList.Add(stage_no);
                        }

                        foreach (csInformationPersonItem item in _personItems)
                            item.Show(clearStageList);

                        // Runs after every item has been given the list, so the filter sees
                        // IsClear as Show left it; removed items stay subscribed, but
                        // evItemTouched ignores them while they are not cleared.
                        _personItems.RemoveAll((x) => { return !x.IsClear; });
                        break;
                }
            }
        }
        else
        {
            return false;
        }
            
        return true;
    }

}
