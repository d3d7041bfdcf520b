using UnityEngine;

/// <summary>
/// Fades only the child widgets found at Start. Widgets added later keep their own alpha.
/// </summary>
public class csFadePanel : MonoBehaviour {
	
	UIWidget[] mWidgets;
	
	public float alpha = 1.0f;
	
	/// <summary>
	/// -1 differs from any clamped alpha, so the first Update always applies.
	/// </summary>
	float mLastAlpha = -1f;
	
	// Use this for initialization
	void Start () {
		mWidgets = GetComponentsInChildren<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () {
		if (mLastAlpha != alpha)
		{
			alpha = Mathf.Clamp01(alpha);
			foreach (UIWidget w in mWidgets)
			{
				var color = w.color;
				color.a = alpha;
				w.color = color;
			}
			mLastAlpha = alpha;
		}
	}
}
