// Stands in for NGUI (the UI toolkit): NGUIMath, its colour, texture-coordinate, pivot and bounds maths.
// Written for this project from its callers.
using UnityEngine;

public static class NGUIMath
{
	/// 0xRRGGBBAA to a colour.
	public static Color HexToColor(uint val)
	{
		return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
	}

	/// A rectangle in texture pixels, measured from the top-left corner, to texture coordinates (0..1, from the
	/// bottom-left corner).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		return new Rect(rect.x / width, 1f - (rect.y + rect.height) / height, rect.width / width, rect.height / height);
	}

	/// Bounds of the active, enabled widgets of the transform and its children, in the transform's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 corner in w.WorldCorners())
			{
				Vector3 v = relativeTo.InverseTransformPoint(corner);
				if (!any) { min = max = v; any = true; continue; }
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// Where the pivot sits in the widget's rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}
}
