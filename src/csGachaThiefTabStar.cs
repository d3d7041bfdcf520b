/*
 * Star tab that offers a login gacha draw when csThiefGachaLoginCount.IsNeedLoginGacha reports one
 * is available. Open swaps the crystal and button sprites and enables the button to match that
 * check. OnPlayStar checks again, fades out, shows the login gacha popup and calls Open once the
 * draw completes, so the tab reflects the check's new result.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スタータブ
/// </summary>
public class csGachaThiefTabStar : csGachaThiefTabBase
{
    #region SERIALIZE
    /// 音cStr
    [SerializeField]
    private UISprite _spriteKrista;
    /// ボタン：ガチャ
    [SerializeField]
    private UIButton _buttonGacha;
    /// ボタンスプライト：ガチャ
    [SerializeField]
    private UISprite _spriteButtonGacha;
    #endregion SERIALIZE

    #region PRIVATE_VARIABLE
    /// Α地lで然り竦れた？フKHり
    private const string kSPRITENAME_KRISTA_ON = "img_star_clista";
    /// Α地lで然り竦簸味攻鞜
    private const string kSPRITENAME_KRISTA_OFF = "img_star_clista2";
    /// Α地lで然り竦れたボタン？フKHり
    private const string kSPRITENAME_BUTTON_GACHA_ON = "btn_star_roulette";
    /// Α地lで然り竦簸味攻摔筏蓼工
    private const string kSPRITENAME_BUTTON_GACHA_OFF = "btn_star_roulette2";

    /// 1び`ひり
    private const int kVALUE_STAR = 1;
    #endregion PRIVATE_VARIABLE

    #region UNITY_FUNCTION
    /// <summary>
    /// /みpH理
    /// </summary>
    public override void Open()
    {
        // 然りrgか
        bool isNeedLoginGacha = csThiefGachaLoginCount.IsNeedLoginGacha();

        // 表示状
        if (isNeedLoginGacha == true)
        {
            // ボタンｒ
            this._spriteKrista.spriteName = kSPRITENAME_KRISTA_ON;
            // The sprite names and the button enable flag follow the same check, so after Open the
            // look and the clickability agree.
            this._buttonGacha.isEnabled = true;
            this._spriteButtonGacha.spriteName = kSPRITENAME_BUTTON_GACHA_ON;
        }
        else
        {
            // ボタンのi可Wh
            this._spriteKrista.spriteName = kSPRITENAME_KRISTA_OFF;
            this._buttonGacha.isEnabled = false;
            this._spriteButtonGacha.spriteName = kSPRITENAME_BUTTON_GACHA_OFF;
        }
    }
    #endregion UNITY_FUNCTION

    #region EVENT_FUNCTION
    /// <summary>
    /// iどCiタップ
    /// </summary>
    public void OnPlayStar()
    {
        // ボタンのアニメーション中かどうか
        if (csThiefCloseButton.IsAnimating == true)
        {
            return;
        }

        // ガチャガチャページの表示
        if (csThiefGachaLoginCount.IsNeedLoginGacha() == true)
        {
            // シーンのフェードアウト
            csMoveSceneAnimation.MoveSceneAnimationEnd animationEnd = delegate(csMoveSceneAnimation anim) {
                // The popup is shown while the screen is faded out and is then revealed by the
                // fade-in below.
                csThiefGachaLoginPopop logid = csThiefGachaLoginPopop.showPopup();
                logid.evGachaComplete += delegate() {
                    // ガチャ丹Δsきに、再描画
                    this.Open();
                };

                // シーンのフェードイン
                csMoveSceneAnimation.FadeInAlpha(null);
                // The end callback may receive null, so removal is guarded.
                if (anim != null)
                {
                    anim.Remove();
                }
            };
            csMoveSceneAnimation.FadeOutAlpha(animationEnd);
        }
    }

    #endregion EVENT_FUNCTION
}
