/*
 * Story popup that shows which scene needs how much HP, and its charge button charges exactly that
 * amount.
 */
using UnityEngine;
using System;

// asLocalResources/GameResources/Prefabs/TicketPopup/CoinToHpOnStoryAutoPopup
public class csCoinToHpOnStoryPopup : csHpChargePopupBase
{
	[SerializeField] private UILabel	_labelMessage;
	
	private	int		_needHp = 0;
	private	string	_sceneNo = string.Empty;

	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// Filled in Start, so setSceneNo must be called before Start runs. Otherwise the defaults,
		// an empty scene and 0, are shown.
		string msg = csGameManager.GetString("IT000014");
		msg = msg.Replace("@d1", _sceneNo);
		msg = msg.Replace("@d2", _needHp.ToString());

		_labelMessage.text = msg;
	}
	
	/// <summary>
	///	シーンNoセット
	/// </summary>
	/// <param name="sceneNo">Scene no.</param>
	public void setSceneNo(string sceneNo, int needHp)
	{
		_sceneNo = sceneNo;
		_needHp = needHp;
	}
	
	/// <summary>
	/// OnCharge ボタン
	/// </summary>
	public void OnCharge()
	{
		// Sends the needed HP itself as the count, not an amount the player picks.
		sendChargeHp(_needHp);
	}
}
