/*
 * Reads mouse or touch input on a story screen and sends messages to _noticeTarget. A short tap
 * sends _messageUpdateToStory to advance the story. A gesture on the character box sends
 * _messageDoubts. _isDoubtType chooses the doubt gesture: 0 is a quick swipe out of the character
 * circle, 1 is a quick swipe from wherever the press landed, and 2 is a drag across the character
 * from one side to the other. All three checkers share the press flag, the press time and the
 * gesture status, and they reset them through initDoubtsStatus.
 */
using UnityEngine;

public class csStoryTouchChecker : MonoBehaviour {

    const bool kSHOW_TOUCHARE = false;

	private enum DoubtStatus 
	{
		None,
		Start,
		MoveOnBoxCollider,
		EscapeBoxCollider,
		Doubt,
	};
	
	// タップ有効な範囲
	[SerializeField] GameObject _noticeTarget;

	[SerializeField] csStoryDraw _storyDraw;
	
	// mainカメラ（_storyDrawから取得できない）
	[SerializeField] Camera _mainCam;
	
	// 疑惑用タッチ判定
	[SerializeField] BoxCollider _boxChar;
	
	// 話進行用タッチ判定
	[SerializeField] BoxCollider _boxUpdateStory;
	
	// 話進行のメッセージ名
	[SerializeField] string _messageUpdateToStory;
	
	// 疑惑のメッセージ名
	[SerializeField] string _messageDoubts;

	[SerializeField] csStory _story;
	
	// タップするドキドキ半径
    [SerializeField] float _touchR = 30.0f;
	
	// 話進行用タッチ判定の時にタッチした位置
	Vector2 _touchMousePoint   		= Vector2.zero;

	byte _isDoubtType				= 0;
	bool _isMouseDown				= false;
	
	// 疑惑時の各タイプ用変数
	bool 			_isLeftOfStart			= false;
	DoubtStatus 	_doubtMouseStatus		= DoubtStatus.None;
	Vector3 		_touchDoubtStartPoint	= Vector3.zero;
	float			_touchStartTime			= 0;

	// Use this for initialization
	void Start () {
        if (_mainCam == null)
        {
            // Falls back to the camera tagged MainCamera when none is assigned in the inspector.
            _mainCam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        }

		if (_story == null) {
			_story = _noticeTarget.GetComponent<csStory>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		csStoryDebugRewindPopup popup = FindObjectOfType<csStoryDebugRewindPopup>();
		// All input is ignored while a rewind popup exists.
		if (popup != null) {
			return;
		}

		if(_isDoubtType == 2)
		{
		    // Type 2 moves the character box onto the currently shown image character before its
		    // gesture is checked.
		    updateImgBoxPosition();
		}
		
		checkUpdateToStory();

		if (_isDoubtType == 0) {
			checkDoubts();
		}
		else if(_isDoubtType == 1)
		{
			checkDoubtsMoveOnly();
		}
		else if(_isDoubtType == 2)
		{
			checkDoubtsEtc();
		}
	}

	// touchが止まったらストリーを進行するチェック
	// return bool 次のストーリー句に進んだらtrue, そうでなければfalse
	bool checkUpdateToStory() {
		if (_story != null) {
			if (!_story.isPassedDelayTime) {
				return false;
			}
			if (_story.StoryAni.isDontShowLabelMode()) {
				return false;
			}
		}

		// Vector2.zero means no press is recorded. Example: a press at (100,50) and a release at
		// (110,70) gives r ≈ 22.4, which is below the default 30, so the story advances.
		if (!_touchMousePoint.Equals(Vector2.zero) && Input.GetMouseButtonUp(0)) {
			Vector3 mousePoint = csAssistFunc.ConvertMouseToNGUILocalPosition(_mainCam);
			
			float x = mousePoint.x - _touchMousePoint.x;
			float y = mousePoint.y - _touchMousePoint.y;
			
			float r = Mathf.Sqrt(x * x + y * y);
			
			if (r < _touchR) {
				_noticeTarget.SendMessage(_messageUpdateToStory);
				_touchMousePoint = Vector2.zero;
				return true;
			}
			// A release too far from the press clears the record without advancing.
			_touchMousePoint = Vector2.zero;
		}
		
		if (_boxUpdateStory.enabled && csTouchManager.checkHitCheckAtFrontCollider(_boxUpdateStory)) {
			_touchMousePoint = csAssistFunc.ConvertMouseToNGUILocalPosition(_mainCam);
		}
		else if (_boxChar.enabled && csTouchManager.checkHitCheckAtFrontCollider(_boxChar) && !checkDoubtsIsInCircle())
		{
			_touchMousePoint = csAssistFunc.ConvertMouseToNGUILocalPosition(_mainCam);
		}
		return false;
	}
	
	// キャラがタッチを左右でどっちにいるのか
	// true: 左に, false: 右に
	bool checkDoubtsTouchPos() {
		return (csAssistFunc.ConvertMouseToNGUI(_mainCam).x < _boxChar.transform.position.x);
	}
	
	// キャラの円の中にマウスが入っているか
	// return bool 入っている場合true
	bool checkDoubtsIsInCircle() {

		GameObject boxCharObj = _boxChar.gameObject;
		// The widget's full width serves as the radius. Example: width 200 accepts points up to
		// 200 units from the box's local position.
		float r = boxCharObj.GetComponent<UIWidget>().width;
        Vector2 mosPos          = csAssistFunc.ConvertMouseToNGUILocalPosition(_mainCam);
        Vector3 resizeMosPos    = new Vector3(mosPos.x, mosPos.y);
        // The mouse position is rescaled to match objects that are sized by scaling MainRoot.
        resizeMosPos            = convertForResizedOrientObj(resizeMosPos);
        mosPos.x                = resizeMosPos.x;
        mosPos.y                = resizeMosPos.y;
		
		Vector3 circlePos = boxCharObj.transform.localPosition;
		float x = mosPos.x - circlePos.x;
		float y = mosPos.y - circlePos.y;
		
		float r_2 = x * x + y * y;
		return (r_2 <= r * r);

	}
	
	// DoubtsStatusとマウス状態をリセット
	void initDoubtsStatus() {
		// 共通リセット
		_isMouseDown 			= false;
		_doubtMouseStatus 		= DoubtStatus.None;
		_touchStartTime			= 0;
	}
	
	// swipeタイプの疑惑chk
	// return bool 疑惑モーションした場合true
	bool checkDoubts() {
		// マウスボタンを押したら : 押した判定
		if (!_isMouseDown && Input.GetMouseButtonDown(0)) {
			// A swipe only starts from a press on the box that also falls inside the circle.
			if (csTouchManager.checkHitCheckAtCollider(_boxChar) && checkDoubtsIsInCircle()) {
				_isMouseDown = true;
				_touchStartTime = Time.time;
			}
		} else
		if (_isMouseDown) {
			if (Input.GetMouseButtonUp(0)) {
				initDoubtsStatus();
			} else if (csTouchManager.checkMoveAtCollider(_boxChar)) {
				// box上をmouse down状態で移動した
				_doubtMouseStatus = DoubtStatus.MoveOnBoxCollider;
			} else if (_doubtMouseStatus == DoubtStatus.MoveOnBoxCollider) 
			{
				if (!csTouchManager.checkHitCheckAtCollider(_boxChar)) {
					// The box must be left within 0.5 s of the press. Example: a press at 10.0 and
					// an exit at 10.3 gives 9.8 < 10, so the doubt message is sent; an exit at
					// 10.6 resets instead.
					if (Time.time - 0.5f < _touchStartTime) {
						_doubtMouseStatus = DoubtStatus.Doubt;
						_noticeTarget.SendMessage(_messageDoubts);
						return true;
					} else {
						initDoubtsStatus();
						return false;
					}
				}
			} else 
			if (csTouchManager.checkHitCheckAtCollider(_boxChar)) 
			{
				return false;
			}
		}
		return false;
	}
	
	// 左右移動だけの疑惑chk
	// return bool 疑惑モーションした場合true
	bool checkDoubtsMoveOnly() {
		// マウスボタンを押したら : 押した判定
		if (!_isMouseDown && Input.GetMouseButtonDown(0)) {
			_isMouseDown 		= true;
			Vector2 mosPotiont 	= csAssistFunc.ConvertMouseToNGUI(_mainCam);
			_touchStartTime 	= Time.time;
			
			// box位置をマウスのx値に合わせてタッチ可能位置を変更する
			Vector3 boxPos 		= _boxChar.transform.position;
			boxPos.x 			= mosPotiont.x;
			boxPos.y			= mosPotiont.y;
			// The box jumps to the press point, so this type can start anywhere on screen.
			_boxChar.transform.position = boxPos;
		} else if (_isMouseDown) 
		{
			if (Input.GetMouseButtonUp(0)) {
				initDoubtsStatus();
			} else if (csTouchManager.checkMoveAtCollider(_boxChar)) {
				// box上をmouse down状態で移動した
				_doubtMouseStatus = DoubtStatus.MoveOnBoxCollider;
			} else if (_doubtMouseStatus == DoubtStatus.MoveOnBoxCollider)
			{
				if (!csTouchManager.checkHitCheckAtCollider(_boxChar)) {
					// マウスが動いた時間 : mouse down から 0.5s が有効 (0.5sあとにはinit呼び出し)
					if (Time.time - 0.5f < _touchStartTime) {
						_doubtMouseStatus = DoubtStatus.Doubt;
						_noticeTarget.SendMessage(_messageDoubts);
						return true;
					} else {
						initDoubtsStatus();
						return false;
					}
				}
			}
		}
		return false;
	}
	
	// その他の疑惑タイプのchk
	// return bool 疑惑モーションした場合true
	bool checkDoubtsEtc() {

		// マウスボタンを押したら : 押した判定
		if (!_isMouseDown && Input.GetMouseButtonDown(0)) {
			// CharCard 以外にmouse downしたらTouch判定開始
			if (!csTouchManager.checkHitCheckAtCollider(_boxChar)) {
				_isMouseDown 	= true;			
				_isLeftOfStart 	= checkDoubtsTouchPos();
				_touchStartTime	= Time.time;
			}
		} else 
		if (_isMouseDown) 
		{
			if (Input.GetMouseButtonUp(0)) {
				initDoubtsStatus();
			} else if (csTouchManager.checkMoveAtCollider(_boxChar)) {
				// box上をmouse down状態で移動した
				_doubtMouseStatus = DoubtStatus.MoveOnBoxCollider;
			} else if (_doubtMouseStatus == DoubtStatus.MoveOnBoxCollider)
			{
				// Crossing to the other side within 0.5 s sends the doubt message. Staying on the
				// same side or crossing too late resets the gesture.
				if (_isLeftOfStart != checkDoubtsTouchPos() ) {
					if (Time.time - 0.5f < _touchStartTime) {
						_doubtMouseStatus = DoubtStatus.Doubt;
						_noticeTarget.SendMessage(_messageDoubts);
					} else {
						initDoubtsStatus();
					}
				} else {
					initDoubtsStatus();
				}
			}
		}
		return false;
	}
	
	// 画像のネーム位置を画像の出すキャラに位置を移動する
	void updateImgBoxPosition() {
		
		// The box follows the talk character whose GameObject name matches the current image
		// object name.
		string imgName = _storyDraw.StoryRow.CurrentImgObjName();
		bool isVisible = false;
		
		if(imgName != null)
		{	
			foreach (csTalkChar talkChar in _storyDraw.TalkChars)
			{
				if (talkChar.gameObject.name.Equals(imgName))
				{
					Vector3 boxPos 			= _boxChar.transform.position;
					boxPos.x 				= talkChar.transform.position.x;
					boxPos.y				= talkChar.transform.position.y;
					_boxChar.transform.position = boxPos;
					
					isVisible = true;
					break;
				}
			}
		}
		
		// 可視状態にない場合0,0に配置
		if(!isVisible)
		{
			Vector3 boxPos 	= _boxChar.transform.position;
			// With no matching character, the box is placed at world x,y = 0,0.
			boxPos.x 		= 0;
			boxPos.y		= 0;
			_boxChar.transform.position = boxPos;
		}
	}
	
	// MainRootに対してscaleを着けることで解像度を合わせているオブジェクトを
	// check用の値とあわせるため値を計算する
	Vector3 convertForResizedOrientObj(Vector3 vec3)
	{
        if (!csOrientChekcer.IsPortrait)
        {
            // In narrow landscape the vector is divided by 2 − orthographicSize. Example: size 1.2
            // gives 0.8, so x = 80 becomes 100.
            if (csOrientChekcer.isNarrowView())
            {
                float currentHeight     = 1f - (_mainCam.orthographicSize - 1f);
                vec3 /= currentHeight;
            }
        }
        else
        {
            if (csOrientChekcer.isNarrowView())
            {
                // Portrait narrow multiplies by orthographicSize, and portrait wide divides by the
                // current csOrientObj scale. Landscape that is not narrow is returned unchanged.
                vec3 *= _mainCam.orthographicSize;
            }
            else
            {
                vec3 /= csOrientObj.currentScale;
            }
        }
		return vec3;
	}
}
