/*
 * Shows a horizontally scrolling list of route choices for one question and reports the one the
 * player picks. setData puts an item in the grid for each answer whose localId matches the action
 * ID, then plays the SelectRoute clip, and a cover object blocks touches until
 * finishedShowAnimation runs. A touch may first open a recommendation popup built from the item's
 * link. Once the pick goes through, touchItemProc slides the list so the item is centered,
 * finishedItemMoveToCenter plays the close clip, and finishedCloseAnimation raises evSelectedItem
 * 0.1 s later. _isAnimationNow and _selectedItem carry state between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csSelectMoneyRoute : MonoBehaviour
{
    [SerializeField] private GameObject _objList;
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private UIGrid _grid;
    [SerializeField] private UIPanel _panelFront;
    [SerializeField] private Animation _showAnimation;
    [SerializeField] private UILabel _labelQuestion;

    /// <summary>
    /// Upper bound of the arrow-button scroll range: OnScrollLeft never moves the view past local x
    /// = -295.
    /// </summary>
    private const int SCROLL_MIN_VALUE_X = -295;
    /// <summary>
    /// Width of the arrow-button scroll range: OnScrollRight stops at -295 - 608 = -903, so arrow
    /// scrolling keeps x within [-903, -295].
    /// </summary>
    private const int SPACE_SCROLL_X = 608;

    /// <summary>
    /// True from setData until finishedShowAnimation, and again from touchItemProc onward;
    /// evTouchedItem ignores touches while it is set.
    /// </summary>
    private bool _isAnimationNow;
    /// <summary>
    /// Touch-blocking cover: shown by setData and touchItemProc, hidden by finishedShowAnimation.
    /// </summary>
    [SerializeField] private GameObject _objDontTouch;

    public delegate void SelectedItem(SelectData data);

    public event SelectedItem evSelectedItem;
    /// <summary>
    /// Item chosen in touchItemProc; finishedItemMoveToCenter and finishedCloseAnimation read it,
    /// so they need a pick to have happened first.
    /// </summary>
    private csSelectMoneyRouteItem _selectedItem;

    public void setData(string question, List<SelectData> answerList, string actionId)
    {
        // Puts the list container back at the origin, since touchItemProc tweens it sideways to
        // center a picked item.
        _objList.transform.position = Vector3.zero;
        _objDontTouch.SetActive(true);


        // Removes items left from an earlier call before the new ones are added.
        csAssistFunc.RemoveAllGridChildList(_grid);

        // Soft clipping is set again here because finishedItemMoveToCenter switches clipping off
        // for the close clip.
        _scrollView.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
        _scrollView.GetComponent<UIPanel>().clipSoftness = new Vector2(4,4);
        Vector4 originClip = _scrollView.GetComponent<UIPanel>().finalClipRegion;
        _scrollView.GetComponent<UIPanel>().finalClipRegion.Set(originClip.x,originClip.y,300,200);



        _labelQuestion.text = question;


        // Only answers whose localId equals actionId get an item; if none match, the grid stays
        // empty.
        for(int i = 0; i < answerList.Count; ++i)
        {
            SelectData data = answerList[i];

            if (data.localId.Equals(actionId))
            {
                addItem(data);
            }
        }

        _scrollView.ResetPosition();
        _grid.enabled = false;
        _showAnimation.clip = _showAnimation.GetClip("SelectRoute");
        _showAnimation.Play();
        // Cleared only by finishedShowAnimation; until that runs, touches are ignored and the
        // cover stays up.
        _isAnimationNow = true;
    }

    /// <summary>
    /// Loads one item prefab under the main root, gives it the data, subscribes to its touch event
    /// and parents it into the grid.
    /// </summary>
    private void addItem(SelectData data)
    {
        csSelectMoneyRouteItem item = csAssistFunc.LoadTargetProjectPrefab<csSelectMoneyRouteItem>(C.MAINROOT(), "Story", "SelectMoneyRouteItem");
        item.setData(data);

        item.evTouchItem += new csSelectMoneyRouteItem.TouchItem(evTouchedItem);
        _grid.AddChild(item.gameObject.transform, false);
    }

    /// <summary>
    /// Ends the show phase: the grid is re-enabled, touches are accepted and the cover is removed.
    /// </summary>
    public void finishedShowAnimation()
    {
        _grid.enabled = true;
        _isAnimationNow = false;
        _objDontTouch.SetActive(false);
    }

    /// <summary>
    /// Passes on the pick after the close clip; depends on _selectedItem set by touchItemProc.
    /// </summary>
    public void finishedCloseAnimation()
    {
        StartCoroutine(sendEvent(_selectedItem.Data));
    }

    /// <summary>
    /// Moves the view 10 units right per call, clamped at -295. Example: from x = -300 the move is
    /// cut to 5 and lands on -295; at -295 or above nothing happens.
    /// </summary>
    public void OnScrollLeft()
    {
        float xPos = _scrollView.transform.localPosition.x;
        if (xPos < SCROLL_MIN_VALUE_X )
        {
            float move = 10;

            if(xPos + move > SCROLL_MIN_VALUE_X)
                move = SCROLL_MIN_VALUE_X - xPos;

            _scrollView.MoveRelative(new Vector3(move, 0));

        }
    }

    /// <summary>
    /// Mirror of OnScrollLeft: moves 10 units left per call, down to -903. Example: from x = -898
    /// the move is cut to -5.
    /// </summary>
    public void OnScrollRight()
    {
        float xPos = _scrollView.transform.localPosition.x;
        if (xPos > SCROLL_MIN_VALUE_X - SPACE_SCROLL_X)
        {
            float move = -10;

            if(xPos + move < SCROLL_MIN_VALUE_X - SPACE_SCROLL_X)
                move = SCROLL_MIN_VALUE_X - SPACE_SCROLL_X - xPos;

            _scrollView.MoveRelative(new Vector3(move, 0));

        }
    }

    /// <summary>
    /// Looks up a popup config for the item's link. If one exists and the recommend-coin check
    /// returns false, the popup opens and the pick waits for its select or coin-bought event.
    /// Otherwise the pick goes ahead at once.
    /// </summary>
    private void evTouchedItem(csSelectMoneyRouteItem item)
    {
        if (_isAnimationNow)
        {
            return;
        }

        csSetPopupParser.csSetPopupInfo popupInfo = C.GM().StrMgr.SetPopup.getSetPopupInfoWithRouteSelectId(item.Data.link);

        if (!ReferenceEquals(popupInfo, null))
        {
            if (!csRecommandCoinMoneyPopup.IsHaveRecommandCoin(C.GM(), popupInfo))
            {
                csRecommandRouteMoneyPopup inst = csRecommandRouteMoneyPopup.createInstanceFromPrefab();
                inst.setData(popupInfo);
				inst.setLock(item.ItemType);
				inst.evSelectRouteItem += () => {
					this.touchItemProc(item);
				};
				inst.evFinishedBuyCoin += () => {
					this.touchItemProc(item);
				};

				// Cancelling changes no state, so another item can still be touched.
				inst.evCancel += () => {
				};
			}
            else
            {
                touchItemProc(item);
            }


        }
        else
        {
            touchItemProc(item);
        }
    }



    /// <summary>
    /// Locks input, then tweens the list's x to minus the item's world x over 0.3 s. For example,
    /// with the list at 0 and the item at x = 2, the list ends at -2 and the item at 0. iTween then
    /// calls finishedItemMoveToCenter on this object.
    /// </summary>
    private void touchItemProc(csSelectMoneyRouteItem item)
    {
        _isAnimationNow = true;
        _objDontTouch.SetActive(true);

        iTweenManager.MoveToX(-item.transform.position.x, 0.3f, _objList.gameObject, "linear",
            "finishedItemMoveToCenter", this.gameObject);

        // finishedItemMoveToCenter runs only when the tween ends, so setting this after starting
        // the tween still works.
        _selectedItem = item;
    }

    private void finishedItemMoveToCenter()
    {
        // Clipping is switched off before the close clip; setData turns it back on.
        _scrollView.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.None;
        _selectedItem.StartSelectedAnimation();
        _showAnimation.clip = _showAnimation.GetClip("SelectRouteClose");
        _showAnimation.Play();
    }

    /// <summary>
    /// Waits 0.1 s, then raises evSelectedItem if there is a subscriber.
    /// </summary>
    private IEnumerator sendEvent(SelectData data)
    {
        yield return new WaitForSeconds(0.1f);

        if (evSelectedItem != null)
        {
            evSelectedItem(data);
        }
    }






}
