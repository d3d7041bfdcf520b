/*
 * A staff roll screen. It is created under the MainRoot-tagged object and advances a float frame
 * counter by speed times delta time. Each Update pushes the counter into
 * csStaffRollObjectController and raises evActionFinishStaffRoll once the controller reports the
 * end. Holding any key or the mouse button runs at 3x. Otherwise the speed follows the slider.
 */
using UnityEngine;

public class csStaffRollPage : csFullSCComponentBase {
	public delegate void ActionFinishStaffRoll(csStaffRollPage staffRollPage);
	
	
	#region SerializeField
	[SerializeField] 
	private UIPanel									_panel;

	[SerializeField]
	private GameObject								_objButton;

	[SerializeField]
	private GameObject								_objLabel;

	[SerializeField]
	private GameObject								_objSlider;

	[SerializeField] 
	private GameObject								_objSkipButton;

	[SerializeField]
	private UILabel									_labelSpeed;

	[SerializeField]
	private UILabel									_labelFrame;


	[SerializeField]
	private UISlider								_sliderSpeed;

	[SerializeField]
	private csStaffRollObjectController				_objectController;

	[SerializeField]
	private float									_frameCnt;

	[SerializeField]
	private float									_speed	 		= 1.0f;

	[SerializeField]
	private bool									_playing;

	[SerializeField]
	private bool									_autoPlay 		= true;
	#endregion SerializeField

	public UIPanel Panel					{ get { return _panel; } }
	public csStaffRollObjectController ObjectController { get {	return _objectController; } }
	public float FrameCnt					{ get { return _frameCnt; } }
	public float Speed						{ get { return _speed; } }
	public bool IsPlaying					{ get { return _playing; } }
	public bool IsAutoPlay					{ get { return _autoPlay; } }
	public event ActionFinishStaffRoll evActionFinishStaffRoll;


	public static csStaffRollPage showStaffRoll() {
		GameObject parent		= GameObject.FindWithTag ("MainRoot");
		string pageName 		= "Project/Thief/Prefabs/StaffRoll/StaffRollPage";
		// Loads the prefab from Resources and adds it as a child of the root; if the object is
		// null, the method returns null.
		GameObject obj 			= NGUITools.AddChild(parent, Resources.Load(pageName) as GameObject);
		csStaffRollPage ret		= null;
		if (obj != null) {
			ret = obj.GetComponent<csStaffRollPage>();
			// One above the current foreground depth so the page draws over existing panels.
			ret.Panel.depth		= csAssistFunc.getForegroundDepth() + 1;
		}
		return ret;
	}

	private void Start() {
		_objLabel.SetActive(C.isDEVELOP_MODE);
		_objSlider.SetActive(C.isDEVELOP_MODE);

		const string kDbKey 		= "kuserkeystaffroll";
		string key 					= csAssistFunc.EncriptString(kDbKey);
		// The skip button is shown only after the first viewing: the key is absent on first run
		// and is set right after the check.
		bool  isFirst 				= !PlayerPrefs.HasKey(key);
		PlayerPrefs.SetInt(key, 1);

		if (_objSkipButton != null) {
			_objSkipButton.SetActive(!isFirst);
		}

		_objectController.InitLabelList(GM.StrMgr.StaffRoll.Dic);
		// Pushes frame 0 to the controller so objects show their starting state before playback
		// begins.
		SetFrame(0.0f);
		if (IsAutoPlay) {
			_playing = true;
		}
	}

	private void OnDestroy() {
		evActionFinishStaffRoll	= null;
	}
	
	
	private void Update() {
		if (Input.anyKey || Input.GetMouseButton(0)) {
			_speed = 3.0f;
		} else {
			// Without input the speed is re-read from the slider every frame, so the 3x boost ends
			// as soon as input is released.
			OnSpeedChanged(_sliderSpeed.value);
		}

		_labelSpeed.text = _speed.ToString("0.0") + "x";
		_labelFrame.text = _frameCnt  .ToString("0.0");

		if (IsPlaying) {
			_frameCnt += _speed * Time.deltaTime;
			// Negative speed can rewind, but never below frame 0.
			if (_frameCnt < 0.0f) {
				_frameCnt = 0.0f;
			}
		}

		UpdateFrame();
	}

	private void UpdateFrame() {
		bool isFinished = _objectController.UpdateFrame(_frameCnt, _speed);
		if (isFinished && evActionFinishStaffRoll != null) {
			evActionFinishStaffRoll(this);
			// Cleared after firing so the finish handler runs only once.
			evActionFinishStaffRoll	= null;
		}
	}

	public void OnSpeedChanged(float val) {
		// Maps the slider value to speed as (val − 0.3) × 5: 0 gives −1.5, 0.3 gives 0 (stopped)
		// and 1 gives 3.5.
		_speed = (val - 0.3f) * 10 * 0.5f; 
	}
	
	public void Pause() {
		_playing	= false;
	}
	
	public void Play() {
		_playing	= true;
	}
	
	public void SetFrame(float f) {
		_frameCnt			= f;
		UpdateFrame();
	}

	public void OnSkip() {
		csMoveSceneAnimation.FadeOutLateAlpha(delegate(csMoveSceneAnimation anim) { 
			_objButton.SetActive(false);
			_objLabel.SetActive(false);
			_objSlider.SetActive(false);
			// Jumps the counter to the last end frame. Completion needs the counter strictly past
			// it, so it fires once playback advances the counter further.
			_frameCnt	= _objectController.LastFrame;
			if (anim != null) {
				anim.Remove();
			}
		} );
	}
}
