/*
 * Scales the children of this object found under the UICenterOnChild by how far they sit, in list
 * order, from the child nearest the center of the enclosing NGUI scroll view, easing each toward
 * its target every frame. Start looks up the UICenterOnChild, builds the target list through
 * Retarget and puts every child at the side scale. Update then asks CenteredObject which child is
 * centered, after adjusting for scroll momentum and drag page flips, and lerps the scales around
 * it. CenteredObject caches the scroll view and stores its pick in _mCenteredObject, which the
 * drag check reads on the next call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class csCenterOnChildScale : MonoBehaviour
{
	[SerializeField] UICenterOnChild _centerOnChild;
	
	/// <summary>
	/// Target scale by list distance from the centered child: distance 0 uses _centerScale, 1 uses
	/// _otherScale and 2 uses _farScale, while children further away keep whatever scale they
	/// already have.
	/// </summary>
	public float _centerScale = 1.0f;
	public float _otherScale = 0.8f;
	public float _farScale = 0.7f;
	/// <summary>
	/// Lerp factor per second: at 60 fps, 15 * 0.0167 = 0.25, so each frame closes a quarter of the
	/// remaining gap.
	/// </summary>
	public float _scaleSpeed = 15.0f;
	public GameObject centeredObject { get { return _mCenteredObject; } }
	
	List<Transform> _mTargetList;
	UIScrollView _mScrollView;
	GameObject _mCenteredObject;
	
	void Start()
	{
		if (_centerOnChild == null)
		{
			_centerOnChild = gameObject.GetComponent<UICenterOnChild>();
		}
		if (_centerOnChild != null)
		{
			Retarget();
			foreach(var target in _mTargetList)
			{
				target.localScale = new Vector3(_otherScale, _otherScale, 1.0f);
			}
		}
	}
	
	void Update()
	{
		if (_centerOnChild != null)
		{
			if (0 < _mTargetList.Count)
			{
				var centerObject = CenteredObject();
				if (centerObject != null)
				{
					int centerIndex = _mTargetList.IndexOf(centerObject.transform);
					foreach(var target in _mTargetList)
					{
						int index = _mTargetList.IndexOf(target);
						int distance = Mathf.Abs(index - centerIndex);
						// Children more than two places away are left untouched, and the first one
						// after the center ends the loop because every later child is further
						// still. Example with the center at index 3: index 0 is skipped, 1 and 5
						// ease to _farScale, 2 and 4 to _otherScale, and 6 breaks the loop.
						if (2 < distance)
						{
							if (centerIndex < index)
							{
								//右カード外すべて
								break;
							}
						}
						else
						{
							if (target == centerObject.transform)
							{
								// 中心
								Vector3 scale = new Vector3(_centerScale, _centerScale, 1.0f);
								target.localScale = Vector3.Lerp(target.localScale, scale, _scaleSpeed * Time.deltaTime);
								// Snaps once within 0.01, because the lerp only ever closes a
								// fraction of the gap and would not land on the exact scale.
								if (Mathf.Abs(scale.x - target.localScale.x) < 0.01f)
								{
									target.localScale = scale;
								}
							}
							else
							{
								// 外
								float tmp = (Mathf.Abs(index - centerIndex) <= 1) ? _otherScale : _farScale;
								Vector3 scale = new Vector3(tmp, tmp, 1.0f);
								target.localScale = Vector3.Lerp(target.localScale, scale, _scaleSpeed * Time.deltaTime);
								if (Mathf.Abs(scale.x - target.localScale.x) < 0.01f)
								{
									target.localScale = scale;
								}
								
							}
						}
					}
				}
			}
		}
	}
	
	GameObject CenteredObject()
	{
		if (_centerOnChild == null) return null;
		
		if (_mScrollView == null)
		{
			_mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (_mScrollView == null)
			{
				return null;
			}
			if (_mScrollView.panel == null)
			{
				return null;
			}
		}
		// Calculate the scroll view's center in world coordinates
		var sv = _mScrollView.panel.worldCorners;
		// Corners 0 and 2 are opposite corners of the clipped panel, so their midpoint is its
		// center.
		Vector3 center = (sv[2] + sv[0]) * 0.5f;
		// Offset this value by the momentum
		var localMomentum = _mScrollView.currentMomentum * (_mScrollView.momentumAmount * 0.1f);
		// Shifts the reference point against the current momentum, scaled by momentumAmount * 0.1,
		// so the pick moves with the scroll while the view is still moving.
		Vector3 centerOffseted = center - localMomentum;

		// Determine the child closest to the scroll view's center
		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = _centerOnChild.transform;
		
		int closestIndex = 0;
		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform child = trans.GetChild(i);
			float sqrDist = Vector3.SqrMagnitude(child.position - centerOffseted);

			if (sqrDist < min)
			{
				min = sqrDist;
				closest = child;
				closestIndex = i;
			}
		}
		
		// A page flip is considered only while a touch is active and the nearest child is still
		// the one picked last call, so the drag has not yet brought another child to the center. A
		// drag past nextPageThreshold along the scroll axis then picks a neighbour: a positive
		// drag takes the lower index and a negative one the higher, with no change at either end.
		if (_centerOnChild.nextPageThreshold > 0f &&
		   UICamera.currentTouch != null &&
		    (_mCenteredObject != null && _mCenteredObject.transform == trans.GetChild(closestIndex)))
		{
			// Get the relative drag distance
			Vector2 scrollDelta = UICamera.currentTouch.totalDelta;
			float relative = 0f;
			
			switch (_mScrollView.movement)
			{
			case UIScrollView.Movement.Horizontal:
				relative = scrollDelta.x;
				break;

			case UIScrollView.Movement.Vertical:
				relative = scrollDelta.y;
				break;

			default:
				relative = scrollDelta.magnitude;
				break;
			}
			
			if (relative > _centerOnChild.nextPageThreshold)
			{
				// Next page
				if (closestIndex > 0)
				{
					closest = trans.GetChild(closestIndex - 1);
				}
			}
			else if (relative < -_centerOnChild.nextPageThreshold)
			{
				// Previous page
				if (closestIndex < trans.childCount - 1)
				{
					closest = trans.GetChild(closestIndex + 1);
				}
			}
		}
		
		_mCenteredObject = closest.gameObject;
		return _mCenteredObject;
	}
	
	/// <summary>
	/// Trigger each targets
	/// When child object added.
	/// </summary>
	public void Retarget()
	{
		// Cleared first, so the list stays null when no UICenterOnChild is set.
		_mTargetList = null;
		if (_centerOnChild != null)
		{
			var trans = _centerOnChild.gameObject.GetComponentsInChildren<Transform>();
			if (trans != null)
			{
				// Keeps only transforms whose parent is this object, which drops the root itself
				// and deeper descendants. List order is the order GetComponentsInChildren returns,
				// and Update uses it as the distance measure.
				trans = trans
					.Where(x => gameObject != x.gameObject &&
						x.parent == gameObject.transform).ToArray<Transform>();
				_mTargetList = new List<Transform>(trans);
			}
		}
	}
}
