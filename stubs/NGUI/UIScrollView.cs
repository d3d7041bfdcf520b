// Stands in for NGUI (the UI toolkit): UIScrollView, which moves its content through its panel's clip region.
// Written for this project from its callers. There is no dragging here, so no momentum or springs: moves are
// immediate. Moving the content by d moves the scroll view's transform by d and the panel's clipOffset by -d, so
// the view stays where it is on screen.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// The bounds of the content's widgets, in the scroll view's space.
	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical; } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
	}

	/// Moves the content back to its start: its top-left corner at the view's top-left corner, along the axis it
	/// scrolls on.
	public void ResetPosition()
	{
		Bounds b = bounds;
		Vector4 cr = panel.finalClipRegion;
		Vector2 soft = panel.clipping == UIDrawCall.Clipping.SoftClip ? panel.clipSoftness : Vector2.zero;
		float viewLeft = cr.x - cr.z * 0.5f + soft.x, viewTop = cr.y + cr.w * 0.5f - soft.y;
		currentMomentum = Vector3.zero;
		MoveRelative(new Vector3(canMoveHorizontally ? viewLeft - b.min.x : 0f, canMoveVertically ? viewTop - b.max.y : 0f, 0f));
	}

	/// Moves the content back within the view where it has left it; true if it moved.
	public bool RestrictWithinBounds(bool instant)
	{
		Bounds b = bounds;
		Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally) offset.x = 0f;
		if (!canMoveVertically) offset.y = 0f;
		if (offset.sqrMagnitude <= 0.1f) return false;
		currentMomentum = Vector3.zero;
		MoveRelative(offset);
		return true;
	}

	/// A touch on the content begins or ends; at the end the content goes back within the view.
	public void Press(bool pressed)
	{
		currentMomentum = Vector3.zero;
		if (!pressed && panel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(false);
	}

	/// Updates the scroll bars to the content's position; there are none here.
	public void UpdateScrollbars(bool recalculateBounds) {}
}
