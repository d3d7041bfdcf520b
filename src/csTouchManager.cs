using UnityEngine;

/// <summary>
/// Hit checks of the touch (the mouse on the editor) against UI box colliders, done in the
/// NGUI world space of the main camera. Colliders are flat UI boxes, so depth along z is ignored.
/// </summary>
public static class csTouchManager
{
	static int _frame = -1;
	static Vector3 _prevMousePosition;
	static Vector3 _curMousePosition;

	/// <summary>
	/// True when the touch point lies in the collider's box, whatever lies over it.
	/// </summary>
	public static bool checkHitCheckAtCollider(BoxCollider collider)
	{
		return isHit(collider, touchPosition());
	}

	/// <summary>
	/// True when the collider is hit and is the front one at that point: no other hit collider
	/// has a widget of higher depth, as NGUI hands the touch to the highest widget.
	/// </summary>
	public static bool checkHitCheckAtFrontCollider(BoxCollider collider)
	{
		Vector3 pos = touchPosition();
		if (!isHit(collider, pos))
		{
			return false;
		}
		int depth = widgetDepth(collider);
		foreach (BoxCollider other in Object.FindObjectsOfType<BoxCollider>())
		{
			if (other != collider && isHit(other, pos) && widgetDepth(other) > depth)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True while the touch is held on the collider and has moved since the previous frame.
	/// </summary>
	public static bool checkMoveAtCollider(BoxCollider collider)
	{
		return Input.GetMouseButton(0) && isMouseMoved() && checkHitCheckAtCollider(collider);
	}

	static Vector3 touchPosition()
	{
		return csAssistFunc.ConvertMouseToNGUI(C.MAINCAMERA());
	}

	static bool isHit(BoxCollider collider, Vector3 worldPos)
	{
		if (collider == null || !collider.enabled || !collider.gameObject.activeInHierarchy)
		{
			return false;
		}
		Vector3 local = collider.transform.InverseTransformPoint(worldPos) - collider.center;
		return Mathf.Abs(local.x) <= collider.size.x * 0.5f && Mathf.Abs(local.y) <= collider.size.y * 0.5f;
	}

	/// <summary>
	/// A collider without a widget lies under every widget.
	/// </summary>
	static int widgetDepth(BoxCollider collider)
	{
		UIWidget widget = collider.GetComponent<UIWidget>();
		return (widget != null) ? widget.depth : int.MinValue;
	}

	/// <summary>
	/// The mouse position is sampled once a frame, on the first check of that frame.
	/// </summary>
	static bool isMouseMoved()
	{
		if (_frame != Time.frameCount)
		{
			_frame = Time.frameCount;
			_prevMousePosition = _curMousePosition;
			_curMousePosition = Input.mousePosition;
		}
		return _prevMousePosition != _curMousePosition;
	}
}
