// Stands in for NGUI (the UI toolkit): UIGrid, which lays its children out in cells.
// Written for this project from its callers. Children go left to right in rows of maxPerLine (0: one row) cells
// of cellWidth by cellHeight, the first at the grid's origin, rows going down (Vertical arrangement: top to bottom
// in columns); inactive children are skipped. It lays out at Start, on Reposition and,
// after repositionNow, at the next Update.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	bool mReposition = false;

	public bool repositionNow
	{
		set
		{
			if (value) mReposition = true;
		}
	}

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (!mReposition) return;
		mReposition = false;
		Reposition();
	}

	public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

	/// The children to lay out, in the order of sorting.
	public BetterList<Transform> GetChildList() { return ChildList(true); }

	public Transform GetChild(int index)
	{
		BetterList<Transform> list = GetChildList();
		return index < list.size ? list[index] : null;
	}

	public void AddChild(Transform trans) { AddChild(trans, true); }

	/// Makes trans a child and lays the children out again, sorted or in child order.
	public void AddChild(Transform trans, bool sort)
	{
		trans.parent = transform;
		Place(ChildList(sort));
	}

	/// Lays out the other children without trans; false if it is not one of them. It stays a child.
	public bool RemoveChild(Transform t)
	{
		BetterList<Transform> list = GetChildList();
		var rest = new BetterList<Transform>();
		bool found = false;
		foreach (Transform c in list)
			if (c == t) found = true;
			else rest.Add(c);
		if (found) Place(rest);
		return found;
	}

	public void Reposition() { Place(GetChildList()); }

	BetterList<Transform> ChildList(bool sort)
	{
		var list = new BetterList<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sort && sorting == Sorting.Alphabetic) list.Sort(SortByName);
		return list;
	}

	void Place(BetterList<Transform> list)
	{
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			pos.x = cellWidth * (arrangement == Arrangement.Horizontal ? x : y);
			pos.y = -cellHeight * (arrangement == Arrangement.Horizontal ? y : x);
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
