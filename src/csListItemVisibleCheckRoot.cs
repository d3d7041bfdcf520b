/*
 * Turns grid items on and off as the panel's clip moves, keeping only those within one cell of the
 * visible area active. Awake finds the grid, panel and scroll view and hooks onClipMove. Each move
 * compares every grid child's position with the clip bounds and calls that child's
 * csListItemVisibleCheck.
 */
using UnityEngine;

public class csListItemVisibleCheckRoot : MonoBehaviour
{
	
	UIGrid		_grid;
	UIScrollView	_scroll;
	UIPanel			_panel;
	Transform		_trans;
	bool _horizontal;
	
	void Awake()
	{
		_grid = gameObject.GetComponent<UIGrid>();
		
		if(_grid == null)
		{
			// Returning here leaves onClipMove unhooked, so no visibility checks ever run.
			Debug.LogError("PLEASE ADD GRID !!!!");
			return;
		}
		
		_panel = NGUITools.FindInParents<UIPanel>(gameObject);
		_scroll = NGUITools.FindInParents<UIScrollView>(gameObject);
		
	    _trans = _grid.transform;
		
		// Any movement other than Horizontal or Vertical leaves _horizontal false, so the vertical
		// path is used.
		if(_scroll.movement == UIScrollView.Movement.Horizontal)
		{
			_horizontal = true;
		}else if(_scroll.movement == UIScrollView.Movement.Vertical)
		{
			_horizontal = false;
		}
		
		// Plain assignment replaces any earlier onClipMove handler on this panel.
		_panel.onClipMove = OnMove;
	}
	
    void OnMove(UIPanel panel)
    {
		checkVisible();
    }
	
    void checkVisible()
    {
		float cell = (_horizontal) ? _grid.cellWidth : _grid.cellHeight;
		
		BetterList<Transform> childs = _grid.GetChildList();
		Vector3[] corners = _panel.worldCorners;
		
		// Moves the panel corners into grid-local space. Corners 0 and 2 then serve as the low and
		// high limits.
		for (int i = 0; i < 4; ++i)
		{
			Vector3 v = corners[i];
			v = _trans.InverseTransformPoint(v);
			corners[i] = v;
		}
		
		Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		
		if(_horizontal)
		{
			float min = corners[0].x - cell;
			float max = corners[2].x + cell;
			
		    for (int i = 0; i < childs.size; ++i)
		    {
				Transform t = childs[i];
				float distance = t.localPosition.x - center.x;
				distance += _panel.clipOffset.x - _trans.localPosition.x;
				
				if(!UICamera.IsPressed(t.gameObject))
				{
					csListItemVisibleCheck script = t.gameObject.GetComponent<csListItemVisibleCheck>();
					script.setActive(distance > min && distance < max);
				}
			}
		}else{
			// The range is widened by one cell on each side. For example, a low corner at -300
			// with cellHeight 100 gives min -400.
			float min = corners[0].y - cell;
			float max = corners[2].y + cell;
			for (int i = 0; i < childs.size; ++i)
		    {
				Transform t = childs[i];
				float distance = t.localPosition.y - center.y;
				distance += _panel.clipOffset.y - _trans.localPosition.y;
				
				// Pressed items are left alone so an item being touched is not hidden
				// mid-interaction.
				if(!UICamera.IsPressed(t.gameObject))
				{
					csListItemVisibleCheck script = t.gameObject.GetComponent<csListItemVisibleCheck>();
					script.setActive(distance > min && distance < max);
				}
			}
		}
    }
}
