/*
 * Confirmation popup loaded from a prefab under the main root, where OK closes it only after the
 * checkbox has been ticked.
 */
using UnityEngine;

public class csUseCoinHpChargePopup : csPopupComponentBase
{
	[SerializeField]
	private UIToggle _toggleCheck;
	private bool _isCheckOK;
	
	
	public static csUseCoinHpChargePopup createFromFrefab()
	{
		csUseCoinHpChargePopup popup
			= csAssistFunc.LoadTargetProjectPrefab<csUseCoinHpChargePopup>(C.MAINROOT(), "Common", "UseCoinHpChargePopup");
		return popup;
	}
	

	protected override void Awake()
	{
		base.Awake();
	}
	
	
	public void OnToggleCheck()
	{
		if (this._toggleCheck == null)
		{
			return;
		}
		
		// The toggle's state is copied here, and OnOK reads only this copy.
		this._isCheckOK = this._toggleCheck.value;
	}
	
	public void OnOK()
	{
		if (this._isCheckOK == false)
		{
			// Without the tick, a message popup is shown and this popup stays open.
			csPopup.showPopup(
				ePOPUP_TYPE.OK,
				csGameManager.GetString("CM000010"),
				csGameManager.GetString("CM000015")
			);
			return;
		}
		
		this.OnBack();
	}
	
	public void OnShowTerm()
	{
		csWebView.ShowTerms();
	}
	
}
