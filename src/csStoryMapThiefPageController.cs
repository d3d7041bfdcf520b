/*
 * Shows a "current / total" page label for a grid centered by UICenterOnChild, checking every
 * frame. Tapping the label opens a number selector and centers the chosen page.
 */
using UnityEngine;
using System;

public class csStoryMapThiefPageController : MonoBehaviour 
{

	[SerializeField]
	private UICenterOnChild _center;
	[SerializeField]
	private GameObject _objGrid;

	[SerializeField]
	private UILabel _labelPageCount;		//페이지 표시
	[SerializeField]
	private UILabel _labelPageCountMax;		//페이지 표시


	private GameObject _centerObj = null;
	private int _childCnt = 0;
	private int _curPageNum = 0;

    void Start ()
    {
	    
    }

    void Update()
	{
		// Only active children count, so hidden pages are left out of both the number and the
		// total.
		BetterList<Transform> childList = getChilds(_objGrid);
		int chilidCnt = childList.size;
		
		if(_childCnt != chilidCnt)
		{
			_childCnt = chilidCnt;
		}
		
		// The label changes only when the centered object changes. If the centered object is not
		// among the children, the previous page number is kept.
		if(_centerObj != _center.centeredObject)
		{
			_centerObj = _center.centeredObject;
			
			Transform[] childs = childList.ToArray();
			for(int i = 0; i < childs.Length; i++)
			{	
				if(childs[i].gameObject.Equals(_centerObj))
				{
					_curPageNum = i;
					break;
				}
			}

			// For example, the third of five pages shows "[b]3[/b]" and " / 5", in NGUI's bold
			// markup.
			_labelPageCount.text = "[b]" + (_curPageNum + 1).ToString() + "[/b]";
			_labelPageCountMax.text = " / " + _childCnt;
		}
	}
	public void OnTapPage()
	{
		//케릭터 리스트 숫자 selector
		csSelectNumberPopup popup = csSelectNumberPopup.createInstanceFromPrefab(_curPageNum, _childCnt, null);
		popup.evSelected += delegate(int num)
		{
			// The selected number is 1-based. It becomes 0-based and is clamped at 0, and a number
			// past the last child is ignored.
			num = num - 1;
			if(num < 0)
			{
				num = 0;
			}
			Transform[] childs = getChilds(_objGrid).ToArray();
			if(num < childs.Length)
			{
				_center.CenterOn(childs[num]);
			}
		};
	}

	private BetterList<Transform> getChilds(GameObject obj)
	{
		Transform myTrans = obj.transform;
		BetterList<Transform> childList = new BetterList<Transform>();
		
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform newChild = myTrans.GetChild(i);
			if ((bool)newChild && NGUITools.GetActive(newChild.gameObject)) childList.Add(newChild);
		}
		
		return childList;
	}
}
