using UnityEngine;

/// <summary>
/// 스토리 메뉴의 기반이 되는 메뉴 팝업.
/// </summary>
public class csStoryMenuBase : csPopupComponentBase
{
	/// <summary>
	/// 스토리 메뉴의 오픈여부
	/// </summary>
	protected bool _isOpen = false;

	/// <summary>
	/// 스토리의 포인터를 전달받는 변수
	/// </summary>
	public csStory _story;

	/// <summary>
	/// 스토리 오픈여부
	/// </summary>
	public virtual bool IsOpen { get { return _isOpen; } }
	
	/// <summary>
	/// 스토리 히스토리 창 보여주라는 이벤트
	/// </summary>
	public delegate void OptionBtnHistory ();
	public event OptionBtnHistory evOptionHistory = null;
	
	/// <summary>
	/// 돌아가라는 이벤트
	/// </summary>
	public delegate void OptionBtnAbort ();
	public event OptionBtnAbort evOptionAbort = null;
	
	/// <summary>
	/// 볼륨 조절 이벤트
	/// </summary>
	public delegate void OptionSliderValueChanged ();
	public event OptionSliderValueChanged evOptionSliderValueChanged = null;
	
	/// <summary>
	/// 토글값 변경 이벤트
	/// </summary>
	public delegate void OptionToggleValueChanged ();
	public event OptionToggleValueChanged evOptionToggleValueChanged = null;
	
	/// <summary>
	/// 토글값 변경 이벤트
	/// </summary>
	public delegate void OptionToggleValueChangedWithOption (ToggleOption option);
	public event OptionToggleValueChangedWithOption evOptionToggleValueChangedWithOption = null;

	/// <summary>
	/// 토글값이 어떤거인지 알려줌
	/// </summary>
	public enum ToggleOption
	{
		/// <summary>
		/// Subscribers receive these values through evOptionToggleValueChangedWithOption to tell
		/// which toggle changed.
		/// </summary>
		IsVibe,
		IsPush,
		IsTicket,
		IsPlay,
		IsSkip
	}

	/// <summary>
	/// 슬라이더값이 어떤거인지 알려줌
	/// </summary>
	public enum SliderOption
	{
		IsVolumeBgm,
		IsVolumeSe
	}

	/// <summary>
	/// 히스토리 이벤트 호출
	/// </summary>
	protected void sendEventBtnHistory ()
	{
		if (null != evOptionHistory)
		{
			evOptionHistory();
		}
	}

	/// <summary>
	/// 닫기 이벤트 호출
	/// </summary>
	protected void sendEventBtnAbort ()
	{
		if (null != evOptionAbort)
		{
			evOptionAbort();
		}
	}

	/// <summary>
	/// 볼륨 값 바꼈다는 이벤트 호출
	/// </summary>
	protected void sendEventSliderValueChanged ()
	{
		if (null != evOptionSliderValueChanged)
		{
			evOptionSliderValueChanged();
		}
	}
	
	/// <summary>
	/// 토글값 바꼈다는 이벤트 호출
	/// </summary>
	protected void sendEventToggleValueChanged ()
	{
		if (null != evOptionToggleValueChanged)
		{
			evOptionToggleValueChanged();
		}
	}

	/// <summary>
	/// 토글값 바꼈다는 이벤트 호출
	/// </summary>
	protected void sendEventToggleValueChangedWithOption (ToggleOption option)
	{
		if (null != evOptionToggleValueChangedWithOption)
		{
			evOptionToggleValueChangedWithOption(option);
		}
	}

	/// <summary>
	/// 푸시 설정 상태 전송
	/// </summary>
	protected void sendSetPushStatus (bool isStatus)
	{
		// Parameters are sent as flat name/value pairs; the status is sent as "1" for on and "0"
		// for off.
		string[] invokeStrings = {
			"status", (isStatus == true) ? "1" : "0",
			"user_id", GM.GameInfo.UserInfo.UserID };
		GM.NetMgr.SendPacket(invokeStrings, csNetManager.Url_Type.PushSetStatus, gameObject, receiveData);
	}

	/// <summary>
	/// 푸시 설정 수신내용
	/// </summary>
	/// <param name="type">EVENT_LISTING</param>
	/// <param name="jsonStr">JSONObject</param>
	/// <returns></returns>
	private bool receiveData (csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty reply returns false and leaves the local push flag unchanged.
		if (null == jsonStr ||
			jsonStr.Equals(string.Empty) == true)
		{
			return false;
		}
		JSONObject jso = new JSONObject(jsonStr);
		// The local push flag is taken from the server's reply, not from the value that was sent.
		if (jsoUtil.jsoResultCheck(jso) == true)
		{
			switch (type)
			{
			case csNetManager.Url_Type.PushSetStatus:
			{
				// Only the string "1" counts as on; any other value sets push off.
				bool isPush = (jsoUtil.jsoStringRead(jso, "res_data", "push_status").Equals("1") == true) ? true : false;
				GM.GameInfo.Push = isPush;				
				break;
			}
			}
		}
		return true;
	}
}
