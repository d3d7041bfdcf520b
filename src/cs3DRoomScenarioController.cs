/*
 * Holds a fixed scripted sequence and hands it out one step at a time. Start fills three parallel
 * lists, where index k holds a speaker id string, a line of text and a
 * cs3DRoomCameraController.CameraEvent value as text. getScenario joins the entries at the current
 * page with colons and then advances the page, and ResetPage goes back to the first step. The
 * lists are filled only in Start, so a getScenario call made before Start returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class cs3DRoomScenarioController : MonoBehaviour {

	private int _page = 0;
	private List<string> _char = new List<string>();
	private List<string> _scenario = new List<string>();
	private List<string> _animation = new List<string>();



	void Start() {
		InitScenario ();
	}

	/// <summary>
	/// Builds 29 steps. All three lists must stay the same length, because getScenario checks _page
	/// against _char.Count alone before indexing the other two.
	/// </summary>
	private void InitScenario() {

		_page = 0;

        // This first step has empty text, so its string is "0::" followed by the TRACKIN text, a
        // step that only moves the camera.
        _char.Add ("0");
        _scenario.Add (string.Empty);
        _animation.Add (cs3DRoomCameraController.CameraEvent.TRACKIN.ToString ());

		_char.Add("0");
		_scenario.Add("今日の夜ごはんは？");
		_animation.Add(cs3DRoomCameraController.CameraEvent.NONE.ToString());

		_char.Add("4");
		_scenario.Add("本格、グリーンカレーだ");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("4");
		_scenario.Add("グリーンカレーというより、緑色のカレーってだけだ。");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEIN3.ToString());

		_char.Add("6");
		_scenario.Add("大丈夫なのかそれは");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("4");
		_scenario.Add("でもとても美味しいさ。問題ない。");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("4");
		_scenario.Add("材料は、、、ほうれん草、チンゲサイ、クレソン、ししとう、ライム、タマネギ、サラダ油、オールスパイス、鶏肉、レッドペッパー、ターメリック、クミン、ヨーグルト、豆乳、コンソメブロック、塩、小麦粉、お湯、を用意してくれ");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEIN1.ToString());

		_char.Add("0");
		_scenario.Add("材料いっぱ〜い！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK1.ToString());

		_char.Add("4");
		_scenario.Add("本格だからな");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("5");
		_scenario.Add("ここからは私がかわりますね");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("5");
		_scenario.Add("まずは、グリーンペーストを作りますよ。さっきの材料たちを準備してくださいね");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEIN4.ToString());

		_char.Add("5");
		_scenario.Add("では、まずはじめにチンゲンサイとほうれん草を固めに下茹でしますよ");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEOUT4.ToString());

		_char.Add("5");
		_scenario.Add("それらを次にフードプロセッサーにかけて、ペースト状にしてくださいね");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEIN4.ToString());

		_char.Add("5");
		_scenario.Add("クレソン、ししとう、ライムも同じようにペースト上にしましょう");
		_animation.Add(cs3DRoomCameraController.CameraEvent.NONE.ToString());

		_char.Add("5");
		_scenario.Add("そしてタマネギを・・・");
		_animation.Add(cs3DRoomCameraController.CameraEvent.NONE.ToString());

		// From here speaker "7" takes over. Speaker ids used in this script are 0, 1 and 3 to 7,
		// never 2.
		_char.Add("7");
		_scenario.Add("まった！ここからは俺が！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK1.ToString());

		_char.Add("7");
		_scenario.Add("タマネギをみじん切りにし、ナベにサラダ油をひいて中火で10分くらい炒めるぞ！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.NONE.ToString());

		_char.Add("7");
		_scenario.Add("タマネギがしなしなになってきたら、オールスパイスを10振りくらいまぜろ！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.NONE.ToString());

		_char.Add("7");
		_scenario.Add("タマネギを炒めている間に別のフライパンで塩こしょうをふった鶏肉を全面色が変わるまで炒めるぞ！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEIN3.ToString());

		_char.Add("1");
		_scenario.Add("そしたら鍋に鶏肉をいれるのよね");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("1");
		_scenario.Add("鍋に鶏肉をいれて弱火に。そしたらレッドペッパー、ターメリック、クミンを1つずつ入れてまぜてね♪");
		_animation.Add(cs3DRoomCameraController.CameraEvent.NONE.ToString());

		_char.Add("1");
		_scenario.Add("そしたら、そこにヨーグルトと豆乳をいれ、コンソメブロック５個と塩を小さじ２入れるわ");
		_animation.Add(cs3DRoomCameraController.CameraEvent.FADEIN1.ToString());

		_char.Add("6");
		_scenario.Add("グリーンペーストを鍋にイレテ、フタをシテ中火で５分間煮込ンデクダサイ。");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK1.ToString());

		_char.Add("6");
		_scenario.Add("フタをアケテ、小麦粉をお湯に溶いてイレテ、トロミがツクマデソノママ煮続ケテクダサイ。トロミがツイタラ完成デス");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TURNIN.ToString());

		_char.Add("3");
		_scenario.Add("これで完成だな！！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK1.ToString());

		_char.Add("0");
		_scenario.Add("ヤッター！！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.TALK2.ToString());

		_char.Add("0");
		_scenario.Add("いただきま〜す！！");
		_animation.Add(cs3DRoomCameraController.CameraEvent.ZOOMIN.ToString());

		// The last two steps also have empty text and carry only the ROTATELEFT and ZOOMOUT camera
		// events.
		_char.Add("0");
		_scenario.Add(string.Empty);
		_animation.Add(cs3DRoomCameraController.CameraEvent.ROTATELEFT.ToString());

		_char.Add("0");
		_scenario.Add(string.Empty);
		_animation.Add(cs3DRoomCameraController.CameraEvent.ZOOMOUT.ToString());
	}

	/// <summary>
	/// Maps 0 to 7 to fixed strings and returns an empty string for any other value. It is static
	/// and reads none of the lists.
	/// </summary>
	public static string getName(int i) {
		string ret_str = string.Empty;

		switch (i) {
		case 0 : 
			ret_str = "iti";
			break;

		case 1 : 
			ret_str = "ni";
			break;

		case 2 : 
			ret_str = "san";
			break;

		case 3 : 
			ret_str = "yon";
			break;

		case 4 : 
			ret_str = "gon";
			break;

		case 5 : 
			ret_str = "roku";
			break;

		case 6 : 
			ret_str = "nana";
			break;

		case 7 : 
			ret_str = "hachi";
			break;
		}

		return ret_str;
	}

	/// <summary>
	/// Only rewinds the page; the lists are kept, so the same 29 steps replay.
	/// </summary>
	public void ResetPage() {
		_page = 0;
	}

	public string getScenario() {
		string ret_str = string.Empty;

		// After 29 calls _page reaches 29 and each further call returns null until ResetPage is
		// called.
		if (_page < _char.Count) {
			ret_str = _char [_page] + ":" + _scenario [_page] + ":" + _animation[_page];
			_page = _page + 1;
		} else {
			ret_str = null;
		}

		return ret_str;
	}

	
}
