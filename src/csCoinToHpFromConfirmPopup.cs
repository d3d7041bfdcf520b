/*
 * Adds nothing to the shared HP charge popup behavior.
 */
using UnityEngine;

// asLocalResources/GameResources/Prefabs/TicketPopup/CoinToHpFromConfirmPopup
public class csCoinToHpFromConfirmPopup : csHpChargePopupBase
{	
	protected override void Awake()
	{
		base.Awake();
	}
}
