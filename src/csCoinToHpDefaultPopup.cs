/*
 * Lets the player turn coins into HP one for one, showing coins and HP before and after. The
 * amount starts at the held coins, capped at five. A coin picker can change it, and OnChange sends
 * it through sendChargeHp.
 */
using UnityEngine;
using System;

// asLocalResources/GameResources/Prefabs/TicketPopup/CoinToHpDefaultPopup
public class csCoinToHpDefaultPopup : csHpChargePopupBase
{
	[SerializeField] private UILabel	_labelNumber;
	[SerializeField] private UILabel	_labelMessage;
	[SerializeField] private UILabel	_labelMessage02;

	// init.
	int _chargeCnt = 1;
	
	protected override void Awake()
	{
		base.Awake();

		// Starts at the held coin count, capped at 5: 8 coins gives 5 and 3 coins gives 3.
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

		// acq is the needed HP passed to setData.
		string msg = csGameManager.GetString("CM000064").Replace("@d", acq.ToString());
		_labelMessage.text = msg;

		// HP000004 : <color=#f6146dFF>@d1-@d2</color>～ HP<color=#f6146dFF>@d3+@d4</color>にする
		string msg2 = csGameManager.GetString("HP000004");

		// 現有コイン数
		int value1 = GM.GameInfo.StatusInfo.Coin;
		
		// 増減した現有コイン数
		int value2 = value1 - _chargeCnt;

		// 現有HP
		int value3 = GM.GameInfo.StatusInfo.HP;

		// 現有HP + 加算したHP
		int value4 = value3 + _chargeCnt;
		
		// Example: 7 coins, an amount of 5 and 2 HP fill @d1 to @d4 with 7, 2, 2 and 7.
		msg2 = msg2.Replace("@d1", value1.ToString());
		msg2 = msg2.Replace("@d2", value2.ToString());
		msg2 = msg2.Replace("@d3", value3.ToString());
		msg2 = msg2.Replace("@d4", value4.ToString());
		_labelMessage02.text = msg2;

	}

	// ポップアップの増加分のボタン
	public void OnChange()
	{
		sendChargeHp(_chargeCnt);
	}

	// ポップアップのピッカーのボタン
	public void OnShowPicker()
	{
		csSelectCoinPopup popup = csSelectCoinPopup.createInstanceFromPrefab();
		// Each pick replaces the amount and rebuilds the HP000004 text the same way as Start.
		popup.evSelected += (int coin)=>{
			_chargeCnt = coin;
			_labelNumber.text = _chargeCnt.ToString();

			// HP000004 : <color=#f6146dFF>@d1-@d2</color>～ HP<color=#f6146dFF>@d3+@d4</color>にする
			string msg2 = csGameManager.GetString("HP000004");
			
			// 現有コイン数
			int value1 = GM.GameInfo.StatusInfo.Coin;
			
			// 増減した現有コイン数
			int value2 = value1 - _chargeCnt;

			// 現有HP
			int value3 = GM.GameInfo.StatusInfo.HP;

			// 現有HP + 加算したHP
			int value4 = value3 + _chargeCnt;
			
			msg2 = msg2.Replace("@d1", value1.ToString());
			msg2 = msg2.Replace("@d2", value2.ToString());
			msg2 = msg2.Replace("@d3", value3.ToString());
			msg2 = msg2.Replace("@d4", value4.ToString());
			_labelMessage02.text = msg2;

		};
	}

}
