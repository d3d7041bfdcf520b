// Stands in for NGUI (the UI toolkit): UICenterOnChild, which moves the scroll view above it so that one of its
// children sits at the view's centre. Written for this project from its callers. The move is immediate (no
// spring here), so onFinished is called at once. Without a scroll view nothing moves, and the child nearest this
// object's own position counts as the centred one.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnFinished();

	public float springStrength = 8f;
	public float nextPageThreshold = 0f;
	public OnFinished onFinished;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	protected virtual void OnEnable() { Recenter(); }

	/// Centres on the active child nearest the view's centre.
	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		Vector3 center = sv != null ? ViewCenter(sv) : transform.position;
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			float d = Vector3.SqrMagnitude(child.position - center);
			if (d < min)
			{
				min = d;
				closest = child;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv != null)
		{
			Transform st = sv.transform;
			Vector3 offset = st.InverseTransformPoint(ViewCenter(sv)) - st.InverseTransformPoint(target.position);
			sv.MoveRelative(new Vector3(sv.canMoveHorizontally ? offset.x : 0f, sv.canMoveVertically ? offset.y : 0f, 0f));
		}
		mCenteredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}

	static Vector3 ViewCenter(UIScrollView sv)
	{
		Vector3[] corners = sv.panel.worldCorners;
		return (corners[0] + corners[2]) * 0.5f;
	}
}
