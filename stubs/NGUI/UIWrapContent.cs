// Stands in for NGUI (the UI toolkit): UIWrapContent, which keeps a few children cycling through a scroll view as
// an endless list (this project's version also reports when its start-up is done). Written for this project
// from its callers. At Start the active children, by name, are placed itemSize apart along the scroll view's axis
// (down for a vertical one; vertical too when there is no scroll view) and each gets onInitializeItem; whenever
// the panel's view moves, a child more than half the list's length from the view's centre jumps to the other end
// and is initialised again. realIndex counts cells from the start: x / itemSize, or y / itemSize vertically.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
	public delegate void OnStartProcFinished();

	public int itemSize = 100;
	public OnInitializeItem onInitializeItem;
	public OnStartProcFinished onStartProcFinished;

	UIScrollView mScroll;
	bool mHorizontal;
	readonly List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		mScroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		mHorizontal = mScroll != null && mScroll.movement == UIScrollView.Movement.Horizontal;
		if (mScroll != null) mScroll.panel.onClipMove = OnMove;

		mChildren.Clear();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeInHierarchy) mChildren.Add(t);
		}
		mChildren.Sort((a, b) => string.Compare(a.name, b.name));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(t, i);
		}
		WrapContent();
		if (onStartProcFinished != null) onStartProcFinished();
	}

	void OnMove(UIPanel panel) { WrapContent(); }

	void WrapContent()
	{
		if (mScroll == null) return;
		Vector3[] corners = mScroll.panel.worldCorners;
		Vector3 center = transform.InverseTransformPoint((corners[0] + corners[2]) * 0.5f);
		float extents = itemSize * mChildren.Count * 0.5f;
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			float distance = mHorizontal ? pos.x - center.x : pos.y - center.y;
			float shift = distance < -extents ? extents * 2f : distance > extents ? -extents * 2f : 0f;
			if (shift == 0f) continue;
			if (mHorizontal) pos.x += shift;
			else pos.y += shift;
			t.localPosition = pos;
			UpdateItem(t, i);
		}
	}

	protected virtual void UpdateItem(Transform item, int index)
	{
		if (onInitializeItem == null) return;
		float p = mHorizontal ? item.localPosition.x : item.localPosition.y;
		onInitializeItem(item.gameObject, index, Mathf.RoundToInt(p / itemSize));
	}
}
