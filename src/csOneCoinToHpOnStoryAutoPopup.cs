/*
 * Popup offering an HP charge of the base class's acq amount: Start shows current HP, coin count
 * and a message with that amount, and OnCharge sends the charge through the base's sendChargeHp.
 */
using System;
using UnityEngine;

public class csOneCoinToHpOnStoryAutoPopup : csHpChargePopupBase
{

    [SerializeField]
    private UILabel _labelTicket = null;
    [SerializeField]
    private UILabel _labelCoin = null;
    [SerializeField]
    private UILabel _labelMessage = null;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        _labelTicket.text = csGameManager.GetString("IT000012").Replace("@d", GM.GameInfo.StatusInfo.HP.ToString());
        _labelCoin.text = csGameManager.GetString("IT000013").Replace("@d", GM.GameInfo.StatusInfo.Coin.ToString());
        _labelMessage.text = csGameManager.GetString("HP000009").Replace("@d", acq.ToString()); 
    }


    public void OnCharge()
    {
        sendChargeHp(acq);
    }
}
