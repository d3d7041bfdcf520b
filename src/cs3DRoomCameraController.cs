/*
 * Moves a camera rig made of a pivot, a mover and the camera. It does this by free dragging, by
 * debug buttons and by scripted calls. evBtnEvent picks the rig layout and starts a 0-to-1 tween
 * whose update method is named "evUpdate" plus the animation key. Each evUpdate method maps the
 * value to pivot rotation or mover position. evEnd clears isAnimating and raises evAnimEnd with
 * the key. _talkIdx and _talkIn are set before a tween starts, and the TALK updates read them.
 * While isAnimating or isStory is set, dragging and the debug GUI are skipped.
 */
using UnityEngine;

/// <summary>
/// Camera animation.
/// </summary>
public class cs3DRoomCameraController : MonoBehaviour
{
#region delegate
	/// <summary>
	/// Animation invoke delegate end.
	/// </summary>
	/// <param name="key">Key.</param>
	public delegate void AnimationEnd(string key);

	/// <summary>
	/// Same names as _titles with NONE in front, so enum value n matches _titles index n-1.
	/// </summary>
	public enum CameraEvent
	{
		NONE,		

		//ここから本実装時に確認用アニメーションテストです//

		ZOOMIN,
		ZOOMOUT,
		FADEIN1,
		FADEIN2,
		FADEIN3,
		FADEIN4,
		FADEOUT1,
		FADEOUT2,
		FADEOUT3,
		FADEOUT4,
		TALK1,
		TALK2,
		TURNIN,
		TURNOUT,
		ROTATELEFT,
		ROTATERIGHT,
		TRACKIN,
		TRACKOUT,

		ZOOMIN2,	//return sentence//
		ZOOMOUT2,


	}
#endregion

#region Public variables
	/// <summary>
	/// Set by the room controller during a story. It blocks drag input and the debug GUI. It also
	/// keeps the character index passed to CameraAnimation instead of picking one at random.
	/// </summary>
	public bool isStory;


	/// <summary>
	/// Animation event call invoke function.
	/// </summary>
	public event AnimationEnd evAnimEnd;

	/// <summary>
	/// Gets a value indicating whether this instance is animating.
	/// </summary>
	/// <value><c>true</c> if this instance is animating; otherwise, <c>false</c>.</value>
	public bool IsAnimating
	{
		get { return isAnimating; }
	}
#endregion

#region Private variables
	/// <summary>
	/// The _titles.
	/// </summary>
	string[] _titles 			= new string[]
	{
		"ZOOMIN",
		"ZOOMOUT",
		"FADEIN1",
		"FADEIN2",
		"FADEIN3",
		"FADEIN4",
		"FADEOUT1",
		"FADEOUT2",
		"FADEOUT3",
		"FADEOUT4",
		"TALK1",
		"TALK2",
		"TURNIN",
		"TURNOUT",
		"ROTATELEFT",
		"ROTATERIGHT",
		"TRACKIN",
		"TRACKOUT",
		"ZOOMIN2",
		"ZOOMOUT2"
	};

	/// <summary>
	/// アニメーション終了中フラグ
	/// </summary>
	bool isAnimating				= false;
	/// <summary>
	/// The last animation. 
	/// アニメーション終了後にイベント呼び出し用
	/// </summary>
	string _lastAnim;


	/// <summary>
	/// The _camera.
	/// </summary>
	public Camera			_camera;
	/// <summary>
	/// The camera pivot.
	/// </summary>
	public GameObject		objPivot;
	/// <summary>
	/// The camera move.
	/// </summary>
	public GameObject		objMove;
	
	/// <summary>
	/// ５０音高校８人ぶんの座標
	/// </summary>
	public GameObject[]		objChars;

	/// <summary>
	/// ビル滑り防止用
	/// </summary>
	Vector2					startPos;

	/// <summary>
	/// トーク対象の配列の位置
	/// </summary>
	int _talkIdx				= 0;
	/// <summary>
	/// カメラ切り替え用
	/// </summary>
	int _talkIn					= 0;

	/// <summary>
	/// Indexed like _titles. A missing entry falls back to a 3 second duration and a 0.2 second
	/// delay.
	/// </summary>
	[SerializeField] float[]	_durations			= new float[0];
	[SerializeField] float[]	_delays				= new float[0];

#endregion









#region private function
#region init
	/// <summary>
	/// Inits the camera pivot.
	/// </summary>
	void InitCameraPivot()
	{
		// Turns the pivot 45 degrees per character with a -4 degree pitch. For example, _talkIdx 3
		// gives a yaw of 135.
		Vector3 _vElu						= new Vector3(-4.0f, 45f * (float)_talkIdx , 0.0f);
		objPivot.transform.eulerAngles		= _vElu;
	}
	/// <summary>
	/// Inits the camera move.
	/// </summary>
	void InitCameraMove()
	{
		Vector3 _vecPosit					= new Vector3(0f, 0f, 0f);
		objMove.transform.localPosition		= _vecPosit;
	}
	
	/// <summary>
	/// Inits the camera.
	/// </summary>
	void InitCamera()
	{
		Vector3 _eluVnull					= new Vector3(0f, 0f, 0f);
		// Clears the camera's own offset; the INIT POS button does not call this.
		_camera.gameObject.transform.eulerAngles	= _eluVnull;
		Vector3 _posVnull					= new Vector3(0f, 0f, 0f);
		_camera.gameObject.transform.localPosition 	= _posVnull;
	}
	
	/// <summary>
	/// Inits the transform.
	/// </summary>
	void InitTransform()
	{
		InitCameraPivot();
		InitCameraMove();
	}
#endregion init
#region update
	void Update()
	{
		if (isAnimating) return;
		if(isStory)return;


		float rotX = 0f;
		float posZ = 0f;


		if (Input.GetMouseButtonDown (0)) {
			startPos = Input.mousePosition;
		} else if (Input.GetMouseButton (0)) {
			// Deltas are measured from the previous frame because startPos is updated below.
			// Dragging 100 px right gives rotX -20 degrees; dragging 100 px up gives posZ +1.5.
			rotX = -(Input.mousePosition.x - startPos.x) * 0.2f;
			posZ = (Input.mousePosition.y - startPos.y) * 0.015f;
			startPos = Input.mousePosition;
		} else if (Input.GetMouseButtonUp (0)) {
			startPos = Vector2.zero;
		}

		// A step that would reach z 2 or beyond is dropped whole, not cut short, so z stays
		// between -10 and 2.
		if (objMove.transform.localPosition.z+posZ>=2f) {
			posZ = 0f;
		}

		if (objMove.transform.localPosition.z+posZ<=-10f) {
			posZ = 0f;
		}
		
		Vector3 pos = objMove.transform.localPosition;
		pos.z += posZ;
		objMove.transform.localPosition = pos;

		objPivot.transform.Rotate(0f,rotX,0f);

	}
#endregion update

#region  OnGUI
	void OnGUI() {
		if (isAnimating) return;
		if(isStory)return;
		float screenWidth		= Screen.width;
		float screenHeight		= Screen.height;
		
		float btnWidth			= 120f;
		float btnHeight			= 60f;
		
		// Number of button columns. At width 800 this is 6, so button 7 lands at px 120 and py 60.
		int eventCount			= (int)( screenWidth / btnWidth );
		// Below 120 px width there are no columns, and this return avoids a modulo by zero.
		if (eventCount == 0) return;
		for (int ii=0; ii<_titles.Length; ii++) {
			string key			= _titles[ii];
			float px			= btnWidth * ((float)ii % eventCount);
			float py			= btnHeight * (ii / eventCount);
			if (GUI.Button( new Rect(px, py, btnWidth,btnHeight) , "" + ii + " " + key)) {
				
				evBtnEvent(ii);
				


			}
		}
		
		if (GUI.Button( new Rect( screenWidth - btnWidth,screenHeight - btnHeight , btnWidth,btnHeight) , "INIT POS")) {
			InitTransform();
		}
		

	}
#endregion OnGUI

#region camera event change
	/// <summary>
	/// Changecamera event.
	/// </summary>
	/// <param name="isParentPivot">If set to <c>true</c> is parent pivot.</param>
	void changeCamera (bool isParentPivot)
	{
		InitCameraMove ();
		// When true, the order is root, pivot, mover, camera, so mover offsets apply inside the
		// rotated pivot. When false, the order is root, mover, pivot, camera, so the pivot turns
		// the camera in place at the mover's position.
		if (isParentPivot) {
			// The outer object is moved to the root first. Otherwise making the other one its
			// child would form a loop while it still hangs under that child.
			objPivot.transform.parent = this.gameObject.transform;
			_camera.gameObject.transform.parent = objMove.transform;
			objMove.transform.parent = objPivot.transform;
		} else {
			objMove.transform.parent = this.gameObject.transform;
			_camera.gameObject.transform.parent = objPivot.transform;
			objPivot.transform.parent = objMove.transform;
		}
	}
#endregion camera event change

#region taics event

	//ビルの回転非アニメーション状態で再度アニメーション開始させようとす
	//るとカメラの回転を初期化する関数を持っているアニメーションはビル
	//が回転したまま変な場所へビルが移動してしまうので
	//WAITを挟む によって誤動作防止


	/// <summary>
	/// Plays the camera animation named by the key for the given character.
	/// </summary>
	/// <param name="ev">Animation key.</param>
	/// <param name="charNum">Character index.</param>
	public void CameraAnimation(string ev, int charNum)
	{
		// In story mode evBtnEvent keeps this index, so the camera faces the character named by
		// the scenario id.
		_talkIdx				= charNum;
		// Stopping clears isAnimating so evBtnEvent's guard does not reject the new move. An
		// unknown key starts no tween, and evAnimEnd is not raised for that step.
		StopAnimation();
		_lastAnim				= null;
		for (int ii=0; ii<_titles.Length; ii++) {
			if (ev.Equals(_titles[ii])) {
				evBtnEvent(ii);
				return;
			}
		}
		Debug.Log("ANIMATION NONE");
	}

	/// <summary>
	/// Btns the click.
	/// </summary>
	/// <param name="i">The index.</param>
	void evBtnEvent(int i)
	{
		if (isAnimating) return;
		// Outside a story, with two or more characters, a new random index is drawn until it
		// differs from the current one.
		if (2 <= objChars.Length) {
			if (!isStory) {
				int lastTalkIdx	= _talkIdx;
				int nextTalkIdx	= _talkIdx; 
				do {
					lastTalkIdx	= nextTalkIdx;
					nextTalkIdx	= _talkIdx = Random.Range(0, objChars.Length);

				} while (lastTalkIdx == nextTalkIdx);
			}

			// Random.Range with integers leaves out its upper bound, so this is 0 or 1 and picks a
			// +25 or -25 degree start for TALK.
			_talkIn				= Random.Range(0, 2);
		}

		string key				= _titles [i];
		_lastAnim				= key;
		float duration			= i < _durations.Length ? _durations[i] : 3f;
		float delay				= i < _delays.Length ? _delays[i] : 0.2f;

		Debug.Log("key = " + key);
		isAnimating		= true;
		// Only the two "return sentence" moves use the mover-over-pivot layout. Every other key
		// orbits from the pivot.
		switch (key) {
		case "ZOOMIN2":
		case "ZOOMOUT2":
			changeCamera(false);
			break;
		default:
			changeCamera(true);
			break;
		}
		// The update callback name is built from the key, so each _titles entry needs a matching
		// method, for example TALK1 needs evUpdateTALK1.
		iTweenManager.PlayWithHashTable(0f, 1f, duration, delay, "evUpdate" + key, "linear", this.gameObject, "evEnd", this.gameObject);
	}


	/// <summary>
	/// Stops the animation end invoke.
	/// </summary>
	void StopAnimation()
	{
		isAnimating		= false;
		iTweenManager.Stop();
	}

	/// <summary>
	/// Evs the end.
	/// iTween evEnd()
	/// </summary>
	void evEnd()
	{
		// The flag is cleared before the event fires, so a handler such as NextScenario sees
		// IsAnimating false and can start the next move.
		StopAnimation();
		//初期化
		if (evAnimEnd != null) {
			evAnimEnd(_lastAnim);
		}
	}
#endregion taics event

#region animation ite section
	#region all
#region ZOOM	
	/// <summary>
	/// Value v runs 0 to 1. y goes from 1.8 to 0 and z from -7 to 0; at v 0.5, y is 0.9 and z is
	/// -3.5.
	/// </summary>
	void evUpdateZOOMIN(float v)
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.y 					= 1.8f - 1.8f * v;
		v3.z 					= -(7f - 7f * v);
		objMove.transform.localPosition = v3;
		
	}

	/// <summary>
	/// Reverse of ZOOMIN: the mover goes back out to y 1.8 and z -7.
	/// </summary>
	void evUpdateZOOMOUT(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.y 					= 1.8f - 1.8f * (1f - v);
		v3.z 					= -(7f - 7f * (1f - v));
		objMove.transform.localPosition = v3;
	}
#endregion ZOOM	
#region FADE IN
	/// <summary>
	/// FADEIN1 and FADEIN2 bring y from -0.5 or +0.5 to 0. FADEIN3 and FADEIN4 do the same on x.
	/// </summary>
	void evUpdateFADEIN1(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.y 					= -0.5f + 0.5f * v;
		objMove.transform.localPosition = v3;
	}
	void evUpdateFADEIN2(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.y 					= 0.5f + -0.5f * v;
		objMove.transform.localPosition = v3;
	}
	void evUpdateFADEIN3(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.x 					= -0.5f + 0.5f * v;
		objMove.transform.localPosition = v3;
	}
	
	void evUpdateFADEIN4(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.x 					= 0.5f + -0.5f * v;
		objMove.transform.localPosition = v3;
	}
#endregion FADE IN
#region FADE OUT
	/// <summary>
	/// Reverse of the matching FADEIN, ending at the 0.5 offset.
	/// </summary>
	void evUpdateFADEOUT1(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.y 					= -0.5f + 0.5f * (1F - v);
		objMove.transform.localPosition = v3;
	}
	void evUpdateFADEOUT2(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.y 					= 0.5f + -0.5f * (1F - v);
		objMove.transform.localPosition = v3;
	}
	void evUpdateFADEOUT3(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.x 					= -0.5f + 0.5f * (1F - v);
		objMove.transform.localPosition = v3;
	}
	void evUpdateFADEOUT4(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.x 					= 0.5f + -0.5f * (1F - v);
		objMove.transform.localPosition = v3;
	}
#endregion	FADE OUT
#region TALK
	void evUpdateTALK1(float v) 
	{
		float angleY			= _talkIdx * 45F;
		// Yaw eases from 25 degrees off toward the character. With _talkIdx 2 and _talkIn 0, it
		// starts at 115 and ends at 90.
		float rotationTalk		= (_talkIn == 0 ? 25F : -25F) * (1F - v);
		
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.y 					= angleY + rotationTalk;
		objPivot.transform.eulerAngles = v3;
	}
	void evUpdateTALK2(float v) 
	{
		float angleY			= _talkIdx * 45F;
		float rotationTalk		= (_talkIn == 0 ? 25F : -25F) * (1F - v);

		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.y 					= angleY + rotationTalk;
		objPivot.transform.eulerAngles = v3;
	}

	#endregion TALK
#region TURN
	/// <summary>
	/// Pushes the mover 1 unit forward while the 8 degree roll falls to 0; TURNOUT does the
	/// reverse.
	/// </summary>
	void evUpdateTURNIN(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.z 					= 1f * v;
		objMove.transform.localPosition = v3;

		Vector3 v3Rot			= objPivot.transform.rotation.eulerAngles;
		v3Rot.z 				= 8f * (1f - v);
		objPivot.transform.eulerAngles = v3Rot;
	}
	void evUpdateTURNOUT(float v) 
	{
		Vector3 v3				= objMove.transform.localPosition;
		v3.z 					= 1f * (1F - v);
		objMove.transform.localPosition = v3;

		Vector3 v3Rot			= objPivot.transform.rotation.eulerAngles;
		v3Rot.z 				= 8f * v;
		objPivot.transform.eulerAngles = v3Rot;
	}
	#endregion TURN
#region ROTATE
	/// <summary>
	/// One full yaw turn. The start value overwrites the earlier yaw, so a character facing from
	/// TALK is not kept.
	/// </summary>
	void evUpdateROTATELEFT(float v) 
	{
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.y 					= -360F * v;
		objPivot.transform.eulerAngles = v3;
	}
	void evUpdateROTATERIGHT(float v) 
	{
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.y 					= 360F * v;
		objPivot.transform.eulerAngles = v3;
	}
#endregion ROTATE
#region TRACK
	/// <summary>
	/// Two full turns. The zoom finishes after two thirds of the tween (e reaches 1 at v of about
	/// 0.667), and after that the mover keeps its last set position.
	/// </summary>
	void evUpdateTRACKIN(float v) 
	{
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.y 					= 720F * v;
		objPivot.transform.eulerAngles = v3;
		
		float e					= v * 1.5f;
		if (e < 1f) {
			Vector3 v3b			= objMove.transform.localPosition;
			v3b.y 				= 1.8f - 1.8f * e;
			v3b.z 				= -(7f - 7f * e);
			objMove.transform.localPosition = v3b;
		}	
	}
	void evUpdateTRACKOUT(float v) 
	{
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.y 					= -720F * v;
		objPivot.transform.eulerAngles = v3;
		
		float e					= v * 1.5f;
		if (e < 1f) {
			Vector3 v3b			= objMove.transform.localPosition;
			v3b.y 				= 1.8f - 1.8f * (1f - e);
			v3b.z 				= -(7f - 7f * (1f - e));
			objMove.transform.localPosition = v3b;
		}
	}
	#endregion TRACK
	#region return sentence

	void evUpdateZOOMIN2(float v) 
	{
		//ビル回転//
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.x					= 90f;			// 初期値//
		// Pitch holds at 90 until v 0.2, then falls. f reaches its cap of 1 at v of about 0.756,
		// leaving pitch at -4, the same pitch InitCameraPivot uses.
		if(0.2f < v)
		{
			float f				= (v - 0.2f) * 1.8f;
			if(1f < f)f			= 1f;
			v3.x 				= 90f - 94f * f;
		}
		objPivot.transform.eulerAngles	= v3;

		//カメラ回転+カメラY移動//
		Vector3 v3cam			= objMove.transform.localPosition;
		// y = 8 - 10.4v, which reaches 0 at v of about 0.769 and is held there.
		v3cam.y 				= 8f - 8f * v * 1.3f;		//*振動を考えて1.3f//
		if(v3cam.y < 0f)v3cam.y	= 0f;
		v3cam.z 				= 0f;
		// z = 10(v - 0.8), so at v 1 the camera has moved 2 units forward. At v 0.796 the value is
		// slightly negative.
		if(0.795f < v)
		{
			float f				= (v - 0.8f) * 5f;
			v3cam.z 			= 2f * f;
		}
		objMove.transform.localPosition = v3cam;




	}


	/// <summary>
	/// Same curve as ZOOMIN2 played backward, because v is flipped to 1 - v first.
	/// </summary>
	void evUpdateZOOMOUT2(float v) 
	{
		//iTween再生の向きを逆方向にしてやっているのでここだけ//
		//逆向き再生に切り替えるのと
		//タグをつけ替える時の初期化等の初期化処理の区分を綺麗にするためにコードを複雑化しないため//
		v					= 1f - v;
		//ビル回転//
		Vector3 v3				= objPivot.transform.rotation.eulerAngles;
		v3.x					= 90f;			// 初期値//
		if(0.2f < v)
		{
			float f				= (v - 0.2f) * 1.8f;
			if(1f < f)f			= 1f;
			v3.x 				= 90f - 94f * f;
		}
		objPivot.transform.eulerAngles	= v3;
		
		//カメラ回転+カメラY移動//
		Vector3 v3cam			= objMove.transform.localPosition;
		v3cam.y 				= 8f - 8f * v * 1.3f;		//*振動を考えて1.3f//
		if(v3cam.y < 0f)v3cam.y	= 0f;
		v3cam.z 				= 0f;
		if(0.795f < v)
		{
			float f				= (v - 0.8f) * 5f;
			v3cam.z 			= 2f * f;
		}
		objMove.transform.localPosition = v3cam;

	}
	#endregion return sentence
	#endregion all
#endregion animation ite section
#endregion private function












}
