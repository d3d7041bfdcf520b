/*
 * Plays a slide-and-fade entrance on a list item's widget. PlayMoveIn resets the elapsed count and
 * draws the starting state. Each Update frame then advances the count, turns it into a 0–1
 * progress that begins after the delay, and writes the alpha and X offset to the target widget
 * until progress reaches 1. Awake must capture the resting local position first, because every
 * frame's X is measured from it.
 */
using UnityEngine;


public class csThiefListItemBase : MonoBehaviour {
    #region SERIALIZED
    [SerializeField] private UIWidget _widgetMoveInTarget;

    [SerializeField] private float _moveInDelay;

    [SerializeField] private float _moveInDuration = 0.2f;
    [SerializeField] private float _moveInWidth = 20f;

    #endregion SERIALIZED

    private float _moveInCount;
    private bool _isFinished;

    private Vector3 _startPosition = Vector3.zero;

    #region PROTERTY

    public float MoveInDelay
    {
        get { return _moveInDelay; }
        set { _moveInDelay = value; }
    }

    public float MoveInDuration
    {
        get { return _moveInDuration; }
        set { _moveInDuration = value; }
    }

    public float MoveInWidth
    {
        get { return _moveInWidth; }
        set { _moveInWidth = value; }
    }

    #endregion PROTERTY


	// Use this for initialization
    protected virtual void Awake() {
        _startPosition = transform.localPosition;
    }

    public void PlayMoveIn()
    {
        this._moveInCount = 0f;
        this._isFinished = false;
        UpdateBaseView ( 0 );
    }
	
	// Update is called once per frame
    protected virtual void Update() {
        if ( !_isFinished ) {
            this._moveInCount += Time.deltaTime;

            // With a delay of 0.1 and a duration of 0.2, a count of 0.2 gives a progress of 0.5.
            // Before the delay has passed, the value is negative and clamps to 0.
            var prog = Mathf.Clamp01 ( ( this._moveInCount - _moveInDelay ) / _moveInDuration );
            UpdateBaseView ( prog );

            if ( 1f <= prog ) {
                this._isFinished = true;
            }
        }
	}

    private void UpdateBaseView ( float prog ) {
        if(_widgetMoveInTarget != null)
        {
            var alpha = prog;
            _widgetMoveInTarget.alpha = alpha;

            // The widget starts _moveInWidth to the right of the resting X (20 at progress 0) and
            // reaches the resting X at progress 1.
            var targetX = _startPosition.x + _moveInWidth * ( 1f - prog );
            csAssistFunc.LocalTransformSetX ( _widgetMoveInTarget.transform, targetX );
        }
    }
}
