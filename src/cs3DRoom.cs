/*
 * Runs a scripted talk scene in a 3D room. The on-screen TALK button turns on story mode here and
 * in the camera controller, which also turns off free camera dragging. NextScenario takes one
 * "id:text:move" entry at a time from the scenario controller. It shows the speaker name and the
 * typed text, then starts the named camera move aimed at that character. When a camera animation
 * ends while the text frame is hidden, the next entry plays on its own. A null entry ends the
 * story and resets the scenario page.
 */
using UnityEngine;

/// <summary>
/// C s3 D room.
/// </summary>
public class cs3DRoom : MonoBehaviour {
	#region Serialize variable
	[SerializeField] GameObject _objBtn;
	[SerializeField] GameObject _objLabelFrame;
	[SerializeField] TypeEffect _typeEffect;
	[SerializeField] UILabel _labelName;
	[SerializeField] cs3DRoomCameraController _cameraController;
	[SerializeField] cs3DRoomScenarioController _scenarioController;
	#endregion

	#region private variable
	bool _isStory 										= false;
	#endregion

	#region private function

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() 
	{
		_cameraController.evAnimEnd		+= evAnimEnd;
	}

	/// <summary>
	/// Evs the anim end.
	/// </summary>
	/// <param name="key">Key.</param>
	void evAnimEnd(string key)
	{
		// A hidden frame means this entry had no text, so there is nothing to read and the scene
		// moves on without waiting for a press.
		if (!_objLabelFrame.activeSelf) {
			NextScenario();
		}
	}

	/// <summary>
	/// カメラアニメによるラベル表示まちするためにstart関数呼び　する
	/// </summary>
	public void StartScenario()
	{
		_isStory							= true;
		_cameraController.isStory			= true;

		NextScenario();
		_objBtn.SetActive(true);
	}



	/// <summary>
	/// Nexts the scenario.
	/// </summary>
	public void NextScenario()
	{	 

		Debug.Log("NextScenario");
		if (!_isStory) return;

		// While a camera move is still running, calls are ignored, so a press cannot skip an
		// animation.
		if (_cameraController.IsAnimating) return;

		if (!_objLabelFrame.activeSelf && _cameraController.IsAnimating) return;

		// If typing is still in progress, the press only stops the type effect and returns. The
		// next press then advances.
		if (!_typeEffect.boolDon && _typeEffect.mText != null) {	//テキストがない可能性もあるしボタンを押しても反応ないと硬直してるように見えるのも避けたい//
			_typeEffect.Stop();
			return;
		}	

		string scenario						= _scenarioController.getScenario();
		if (scenario != null) {
			// The entry needs at least three colon-separated fields. For example, "2:Hello:TALK1"
			// gives id 2, text "Hello" and move "TALK1".
			string[] aryScenario			= scenario.Split(':');

			string id						= aryScenario[0];
			string name						= cs3DRoomScenarioController.getName(csAssistFunc.ToInt(id));
			
			string text						= aryScenario[1];
			string move						= aryScenario[2];


			// Empty text hides the frame, so evAnimEnd moves on automatically once the camera move
			// ends.
			if (string.IsNullOrEmpty(text)) {
				_objLabelFrame.SetActive(false);
			} else {
				_objLabelFrame.SetActive(true);

				_labelName.text					= name;
				_typeEffect.SetText(text, 0);
			}


			// The same id is used as the character index that the camera turns toward.
			_cameraController.CameraAnimation(move,csAssistFunc.ToInt(id));

		} else {
			// Running out of entries leaves story mode, which brings back dragging and both
			// on-screen button sets.
			_isStory							= false;
			_cameraController.isStory			= false;

			_scenarioController.ResetPage();
		}
	}

	#endregion

	void OnGUI()
	{
		if(_isStory)return;
		float screenWidth			= Screen.width;
		float screenHeight			= Screen.height;
		
		float btnWidth				= 120f;
		float btnHeight				= 60f;
		

		// Placed two button widths from the right edge, so it sits to the left of the camera
		// controller's INIT POS button in the corner.
		if (GUI.Button(new Rect(screenWidth-btnWidth-btnWidth,screenHeight-btnHeight , btnWidth,btnHeight) , "TALK")) {
			///カメラ動いてしまう//
			StartScenario();
		}
	}


	
}
