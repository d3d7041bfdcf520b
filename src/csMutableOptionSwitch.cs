/*
 * Drives an animated on/off switch that can be tapped or dragged and reports each settled state
 * through evOptionSwitch. isActive is the target state, and _trueFillAmount is the shown position
 * from 0 to 1. Update eases the fill toward the target unless a drag is in progress, and
 * UpdateView draws both sprites and the handle from it. Touch events start, track and end a drag,
 * while OnSwitch flips the state directly; both paths end in FixedActive.
 */
using UnityEngine;

public class csMutableOptionSwitch : MonoBehaviour
{
#region EVENT
    public delegate void OptionSwitchAction(bool isActive);
    public event OptionSwitchAction evOptionSwitch;
#endregion
    

#region PUBLIC PROPERTY
    /// <summary>
    /// 设置开关
    /// </summary>
    public UIWidget WidgetSwitch { get { return _widgetSwitch; } }
    /// <summary>
    /// 标题
    /// </summary>
    /// <value>The label title.</value>
    public UILabel LabelTitle { get { return _labelTitle; } }
#endregion


#region PUBLIC FUNC
	static public csMutableOptionSwitch GetOptionSwitch(string title, bool isActive, OptionSwitchAction ev = null)
    {
        csMutableOptionSwitch optionSwitch = null;
        GameObject obj = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Common/Option", "MutableOptionSwitch");
        if (obj != null) {
            optionSwitch = obj.GetComponent<csMutableOptionSwitch>();
            if (optionSwitch != null)
            {
                optionSwitch.Init(title, isActive, ev);
            }
        }
        return optionSwitch;
    }
#endregion


#region unity func
	void Start()
    {
        _trueFillAmount = isActive ? 1f : 0f;
        _touchPosition.evTouchDown += new csTouchPosition.TouchPositionAction(evTouchDown);
        _touchPosition.evTouchMove += new csTouchPosition.TouchPositionAction(evTouchMove);
        _touchPosition.evTouchUp += new csTouchPosition.TouchPositionAction(evTouchUp);
    }
    

	void OnDestroy()
    {
        evOptionSwitch = null;
    }
    
    private float _trueFillAmount = 1f;
	void Update()
    {
        if (!isSlideAction) 
        {
            // Moves the fill toward 1 or 0 at speed units per second; with speed 4, a full swing
            // takes 0.25 seconds.
            _trueFillAmount = Mathf.Clamp01(_trueFillAmount + speed * Time.deltaTime * (isActive ? 1f : -1f));
            UpdateView();
        }
    }
    
	void UpdateView()
    {
        _spriteTrue.fillAmount = _trueFillAmount;
        _spriteFalse.fillAmount = 1f - _trueFillAmount;
        Vector3 position = _spriteHandle.transform.localPosition;
        // The handle sits at the true sprite's x plus its filled width and is then kept within
        // plus or minus radius, so with radius 29 a computed 40 becomes 29.
        position.x = _spriteTrue.transform.localPosition.x + _spriteTrue.width * _trueFillAmount;
        position.x = Mathf.Clamp(position.x, -radius, radius);
        _spriteHandle.transform.localPosition = position;
    }
#endregion


#region advanced function
	public void Init(string title, bool isActive, OptionSwitchAction ev = null)
    {
        _labelTitle.text = title;
        this.isActive = isActive;
        _trueFillAmount = isActive ? 1f : 0f;
        _spriteTrue.fillAmount = _trueFillAmount;
        _spriteFalse.fillAmount = 1f - _trueFillAmount;
        if (ev != null) evOptionSwitch += ev;
    }


    void FixedActive()
    {
        if (evOptionSwitch != null) { evOptionSwitch(isActive); }
    }


    void evTouchDown(Vector2 position)
    {
        // The hit area has the widget's size and is centered on the origin.
        Rect rect = new Rect(-_widgetSwitch.width * 0.5f, -_widgetSwitch.height * 0.5f, _widgetSwitch.width, _widgetSwitch.height);
        isSlideAction = rect.Contains(position);
        isSlideMove = false;
        movePosition = position;
    }

    Vector2 movePosition = Vector2.zero;
	void evTouchMove(Vector2 position)
    {
        if (isSlideAction)
        {
            // A drag starts only after the touch moves more than 5 units from the touch-down
            // point, so jitter during a tap leaves the fill alone.
            if (!isSlideMove && 5f < Vector2.Distance(movePosition, position))
            {
                isSlideMove = true;
            }
            if (isSlideMove)
            {
                // With width 100, x of -50 gives 0, x of 0 gives 0.5, and x of 50 or more clamps
                // to 1.
                _trueFillAmount = Mathf.Clamp01((position.x + _widgetSwitch.width * 0.5f) / _widgetSwitch.width);
                UpdateView();
            }
        }
    }

	void evTouchUp(Vector2 position)
    {
        // Skipped when OnSwitch already set isButtonAction. Otherwise the switch turns on only if
        // the fill is strictly above 0.5, and the event fires even when the state is unchanged.
        if (!isButtonAction && isSlideAction) 
        {
            isActive = 0.5f < _trueFillAmount;
            FixedActive();
        }
        isButtonAction = false;
        isSlideMove = false;
        isSlideAction = false;
    }

    bool isSlideAction = false;
    bool isSlideMove = false;
    bool isButtonAction = false;
	/// <summary>
	/// The fill then animates to the new state in Update, and isButtonAction keeps a later
	/// evTouchUp from also applying the slide result.
	/// </summary>
	public void OnSwitch()
    {
        isActive = !isActive;
        FixedActive();
        isButtonAction = true;
    }
#endregion
    #region value
    [SerializeField] UIWidget _widgetSwitch;
    [SerializeField] UISprite _spriteTrue;
    [SerializeField] UISprite _spriteFalse;
    [SerializeField] UISprite _spriteHandle;
    [SerializeField] UILabel _labelTitle;
    [SerializeField] csTouchPosition _touchPosition;
    public float radius = 29f;
    public float speed = 4f;
    bool isActive = true;
    #endregion
}
