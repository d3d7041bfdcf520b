// Stands in for NGUI (the UI toolkit): UIPanel, which groups widgets with one alpha and depth and clips them to a
// region, and UIDrawCall's clipping modes. Written for this project from its callers. Drawing does nothing: the
// values are kept, and the clip region gives the view that scroll views move their content through.
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);

	/// Called whenever clipOffset changes.
	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public override float finalAlpha
	{
		get
		{
			UIPanel parent = transform.parent != null ? NGUITools.FindInParents<UIPanel>(transform.parent) : null;
			return parent != null ? mAlpha * parent.finalAlpha : mAlpha;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// The clip region in the panel's space (centre x, centre y, width, height), before clipOffset.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// How far the view has moved over the panel's content (scroll views move it against their content).
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// The clip region with clipOffset applied.
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	public float width { get { return mClipRange.z; } }
	public float height { get { return mClipRange.w; } }

	/// The corners of the final clip region in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = cr.x + cr.z * 0.5f, y1 = cr.y + cr.w * 0.5f;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	/// Sets the clip region to the rectangle whose bottom-left corner is (x, y).
	public void SetRect(float x, float y, float width, float height)
	{
		mClipRange = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
	}

	/// How far content spanning min..max (panel space) must move to sit right in the view: content larger than the
	/// view must cover it, smaller content must lie inside it. A soft clip's edges do not count as view.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		Vector2 soft = mClipping == UIDrawCall.Clipping.SoftClip ? mClipSoftness : Vector2.zero;
		float hx = cr.z * 0.5f - soft.x, hy = cr.w * 0.5f - soft.y;
		return new Vector3(Constrain(min.x, max.x, cr.x - hx, cr.x + hx), Constrain(min.y, max.y, cr.y - hy, cr.y + hy), 0f);
	}

	static float Constrain(float contentMin, float contentMax, float viewMin, float viewMax)
	{
		bool larger = contentMax - contentMin > viewMax - viewMin;
		if (larger ? contentMin > viewMin : contentMin < viewMin) return viewMin - contentMin;
		if (larger ? contentMax < viewMax : contentMax > viewMax) return viewMax - contentMax;
		return 0f;
	}

	/// Rebuilds the panel's draw calls; nothing is drawn here.
	public void RebuildAllDrawCalls() {}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip }
}
