/*
 * Drives one face-down login card. A press raises evSelectCard. PlayAnimation flips the card to
 * show the face chosen by SetCoin, then moves it to the centre while shrinking it, and raises
 * evAnimationFinished when done. AnimationProgress exposes the eased progress of the move so
 * listeners can follow it.
 */
using UnityEngine;
using System.Collections;

public class csThiefStarLoginCard : MonoBehaviour
{
    public delegate void OnSelectCard(csThiefStarLoginCard card);
    public event OnSelectCard evSelectCard;
    public delegate void AnimationFinished(csThiefStarLoginCard card);
    public event AnimationFinished evAnimationFinished;

    [SerializeField]
    private GameObject _objectCard;
    [SerializeField]
    private UISprite _spriteCardBack;
    [SerializeField]
    private UISprite _spriteCardFront;
    [SerializeField]
    private UISprite _spriteCardShadow;
    [SerializeField]
    private UIButton _button;

    private bool _isAnimating = false;
    private float _animationProgress = 0.0f;

    public bool IsAnimating { get { return _isAnimating; } }
    public float AnimationProgress { get { return _animationProgress; } }

    private string kSPRITENAME_CARD = "img_login_card_";

    private void OnDestory()
    {
        evSelectCard = null;
        evAnimationFinished = null;
    }

    public void SetCoin(int coin)
    {
        // The face sprite comes from the coin count divided by 100 with integer division, padded
        // to two digits: 300 gives the prefix plus "03", and 250 gives "02".
        int value = coin / 100;
        string spriteName = kSPRITENAME_CARD + value.ToString("00");
        _spriteCardFront.spriteName = spriteName;
    }

    public void SetButtonEnable(bool isEnable)
    {
        _button.isEnabled = isEnable;
    }

    public void PlayAnimation()
    {
        if (false == _isAnimating)
        {
            StartCoroutine(RoundAnimation());
        }
    }

    /// <summary>
    /// Flip and move run one after the other, and the event fires only after both finish.
    /// </summary>
    private IEnumerator RoundAnimation()
    {
        yield return StartCoroutine(RoundReverse());
        yield return StartCoroutine(RoundMoveToCenter());

        if (null != evAnimationFinished)
        {
            evAnimationFinished(this);
        }
    }

    /// <summary>
    /// Two quarter-second halves at a rate of 4 per second. The first turns the card from 0 to 90
    /// and narrows the shadow to nothing. The second turns it from 90 to 180 while the shadow
    /// widens back. A half-second pause follows.
    /// </summary>
    private IEnumerator RoundReverse()
    {
        {
            float progress = 0.0f;
            while (progress < 1.0f)
            {
                progress = Mathf.Clamp01(progress + 4.0f * Time.deltaTime);
                float ease = Easing.linear(0.0f, 1.0f, progress);
                float rotateZ = 90.0f * ease;
                csAssistFunc.RotationformSetY(_objectCard.transform, rotateZ);

                float scaleX = 1.0f - ease;
                csAssistFunc.ScaleformSetX(_spriteCardShadow.transform, scaleX);
                yield return null;
            }
        }

        // The back is swapped for the front between the halves, at 90, so the face changes at the
        // turn's midpoint.
        _spriteCardFront.gameObject.SetActive(true);
        _spriteCardBack.gameObject.SetActive(false);

        {
            float progress = 0.0f;
            while (progress < 1.0f)
            {
                progress = Mathf.Clamp01(progress + 4.0f * Time.deltaTime);
                float ease = Easing.linear(0.0f, 1.0f, progress);
                float rotateZ = 90.0f + 90.0f * ease;
                csAssistFunc.RotationformSetY(_objectCard.transform, rotateZ);

                float scaleX = ease;
                csAssistFunc.ScaleformSetX(_spriteCardShadow.transform, scaleX);
                yield return null;
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Takes 0.8 seconds (rate 1.25), easing the card from its starting position to (0, 10, 0) and
    /// its scale from 1 to 0.75. The ease value is written to _animationProgress each frame.
    /// </summary>
    private IEnumerator RoundMoveToCenter()
    {
        float progress = 0.0f;
        Vector3 basePosition = gameObject.transform.localPosition;
        Vector3 targetPosition = new Vector3(0.0f, 10.0f, 0.0f);
        while (progress < 1.0f)
        {
            progress = Mathf.Clamp01(progress + 1.25f * Time.deltaTime);
            float ease = Easing.easeOutCubic(0.0f, 1.0f, progress);
            _animationProgress = ease;

            gameObject.transform.localPosition = Vector3.Lerp(basePosition, targetPosition, ease);

            float scale = Mathf.Lerp(1.0f, 0.75f, ease);
            gameObject.transform.localScale = new Vector3(scale, scale, 1.0f);
            yield return null;
        }
    }

    /// <summary>
    /// Raises evSelectCard with this card so a listener can tell which card was pressed; with no
    /// subscriber nothing happens.
    /// </summary>
    public void OnSelectedCard()
    {
        if (null != evSelectCard)
        {
            evSelectCard(this);
        }
    }
}
