/*
 * A full-screen inquiry form built on csFullSCComponentBase. The user picks a category from a
 * popup and enters an email and content. OnSend checks the email with a regex and requires
 * content, sends both through the game manager's network manager, and on a successful result shows
 * a popup whose buttons close the form. Two newlines typed in a row in the content field deselect
 * it.
 */
using System;
using UnityEngine;

public class csWebInquiry : csFullSCComponentBase {
	[SerializeField] private UIScrollView _scrollMain = null;
	[SerializeField] private UIScrollView _scrollContent = null;
	[SerializeField] private UILabel _labelAppName = null;
	[SerializeField] private UILabel _labelCategory = null;
	[SerializeField] private UILabel _labelEmail = null;
	[SerializeField] private UILabel _labelContent = null;
	[SerializeField] private GameObject _objCategoryPop = null;
	[SerializeField] private UIInput _inputContent = null;
	[SerializeField] private UIScrollView _scview = null;

	private enum Category {error, riposteMobile, opinion, etc};
	/// <summary>
	/// Starts as error, the enum's first value. Its name, such as "riposteMobile", is sent as the
	/// category.
	/// </summary>
	private Category _category;
	private int _enterCnt = 0;
	private string _prevText = null;

	/// <summary>
	/// Sets the depths one above the foreground in turn: for a foreground of 10, the root panel
	/// gets 11, the first child UIScrollView 12, _scview 13 if set, and the category popup 14, or
	/// 13 when _scview is null.
	/// </summary>
	public static csWebInquiry createInstanceFromPrefab () {
		csWebInquiry instance = csAssistFunc.LoadProjectPrefab<csWebInquiry>("Common", "WebInquiry");
		if (instance != null) {
			instance.transform.parent = C.MAINROOT().transform;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			int myDepth = csAssistFunc.getForegroundDepth() + 1;
			instance.GetComponent<UIPanel>().depth = myDepth;
			UIScrollView sc = instance.GetComponentInChildren<UIScrollView> ();
			sc.GetComponent<UIPanel>().depth = ++myDepth;
			if(instance.GetComponent<csWebInquiry>()._scview != null)
				instance.GetComponent<csWebInquiry>()._scview.GetComponent<UIPanel>().depth = ++myDepth;
			instance._objCategoryPop.GetComponent<UIPanel>().depth = ++myDepth;
		}
		return instance;
	}

	protected override void Awake () {
		base.Awake ();
		// The category popup stays hidden until OnCategory opens it.
		_objCategoryPop.SetActive (false);
	}

	protected override void Start () {
		base.Start ();
		_labelAppName.text = csGameManager.GetString ("CM000070");
		setCategoryLabel ();

	}

	private void OnDestroy () {
	}

	private bool isFirst = true;
	void Update() {
		// Both scroll views are reset once, on the first frame after Start.
		if (isFirst) {
			isFirst = false;
			_scrollMain.ResetPosition();
			_scrollContent.ResetPosition ();
		}
	}

	private void setCategoryLabel () {
		string str = string.Empty;
		switch (_category) {
		case Category.opinion:
			str = csGameManager.GetString("CM000073");
			break;
		case Category.etc:
			str = csGameManager.GetString("CM000074");
			break;
		case Category.riposteMobile:
			str = csGameManager.GetString("CM000072");
			break;
		case Category.error:
			str = csGameManager.GetString("CM000071");
			break;
		// Any value outside the enum falls back to error.
		default:
			str = csGameManager.GetString("CM000071");
			_category = Category.error;
			break;
		}
		_labelCategory.text = str;
	}

	//----------------------------------------------
	// 閉じるボタンが押された時
	//----------------------------------------------
	public void OnClose() {
		OnBack ();
	}

	//----------------------------------------------
	// カテゴリ選択ボタンが押された時
	//----------------------------------------------
	public void OnCategory() {
		_objCategoryPop.SetActive (true);
	}

	//----------------------------------------------
	// 送信ボタンが押された時
	//----------------------------------------------
	public void OnSend() {
		Debug.Log ("tttt");
		//入力チェック メール
		System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
		System.Text.RegularExpressions.Match result = reg.Match (_labelEmail.text);
		if (!result.Success) {
			//メール形式不正 ポップ表示
			csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000079"));
			return;
		} else if(string.IsNullOrEmpty(_labelContent.text)){
			//内容未入力 ポップ表示
			csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000082"));
			return;
		}
		Debug.Log ("tttt222222");
		sendInquiry(_labelEmail.text, _category.ToString(), _labelContent.text);
	}

	//----------------------------------------------
	// メールアドレス入力欄入力時
	//----------------------------------------------
	public void OnInputMail() {
		
	}

	//----------------------------------------------
	// お問い合わせ入力欄入力時
	//----------------------------------------------
	public void OnInputContent() {
		// The first call only records the baseline text and does no newline check.
		if(_prevText == null) {
			_prevText = _labelContent.text;
			_enterCnt = 0;
			return;
		}
		if (_prevText != null) {
			string strAdd = null;
			string strBefore = _prevText;
			char[] charBefore = strBefore.ToCharArray();

			string strAfter = _labelContent.text;
			char[] charAfter = strAfter.ToCharArray();
			_prevText = _labelContent.text;

			// The first index where the old and new text differ gives the character taken as
			// typed. "ab" becoming "a\nb" gives '\n'; with no difference, strAdd stays null and
			// the count resets.
			for (var i = 0; i < charAfter.Length; i++) {
				if (i < charBefore.Length) {
					if (!charBefore [i].Equals (charAfter [i])) {
						strAdd = charAfter [i].ToString ();
						break;
					}
				} else {
					strAdd = charAfter [i].ToString ();
					break;
				}
			}
			if ("\n".Equals (strAdd)) {
				_enterCnt++;
				// A second newline in a row resets the count and deselects the input.
				if(_enterCnt >= 2) {
					_enterCnt = 0;
					_inputContent.isSelected = false;
				}
			} else {
				_enterCnt = 0;
			}
		}
	}

	//----------------------------------------------
	// カテゴリ選択 エラー
	//----------------------------------------------
	public void OnCategoryError() {
		_category = Category.error;
		_objCategoryPop.SetActive (false);
		setCategoryLabel ();
	}

	//----------------------------------------------
	// カテゴリ選択 リポステ
	//----------------------------------------------
	public void OnCategoryRiposteMobile() {
		_category = Category.riposteMobile;
		_objCategoryPop.SetActive (false);
		setCategoryLabel ();
	}

	//----------------------------------------------
	// カテゴリ選択 ご意見・ご要望
	//----------------------------------------------
	public void OnCategoryOpinion() {
		_category = Category.opinion;
		_objCategoryPop.SetActive (false);
		setCategoryLabel ();
	}

	//----------------------------------------------
	// カテゴリ選択 その他
	//----------------------------------------------
	public void OnCategoryEtc() {
		_category = Category.etc;
		_objCategoryPop.SetActive (false);
		setCategoryLabel ();
	}

	//----------------------------------------------
	// 送信処理
	//----------------------------------------------
	private void sendInquiry(string email, string category, string content) {
		string[] paramater = {"email",email,"category",category,"content",content};
		// Parameters are alternating key and value pairs; receiveData handles the reply.
		GM.NetMgr.SendPacket (paramater, csNetManager.Url_Type.WebInquiry, this.gameObject, receiveData);
	}

	//----------------------------------------------
	// 送信応答
	//----------------------------------------------
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// An empty reply returns false. Any other reply returns true, whether or not the result
		// check passes.
		if (jsonStr == null || jsonStr.Equals (string.Empty)) {
			return false;
		}
		JSONObject jsonObj = new JSONObject (jsonStr);

        if( jsoUtil.jsoResultCheck(jsonObj))
        {
			switch (type) {
			case csNetManager.Url_Type.WebInquiry:
				GameObject popup = csPopup.showPopupL (ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000080")
					+ "\n" + csGameManager.GetString("CM000081"));
				csPopup pop = popup.GetComponent<csPopup> ();
				// Every button on the confirmation popup closes the form through OnClose, OnBack
				// and close.
				pop.evActionOk += (string key) => {
					OnClose();
				};
				pop.evActionYes += (string key) => {
					OnClose ();
				};
				pop.evActionBack += (string key) => {
					OnClose();
				};
				break;
			}
        }
        else
        {
            //errorがあった
        }
        return true;
    } 
}
