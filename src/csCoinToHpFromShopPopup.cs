/*
 * Shop version of the coin-to-HP popup. The amount starts at the held coins capped at five and can
 * be changed with a coin picker. OnChange asks for confirmation before sending the charge.
 */
using UnityEngine;
using System;

// asLocalResources/GameResources/Prefabs/TicketPopup/CoinToHpFromShopPopup
public class csCoinToHpFromShopPopup : csHpChargePopupBase
{
	[SerializeField] private UILabel		_labelNumber;

	// init.
	int _chargeCnt = 1;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Example: 12 coins gives 5 and 2 coins gives 2.
		_chargeCnt = GM.GameInfo.StatusInfo.Coin;
		if (_chargeCnt > 5) {
			_chargeCnt = 5;
		}
	}
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();
		
		_labelNumber.text = _chargeCnt.ToString();
	}
	
	public void OnChange()
	{
		// 現有コイン数
		int value1 = GM.GameInfo.StatusInfo.Coin;
		
		// 増減した現有コイン数
		int value2 = value1 - _chargeCnt;
		
		// 現有HP
		int value3 = GM.GameInfo.StatusInfo.HP;
		
		// 現有HP + 加算したHP
		int value4 = value3 + _chargeCnt;

		string msg2 = csGameManager.GetString("HP000004");
		msg2 = msg2.Replace("@d1", value1.ToString());
		msg2 = msg2.Replace("@d2", value2.ToString());
		msg2 = msg2.Replace("@d3", value3.ToString());
		msg2 = msg2.Replace("@d4", value4.ToString());
		
		// Confirmation dialog: yes sends the charge with the current amount. No and back both go
		// through OnClose, which fires evCancel and closes this popup.
		GameObject popup = csPopup.showFitPopupYESNO(string.Empty,
		                                          csGameManager.GetString("HP000003"),
		                                          msg2,
		                                          (string key)=>{
			// yesボタン
			sendChargeHp(_chargeCnt);
		},
		(string key)=>{
			// noボタン
			OnClose();
		},
		(string key)=>{
			// 戻るボタン
			OnClose();
		},null,null
		);
	}
	
	// ポップアップのピッカーのボタン
	public void OnShowPicker()
	{
		csSelectCoinPopup popup = csSelectCoinPopup.createInstanceFromPrefab();
		// Only the amount and its label change here. The before and after text is built when
		// OnChange runs.
		popup.evSelected += (int coin)=>{
			_chargeCnt = coin;
			_labelNumber.text = _chargeCnt.ToString();
		};
	}
}
