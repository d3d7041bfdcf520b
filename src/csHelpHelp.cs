/*
 * Resets the help list's scroll position and replays the entry animation of every list item under
 * the grid, staggered by child order.
 */
using UnityEngine;

public class csHelpHelp : MonoBehaviour
{
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIGrid _grid;

	[SerializeField]
	private UIPanel _panel;

	public void PlayMoveIn()
	{
		Debug.Log("PlayMoveIn1");
		_scrollView.ResetPosition();
		int num = 0;
		foreach (csThiefListItemBase item in _grid.gameObject.GetComponentsInChildren<csThiefListItemBase>())
		{
			// The delay grows by 0.1 per item and is clamped to 1, so every item from index 10 on
			// gets the same delay.
			item.MoveInDelay = Mathf.Clamp01((float)num * 0.1f);
			item.PlayMoveIn();
			num++;
			Debug.Log("PlayMoveIn2 " + num);
		}
	}
}
