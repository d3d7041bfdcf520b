/*
 * Registers this GameObject with the game manager under a tutorial event name, so triggering that
 * name runs the onClick handlers of the attached UIButton. The name is the identifier and the
 * event, or the GameObject's name if no event is set, joined by a colon: identifier "T01" on an
 * object named "Next" gives "T01:Next".
 */
using UnityEngine;

public class csTutorialButtonId : MonoBehaviour {
	private csGameManager _gm;
	private csGameManager GM {
		get {
			if(_gm == null) {
				_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
			}
			return _gm;
		}
	}

	[SerializeField]
	private string _identifier = string.Empty;
	public string Identifier { get { return _identifier; } set { _identifier = value; }}
	[SerializeField]
	private string _btnEvent = string.Empty;
	public string BtnEvent { get { return string.IsNullOrEmpty(_btnEvent) ? Identifier+":"+name : Identifier+":"+_btnEvent; } set { _btnEvent = value; }}

	// Use this for initialization
	void Start () {
		RegistEvent();
	}

	void OnDestroy() {
		if(GM != null) {
			// BtnEvent is recomputed here, so changing Identifier or BtnEvent after registration
			// would remove a different name than the one registered.
			GM.removeEvent(BtnEvent, gameObject, "forceOnClick");
		}
	}

	/// <summary>
	/// Reached only through the method name passed to the game manager. Without a UIButton it does
	/// nothing.
	/// </summary>
	private void forceOnClick() {
		UIButton button = gameObject.GetComponent<UIButton>();
		if(button != null) {
			EventDelegate.Execute( button.onClick );
		}
	}

	public void RegistEvent() {
		// Registers under BtnEvent, which falls back to the GameObject's name when no event
		// name is set.
		if(GM != null) {
			GM.registEvent(BtnEvent, gameObject, "forceOnClick");
		}
	}
}
