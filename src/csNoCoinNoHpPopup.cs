/*
 * Waits for the HP countdown label to finish, then asks with a yes/no dialog. Yes closes without
 * evCancel and fires evComplete. No and back close through OnClose, which fires evCancel.
 */
using UnityEngine;

// shop side!!!
// asLocalResources/GameResources/Prefabs/TicketPopup/NoCoinNoHpPopup
public class csNoCoinNoHpPopup : csHpChargePopupBase
{
	[SerializeField] private csStoryHPLabelCount	_labelCount;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// The dialog opens only from the countdown's finish event, not in Start itself.
		this._labelCount.evFinishedCount += new csStoryHPLabelCount.FinishedCount(() => {
			csPopup.showFitPopupYESNO(string.Empty,
			                          string.Empty,
			                          csGameManager.GetString("IT000017"),
				(string key)=>{
					// はいボタン
					OnCloseOnly();
					OnComplete();
				},
				(string key)=>{
					// いいえボタン
					OnClose();
				},
				(string key)=>{
					// 戻るボタン
					OnClose();
				},
			    csGameManager.GetString("IT000019"),
			    csGameManager.GetString("IT000018")
			);
		});
	}
}
