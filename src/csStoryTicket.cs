/*
 * Shows the player's HP as a number on the ticket label, as a bold shadow copy and as a digit
 * sprite. It reads the value from the parent status view's game manager and refreshes every frame,
 * so HP changes appear without any call.
 */
using UnityEngine;

public class csStoryTicket : csStoryUserStatusPartsBase {
    //============================================================
    // Key
    //============================================================
    private const string kKEY_COMMONNUMBER = "txt_story_no";

    [SerializeField]
    private UISprite[] _spriteTickets;
    [SerializeField]
    private UILabel _labelTicket;
    [SerializeField]
    private UILabel _labelTicketShadow;

    [SerializeField]
    private UISprite _spriteTicket;

    [SerializeField]
    private float _fadeSpd = 1F;

    private float[] _alphaList = new float[2];

    //============================================================
    // MonoBehaviour Message
    //============================================================
    void Start() {
        UpdateView();
    }

    void Update() {
        UpdateView();
    }

    private void UpdateView() {
        if (_labelTicket != null) {
            _labelTicket.text = Parent.GM.GameInfo.StatusInfo.HP.ToString();
        }

        if (_labelTicketShadow != null) {
            // [b] is the NGUI bold tag, so the shadow shows the same text in bold.
            _labelTicketShadow.text = "[b]" + _labelTicket.text;
        }

        if (_spriteTicket != null) {
            int num = Parent.GM.GameInfo.StatusInfo.HP;

            // HP above 9 uses the 9 sprite; for example, HP 12 selects txt_story_no9 while the
            // labels still read 12.
            if (9 < num) {
                num = 9;
            }

            _spriteTicket.spriteName = kKEY_COMMONNUMBER + num.ToString();
        }
    }
}
