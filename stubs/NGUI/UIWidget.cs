// Stands in for NGUI (the UI toolkit): UIWidget, a rectangle of the UI with size, pivot, depth and colour.
// Written for this project from its callers. It draws nothing: the geometry members (material, mainTexture,
// drawingDimensions, OnFill) keep and compute their values for the game's own widgets that override them.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Material mMat;

	/// The part of the rectangle drawn, as fractions (left, bottom, right, top).
	protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);
	protected bool mChanged = true;

	public bool autoResizeBoxCollider = false;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public override float finalAlpha
	{
		get
		{
			UIPanel p = NGUITools.FindInParents<UIPanel>(gameObject);
			return p != null ? mColor.a * p.finalAlpha : mColor.a;
		}
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(mPivot); } }

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public virtual Texture mainTexture
	{
		get { Material mat = material; return mat != null ? mat.mainTexture : null; }
		set { throw new System.NotImplementedException(GetType() + " takes its texture from its material"); }
	}

	/// Sliced borders in pixels (left, bottom, right, top); a plain widget has none.
	public virtual Vector4 border { get { return Vector4.zero; } }

	/// The drawn rectangle in local coordinates (left, bottom, right, top).
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 offset = pivotOffset;
			float x0 = -offset.x * mWidth;
			float y0 = -offset.y * mHeight;
			return new Vector4(
				Mathf.Lerp(x0, x0 + mWidth, mDrawRegion.x), Mathf.Lerp(y0, y0 + mHeight, mDrawRegion.y),
				Mathf.Lerp(x0, x0 + mWidth, mDrawRegion.z), Mathf.Lerp(y0, y0 + mHeight, mDrawRegion.w));
		}
	}

	/// Adds the widget's vertices, texture coordinates and colours; a plain widget has none.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) {}

	/// Sizes the widget to its content; a plain widget has none.
	public virtual void MakePixelPerfect() {}

	public void MarkAsChanged() { mChanged = true; }

	/// Takes the widget out of its panel's draw calls; nothing is drawn here.
	public void RemoveFromPanel() {}

	/// The rectangle's corners in world space: bottom-left, top-left, top-right, bottom-right.
	internal Vector3[] WorldCorners()
	{
		Vector2 offset = pivotOffset;
		float x0 = -offset.x * mWidth, y0 = -offset.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
		Transform t = transform;
		return new Vector3[]
		{
			t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
			t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)),
		};
	}
}
