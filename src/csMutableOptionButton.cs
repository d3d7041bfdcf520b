/*
 * Builds a titled option row from the MutableOptionButton prefab and passes its selection on to
 * subscribers. GetOptionButton looks up this component and calls Init, which sets the label and
 * adds the optional handler. OnSelected then raises evOptionButton, and OnDestroy drops every
 * subscriber.
 */
using UnityEngine;

public class csMutableOptionButton : MonoBehaviour
{
#region ENUM
    /// <summary>
    /// The rows of csMutableOptionPopup, as bits of its itemKind mask (3 gives both volume sliders).
    /// </summary>
    public enum ItemKind
    {
        BGMSlider = 1,
        SESlider = 2,
        AutoUseTicketSwitch = 4,
        AutoPlaySwitch = 8,
        VibeSwitch = 16,
        PushSwitch = 32,
        SkipSwitch = 64,
        RegistNameButton = 128,
    }
#endregion

#region EVENT
    public delegate void OptionButtonAction();
    public event OptionButtonAction evOptionButton;
#endregion


#region PUBLIC FUNC
    /// <summary>
    /// Returns null when no object comes back or it lacks this component, and Init is skipped in
    /// both cases, so callers must check the result.
    /// </summary>
    public static csMutableOptionButton GetOptionButton(string title, OptionButtonAction ev = null)
    {
        csMutableOptionButton optionButton = null;
        GameObject obj = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Common/Option", "MutableOptionButton");
        if (obj != null) {
            optionButton = obj.GetComponent<csMutableOptionButton>();
            if (optionButton != null)
            {
                optionButton.Init(title, ev);
            }
        }
        return optionButton;
    }
#endregion


#region unity func
    void OnDestroy()
    {
        evOptionButton = null;
    }
#endregion


#region advanced function
    /// <summary>
    /// Each call adds ev again, so running Init twice with the same handler makes it fire twice per
    /// selection.
    /// </summary>
    public void Init(string title, OptionButtonAction ev = null)
    {
        _labelTitle.text = title;
        if (ev != null) evOptionButton += ev;
    }


    public void OnSelected()
    {
        if (evOptionButton != null) evOptionButton();
    }
#endregion
    #region value
    [SerializeField] UILabel _labelTitle;
    #endregion
}
