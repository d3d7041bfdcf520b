/*
 * Builds a titled slider row from the MutableOptionSlider prefab and forwards each value change to
 * subscribers as a float. GetOptionSlider finds this component and runs Init, which sets the label
 * and starting value, adds the handler and caches the Right child. After that,
 * evSliderValueChanged reports the slider's current value, and OnDestroy clears the handlers.
 */
using UnityEngine;

public class csMutableOptionSlider : MonoBehaviour
{
#region EVENT
    public delegate void OptionSliderAction(float val);
    public event OptionSliderAction evOptionSlider;
#endregion
    

#region PUBLIC PROPERTY
    /// <summary>
    /// 标题
    /// </summary>
    public UILabel LabelTitle { get { return _labelTitle; } }


    public UISlider Slider { get { return _slider; } }


    public GameObject ObjRight { get { return _objRight; } }
#endregion


#region PUBLIC FUNC
	static public csMutableOptionSlider GetOptionSlider(string title, float val, OptionSliderAction ev = null)
    {
        csMutableOptionSlider optionSlider = null;
        GameObject obj = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Common/Option", "MutableOptionSlider");
        if (obj != null) {
            optionSlider = obj.GetComponent<csMutableOptionSlider>();
            if (optionSlider != null)
            {
                optionSlider.Init(title, val, ev);
            }
        }
        return optionSlider;
    }
#endregion


#region unity func
    void OnDestroy()
    {
        evOptionSlider = null;
    }
#endregion


#region advanced function
	/// <summary>
	/// Overwrites the serialized _objRight with the child named Right. If there is no such child,
	/// FindChild yields null and reading gameObject throws, after the handler has already been
	/// added.
	/// </summary>
	public void Init(string title, float val, OptionSliderAction ev = null)
    {
        _labelTitle.text = title;
        _slider.value = val;
        if (ev != null) evOptionSlider += ev;
        _objRight = transform.FindChild("Right").gameObject;
    }


    /// <summary>
    /// Reads the value back from _slider instead of taking a parameter, so it reports whatever the
    /// slider holds when it is invoked.
    /// </summary>
    public void evSliderValueChanged()
    {
        if (evOptionSlider != null) evOptionSlider(_slider.value);
    }
#endregion
    #region value
    [SerializeField] UILabel _labelTitle;
    [SerializeField] UISlider _slider;
    [SerializeField] GameObject _objRight;
    #endregion
}
