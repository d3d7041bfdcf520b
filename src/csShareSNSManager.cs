/*
 * Creates a throwaway GameObject that sends one share request to Twitter, Facebook or LINE through
 * Extras and reports the outcome through a callback. createManager sets the callback; a send
 * method records the pending service and registers this object's name and two method names as the
 * listener. The native side then calls responseSuccess or responseFail with the service name,
 * after which the object destroys itself.
 */
using UnityEngine;

public class csShareSNSManager : MonoBehaviour
{
	public	enum	SNSType
	{
		None= 0,
		Twitter,
		Line,
		Facebook,
	}

	/// <summary>
	/// Pending service; a response is forwarded only when its name matches this, and it is reset to
	/// None before destruction.
	/// </summary>
	private	SNSType						_type;

	public	delegate	void			ShareResult(bool isSuccess);
	private	ShareResult					_evResult;

	public static csShareSNSManager createManager(ShareResult ev)
	{
		GameObject obj = new GameObject("SNSMGR");

		csShareSNSManager mgr = obj.AddComponent<csShareSNSManager>();
		mgr._evResult = ev;
		return mgr;
	}

	// Use this for initialization
	void Awake ()
	{
		GameObject.DontDestroyOnLoad(gameObject);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
		
		}
		else
		{
			// On Android a LINE share returns no result, so resuming from pause is treated as
			// success.
			if(_type == SNSType.Line && Application.platform == RuntimePlatform.Android)
			{
				// ここにくるとき、Lineからリザルトが帰ってこないので、勝手に成功とする
				_evResult(true);

				GameObject.DestroyObject(gameObject);
			}
		}

	}
	public	void	sendTwitter(string text)
	{
		_type = SNSType.Twitter;

		// The listener is found by gameObject.name, which is "SNSMGR" when the object is built by
		// createManager.
		Extras.ShareListener(gameObject.name, "responseSuccess", "responseFail");
		Extras.ShareTwitter(text);
	}

	public	void	sendFacebook(string text, string url)
	{
		_type = SNSType.Facebook;

		Extras.ShareListener(gameObject.name, "responseSuccess", "responseFail");
		Extras.ShareFacebook(text, url);
	}

	public	void	sendLine(string text)
	{
		_type = SNSType.Line;

		Extras.ShareListener(gameObject.name, "responseSuccess", "responseFail");
		Extras.ShareLine(text);
	}

	//NOTICE:Androidは SendMessageするのにMainThreadで行うべし。なのでクラス分離
	public	void	responseSuccess(string str)
	{
		switch(str)
		{
		case "Line":
			if(_type == SNSType.Line)
			{
				_evResult(true);
			}
			break;
		case "Twitter":
			if(_type == SNSType.Twitter)
			{
				_evResult(true);
			}
			break;
		case "Facebook":
			if(_type == SNSType.Facebook)
			{
				_evResult(true);
			}
			break;
		}

		_type = SNSType.None;
		GameObject.DestroyObject(gameObject);
	}

	public	void	responseFail(string str)
	{
		switch(str)
		{
		case "Line":
			if(_type == SNSType.Line)
			{
				// On iPhone a LINE failure shows a popup, and the callback is not invoked.
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// エラーメッセージを出す
					csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("CM000119"));
				}
				else
				{
					_evResult(false);
				}
			}
			break;
		case "Twitter":
			if(_type == SNSType.Twitter)
			{
				_evResult(false);
			}
			break;
		case "Facebook":
			if(_type == SNSType.Facebook)
			{
				_evResult(false);
			}
			break;
		}

		_type = SNSType.None;
		GameObject.DestroyObject(gameObject);
	}
}
