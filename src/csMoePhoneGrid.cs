using UnityEngine;

/// <summary>
/// Chat list of the phone screens: stacks its children top down, each one as tall as its
/// UIWidget, in child order. A bubble added below the view slides up into its place, and the
/// bubbles above move up as the spacer widget at the top shrinks.
/// </summary>
public class csMoePhoneGrid : MonoBehaviour
{
	/// <summary>
	/// Share of the remaining distance a child covers per second; 8 brings a bubble into place in
	/// about half a second.
	/// </summary>
	[SerializeField] float _moveSpeed = 8f;

	/// <summary>
	/// The child keeps its world position when it is parented, so it starts from wherever the
	/// caller put it and slides from there.
	/// </summary>
	public void AddChild(Transform t)
	{
		t.parent = transform;
		t.localScale = Vector3.one;
	}

	void Update()
	{
		float y = 0f;
		float t = Mathf.Clamp01(Time.deltaTime * _moveSpeed);
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			Vector3 target = new Vector3(0f, y, 0f);
			Vector3 pos = child.localPosition;
			// Snaps once less than half a unit is left, so the move ends.
			child.localPosition = (Vector3.Distance(pos, target) < 0.5f) ? target : Vector3.Lerp(pos, target, t);

			UIWidget widget = child.GetComponent<UIWidget>();
			if (widget != null)
			{
				y -= widget.height;
			}
		}
	}
}
