/*
 * Shows a route choice whose locked state is set through setLock. Start labels the next button
 * from that state, and OnMoveNext either explains the lock in an OK popup or calls OnBack and
 * raises evSelectRouteItem. Start sets the label only once, so setLock must run before Start.
 */
using UnityEngine;

public class csRecommandRouteMoneyPopup : csRecommandCoinMoneyPopup
{
	public delegate void SelectRouteItem();
	public event SelectRouteItem evSelectRouteItem;
	
	[SerializeField]
	private UILabel _labelNext;

	private bool _isLock = false;

	public static csRecommandRouteMoneyPopup createInstanceFromPrefab()
	{
		var instance = csAssistFunc.LoadTargetProjectPrefab<csRecommandRouteMoneyPopup>(C.MAINROOT(), "Story", "RecommandRoutePopup");
		return instance;
	}

	protected override void Start()
	{
		base.Start();

		_labelNext.text = _isLock ? csGameManager.GetString("ST000015") : csGameManager.GetString("ST000014");
	}

	public void setLock(csSelectItem.Type type)
	{
		// Any type other than Normal counts as locked, including Secret, DontSelect and Hide.
		_isLock = type != csSelectItem.Type.Normal;
	}

	public void OnMoveNext()
	{
		if (_isLock) {
			csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000016"));
		} else {
			OnBack();
			if (evSelectRouteItem != null) {
				evSelectRouteItem();
			}
		}
	}
}
