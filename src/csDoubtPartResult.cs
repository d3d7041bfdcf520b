/*
 * Runs the result screen of a doubt part. It sets the good or bad message and combo state, then
 * plays a chain of fades: PlayCombo fades in the combo widget. On its end, a bad result first
 * animates the HP bar, and the bar's event resumes the chain, while a good result goes straight to
 * the result message. The message fade's end shows the next button, and OnNext raises
 * evDoubtPartResultEnd. Call SetPlayResultInfo before Reset and PlayCombo, because both branch on
 * which combo object it activated.
 */
using UnityEngine;
using System.Collections.Generic;

public class csDoubtPartResult : MonoBehaviour
{
    public delegate void DoubtPartResult();
    public event DoubtPartResult evDoubtPartResultEnd;

    private const string kSPRITENAME_TXTCOMBO = "txt_doubt_combo";
    private const float fadeInAmount = 0.95f;

    [SerializeField]
    private UIWidget _widgetGood;
    [SerializeField]
    private UIWidget _widgetBad;
    [SerializeField]
    private List<UIWidget> _widgetSkeltonItems;
    [SerializeField]
    private UILabel _labelResult;
    [SerializeField]
    private UIButton _buttonNext;

    [SerializeField]
    private UIWidget _widgetCombo;
    [SerializeField]
    private UISprite _spriteComboCount;
    [SerializeField]
    private GameObject _objComboGood;
    [SerializeField]
    private GameObject _objComboBad;

    [SerializeField]
    private csDoubtPartHpProgressBar _hpProgressBar;

    public Color _colorLabelResultGood;
    public Color _colorLabelResultBad;

    private void Awake()
    {
        // The bar raises this event when its move ends, which carries the bad-result path on into
        // PlayResultMessage.
        _hpProgressBar.evDoubtPartHpProgressBar += evDoubtPartHpProgressBar;

        // Both ends start at the current HP, so the bar shows no change until a bad result sets a
        // new curHp.
        _hpProgressBar.prevHp = C.GM().GameInfo.StatusInfo.HP;
        _hpProgressBar.curHp = C.GM().GameInfo.StatusInfo.HP;
    }

    private void OnDestroy()
    {
        evDoubtPartResultEnd = null;
    }

    public void SetPlayResultInfo(csDoubtPartInfo doubtPartInfo, bool isCorrect)
    {
        if (isCorrect)
        {
            _labelResult.text = doubtPartInfo.GoodMessage;
            _labelResult.color = _colorLabelResultGood;
            // The label stays hidden until PlayResultMessage fades it in.
            _labelResult.alpha = 0;

            // The sprite number is ComboCount plus one: a ComboCount of 2 selects
            // txt_doubt_combo3. MakePixelPerfect then resizes the widget to the new sprite.
            _spriteComboCount.spriteName = kSPRITENAME_TXTCOMBO + (doubtPartInfo.ComboCount + 1);
            _spriteComboCount.MakePixelPerfect();

            _objComboGood.SetActive(true);
            _objComboBad.SetActive(false);
        }
        else
        {
            _labelResult.text = doubtPartInfo.BadMessage;
            _labelResult.color = _colorLabelResultBad;
            _labelResult.alpha = 0;

            _objComboGood.SetActive(false);
            _objComboBad.SetActive(true);
        }
    }

    public void Reset()
    {
        Animation animGood = _widgetGood.GetComponent<Animation>();
        animGood.Stop("Anim_DoubtGood");

        Animation animBad = _widgetBad.GetComponent<Animation>();
        animBad.Stop("Anim_DoubtBad");

        foreach (UIWidget widget in _widgetSkeltonItems)
        {
            widget.alpha = 0;
        }

        _widgetCombo.alpha = 0;

        // The translates are only played when the good object is active, so only then is each
        // child moved down by its own _toPos.y. Changing the result between PlayCombo and Reset
        // would skip this shift.
        if (_objComboGood.activeSelf)
        {
            csStoryTranslate[] comboTranslate = _widgetCombo.GetComponentsInChildren<csStoryTranslate>();
            foreach (csStoryTranslate translate in comboTranslate)
            {
                Vector3 pos = translate.transform.localPosition;
                pos.y += -translate._toPos.y;
                translate.transform.localPosition = pos;
            }
        }

        // The HP shown after the last result becomes the starting point of the next bar move.
        _hpProgressBar.prevHp = C.GM().GameInfo.StatusInfo.HP;
        _hpProgressBar.Reset();

        _labelResult.alpha = 0;

        _buttonNext.enabled = false;
        _buttonNext.gameObject.SetActive(false);
    }

    public void PlayGood()
    {
        Animation anim = _widgetGood.GetComponent<Animation>();
        anim.Play("Anim_DoubtGood");
    }

    public void PlayBad()
    {
        Animation anim = _widgetBad.GetComponent<Animation>();
        anim.Play("Anim_DoubtBad");
    }

    public void PlayCombo()
    {
        if (_objComboGood.activeSelf)
        {
            csStoryTranslate[] comboTranslate = _widgetCombo.GetComponentsInChildren<csStoryTranslate>();
            foreach (csStoryTranslate translate in comboTranslate)
            {
                translate.Play();
            }
        }

        _widgetCombo.alpha = 0;

        // Fades the combo widget from 0 to 1 over 1.4 seconds. The update and end callbacks are
        // named by string, so they must match the method names below.
        iTweenManager.PlayWithHashTable(
            0.0f,
            1.0f,
            1.4f,
            0f,
            "evPlayComboUpdate",
            iTween.EaseType.easeOutQuad.ToString(),
            iTween.LoopType.none,
            gameObject,
            "evPlayComboEnd", gameObject);
    }

    void evPlayComboUpdate(float v)
    {
        float value = v;

        _widgetCombo.alpha = value;
    }

    void evPlayComboEnd()
    {
        // For a wrong answer the bar animates to the current HP. Its end event calls
        // evDoubtPartHpProgressBar, which finishes with the same steps as the else branch.
        if (_objComboBad.activeSelf)
        {
            _hpProgressBar.curHp = C.GM().GameInfo.StatusInfo.HP;
            _hpProgressBar.PlayMove();
        }
        else
        {
            float value = 0;

            _widgetCombo.alpha = value;

            PlayResultMessage();
        }
    }

    void evDoubtPartHpProgressBar()
    {
        float value = 0;

        _widgetCombo.alpha = value;

        PlayResultMessage();
    }

    public void PlayResultMessage()
    {
        _labelResult.alpha = 0;

        // Fades the result label in over 0.4 seconds, and the end callback reveals the next
        // button.
        iTweenManager.PlayWithHashTable(
            0f,
            1.0f,
            0.4f,
            (float)iTween.EaseType.easeInQuad,
            "evPlayResultMessageUpdate",
            iTween.EaseType.easeInQuad.ToString(),
            iTween.LoopType.none,
            gameObject,
            "evPlayResultMessageEnd", gameObject);
    }

    void evPlayResultMessageUpdate(float v)
    {
        float value = v;

        _labelResult.alpha = value;
    }

    void evPlayResultMessageEnd()
    {
        // Reset and OnNext keep the button off, so it returns only after the message has faded in.
        _buttonNext.enabled = true;
        _buttonNext.gameObject.SetActive(true);
    }

    public void OnNext()
    {
        // Hiding the button first stops a second press from raising the end event twice.
        _buttonNext.enabled = false;
        _buttonNext.gameObject.SetActive(false);

        if (evDoubtPartResultEnd != null)
        {
            evDoubtPartResultEnd();
        }
    }
}
