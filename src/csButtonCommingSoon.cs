/*
 * Shows a "coming soon" object over a button while it is pressed or hovered, and hides it
 * otherwise.
 */
using UnityEngine;

public class csButtonCommingSoon : MonoBehaviour
{
    public GameObject _objCommingSoon;

    private bool mStarted = false;
    private bool mHighlighted = false;

    //! 팝업에서 첫번째 start 에 호출됩니다.
    void Start()
    {
        // The guard lets OnPress or OnHover, which may arrive before Unity's Start, run this setup
        // themselves exactly once.
        if (!mStarted)
        {
            mStarted = true;
            _objCommingSoon.SetActive(false);
        }
    }

    void OnEnable()
    {
        // On re-enable, if the button was highlighted, the real hover state is checked again.
        if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject));
    }

    void OnDisable()
    {
        // Disabling always hides the object, so it cannot stay visible while the button is off.
        if (mStarted && _objCommingSoon != null) _objCommingSoon.SetActive(false);
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (!mStarted) Start();
            if (_objCommingSoon != null) _objCommingSoon.SetActive(isPressed);
        }
    }

    void OnHover(bool isOver)
    {
        if (enabled)
        {
            if(!mStarted) Start();
            _objCommingSoon.SetActive(isOver);
            mHighlighted = isOver;
        }
    }
}
