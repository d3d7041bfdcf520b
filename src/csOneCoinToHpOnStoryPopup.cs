/*
 * Popup asking to charge the HP a scene needs: setSceneNo stores the scene number and needed HP,
 * which Start writes into the message, so it must run before Start, and OnCharge charges exactly
 * that HP.
 */
using System;
using UnityEngine;

public class csOneCoinToHpOnStoryPopup : csHpChargePopupBase
{
    [SerializeField]
    private UILabel _labelMessage = null;

    private int _needHp = 0;
    private String _sceneNo = String.Empty;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        string msg = csGameManager.GetString("IT000014");

        msg = msg.Replace("@d1", _sceneNo);
        msg = msg.Replace("@d2", _needHp.ToString());

        _labelMessage.text = msg;
    }

    public void setSceneNo(String sceneNo, int needHp)
    {
        _sceneNo = sceneNo;
        _needHp = needHp;
    }

    public void OnCharge()
    {
        sendChargeHp(_needHp);
    }
}
