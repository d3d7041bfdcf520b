/*
 * A full-screen panel that shows the deduction result text and the card thumbnails for the given
 * neta ids. createInstanceFromPrefab builds the panel and calls init, and Start, which runs later,
 * reads what init stored. Each of its two buttons raises its event if a handler is subscribed and
 * then calls OnBack.
 */
using UnityEngine;

public class csStoryResultThiefDoubt : csFullSCComponentBase {
	public delegate void TouchSideBtn();
	public delegate void TouchNextBtn();

	public event TouchSideBtn evTouchSide;
	public event TouchNextBtn evTouchNext;

	// PROPERTY -------------------------------------------
	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UILabel _labelResult = null;

	[SerializeField]
	private UITexture[] _texCards = null;
	// METHOD ---------------------------------------------
	private string _result;
	private string[] _netaIds;

	// PUBLIC -------------------------
	public static csStoryResultThiefDoubt createInstanceFromPrefab(string result, string[] netaIds) {
		csStoryResultThiefDoubt obj = 
			csAssistFunc.LoadProjectPrefab<csStoryResultThiefDoubt>("StoryResult", "StoryResultThiefDoubt");
		obj.transform.parent = C.MAINROOT().transform;
		// Setting the parent keeps the world scale by changing the local scale, so the local scale
		// is reset to 1 afterward.
		obj.transform.localScale = new Vector3(1f, 1f, 1f);

		if (obj != null) {
			obj.init(result, netaIds);
		}

		return obj;
	}

	// Unity Function -----------------
	protected override void Start() {
		base.Start();

		if (!string.IsNullOrEmpty(_result)) {
			_labelResult.text = _result;
		}

		if (_netaIds != null) {
			// Ids map to card slots by index, so _texCards must have at least as many entries as
			// _netaIds.
			for (int i = 0; i < _netaIds.Length; i++) {
				Debug.Log("NETA ID = " + _netaIds[i]);
				//추리맞추고 나오는 마지막 카드 출력.
				_texCards[i].mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + GM.StrMgr.Neta.getNetaData(_netaIds[i]).Thumbnail);
			}
		}
	}

	// Unity Inspector ----------------
	public void init(string result, string[] netaIds) {
		_result = result;
		_netaIds = netaIds;
	}

	public void OnMoveSide() {
		if (evTouchSide != null) {
			evTouchSide();
		} else {
		}
		// OnBack runs whether or not a handler was attached.
		OnBack();
	}

	public void OnMoveNextStory() {
		if (evTouchNext != null) {
			evTouchNext();
		} else {
		}
		OnBack();
	}
}
