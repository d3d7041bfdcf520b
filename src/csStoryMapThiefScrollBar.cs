/*
 * Draws a row of markers spaced evenly between the first and last anchors, one per page in the
 * grid, and moves the _objTemp indicator to the marker of the centered page. Each frame it counts
 * the active children and rebuilds the markers when the count changes. When the centered object
 * changes, it finds that object's marker. Clicking a marker turns it back into a child index and
 * centers that child. A null _center selects side-story mode, which uses _centerSide and the
 * csSideStoryPageGrid index conversions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStoryMapThiefScrollBar : MonoBehaviour
{
	[SerializeField]
	private GameObject _objFirst;
	[SerializeField]
	private GameObject _objLast;
	[SerializeField]
	private GameObject _objTemp;
	[SerializeField]
	private csStoryMapThiefScrollBarBackItem _objBack;
	[SerializeField]
	private UICenterOnChild _center;
    [SerializeField]
    private csCenterOnChildForSideStory _centerSide;
    [SerializeField]
	private GameObject _objGrid;

	[SerializeField]
	private bool _isMain = true;

	private GameObject _centerObj = null;
	private int _childCnt = 0;
    private List<csStoryMapThiefScrollBarBackItem> _objBackList = new List<csStoryMapThiefScrollBarBackItem>();

	void Update()
	{
		BetterList<Transform> childList = getChilds(_objGrid);
        // In side-story mode the child count goes through convertObjectIndex and then drops by 2.
        int chilidCnt = _isMain ? childList.size : csSideStoryPageGrid.convertObjectIndex(childList.size) - 2;

		if(_childCnt != chilidCnt)
		{
			_childCnt = chilidCnt;
			createBackItems();
		}

        if (_center == null)
        {
            if (_centerObj != _centerSide.centeredObject)
            {
                _centerObj = _centerSide.centeredObject;

                Transform[] childs = childList.ToArray();
                for (int i = 0; i < childs.Length; i++)
                {
                    int _i = csSideStoryPageGrid.convertObjectIndex(i);
                    // Only markers within range are used, so the dummy's converted index of -1
                    // never matches.
                    --_i;       // 첫번째 오브젝트가 더미이기 때문에 빼줌

                    if (0 <= _i && _i < _objBackList.Count && childs[i].gameObject.Equals(_centerObj))
                    {
                        csAssistFunc.LocalTransformSetX(_objTemp.transform, _objBackList[_i].transform.localPosition.x);
                        break;
                    }
                }
            }
        }
        else
        {
		    if(_centerObj != _center.centeredObject)
		    {
			    _centerObj = _center.centeredObject;
			
			    Transform[] childs = childList.ToArray();
			    for(int i = 0; i < childs.Length ; i++)
			    {
				    int _i = i;
				
				    // In main mode the child index and the marker index are the same.
				    if(_i < _objBackList.Count && childs[i].gameObject.Equals(_centerObj))
				    {
						csAssistFunc.LocalTransformSetX(_objTemp.transform, _objBackList[_i].transform.localPosition.x);
					    break;
				    }
			    }
		    }
        }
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

	private void createBackItems()
	{
		while(_objBackList.Count > 0)
		{
			GameObject obj = _objBackList[0].gameObject;
			_objBackList.RemoveAt(0);
			Destroy(obj); 
		}

		// With 0 or 1 pages no markers are made, which also avoids dividing by zero when computing
		// the interval below.
		if(_childCnt <= 1)
		{
			return;
		}
		float firstPosX = _objFirst.transform.localPosition.x;
		float distance = _objLast.transform.localPosition.x - firstPosX;
		
		// For example, first x -200, last x 200 and 5 pages give an interval of 100, so markers
		// sit at -200, -100, 0, 100 and 200.
		float interval = distance / (_childCnt - 1);

		for(int i = 0; i < _childCnt; ++i)
		{
			// Each marker is a clone of the _objBack template, parented to this object at unit
			// scale. It keeps its index and passes clicks to touchIndex.
			GameObject obj = Instantiate(_objBack.gameObject) as GameObject;
			obj.SetActive(true);
			obj.transform.parent = this.transform;
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localPosition = new Vector3(firstPosX + (interval * i), _objFirst.transform.localPosition.y);

			csStoryMapThiefScrollBarBackItem item = obj.GetComponent<csStoryMapThiefScrollBarBackItem>();
			item.index = i;
			_objBackList.Add(item);
			item.evClickItem += delegate(int index)
			{
				touchIndex(index);
			};
		}

		// The template is hidden once the clones exist; the early return above skips this, leaving
		// the template as it was.
		_objBack.gameObject.SetActive(false);
	}
	private void touchIndex(int index)
	{
        // In side-story mode the marker index plus 1, to skip the dummy, is converted back to a
        // child index. An index past the last child is ignored.
        index = _isMain ? index : csSideStoryPageGrid.originalConverIndex(index + 1);
		Transform[] childs = getChilds(_objGrid).ToArray();
		if(index < childs.Length)
		{
            if(_center == null)
            {
                _centerSide.CenterOn(childs[index]);
            }
            else
            {
			    _center.CenterOn(childs[index]);
            }
		}
	}
}
