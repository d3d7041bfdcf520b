using UnityEngine;
using System.Collections.Generic;

public class csSendFB : MonoBehaviour {

	private const string FACEBOOK_APPLICATION_ID = "YOUR_FACEBOOK_APP_ID";
	private string _requestResult  = string.Empty;

	void OnDestroy()
	{
	}

	public void OnLogin()
	{
	}

	public void OnLogout()
	{
	}

	/// <summary>
	/// Public entry point: passes the share URL, text and icon URL to StartDialog as its link,
	/// description and picture fields.
	/// </summary>
	public void SendFaceBook( string url, string description, string iconUrl ) {
		StartDialog ( url, description, iconUrl );
	}

	void Start()
	{
	}

	private void Save()
	{
	}

	private void Load()
	{
	}

	/// <summary>
	/// User defined facebook result deletage.
	/// </summary>
	/// <param name="result">Result.</param>
	public void FacebookDelegate(string result)
	{
		_requestResult = result;
		Debug.Log(result);
	}

	/// <summary>
	/// Start authorize.
	/// </summary>
	void StartAuthorize()
	{
		string[] _permissions = new string[] {"publish_stream", "read_stream", "offline_access"};
	}

	/// <summary>
	/// Start request me.
	/// </summary>
	void StartRequestMe()
	{
	}

	/// <summary>
	/// Start request feed.
	/// </summary>
	void StartRequestFeed()
	{
		Dictionary<string, string> query = new Dictionary<string, string>();
		query.Add("message", "test message.");
	}

	/// <summary>
	/// Start dialog.
	/// </summary>
	void StartDialog(string url, string text, string icon) {
		
		// Each key is added once: Dictionary.Add throws ArgumentException on a duplicate key, so
		// adding one of these keys a second time would fail.
		Dictionary<string, string> query = new Dictionary<string, string>();
		query.Add("link", url);
		query.Add("description", text );
		query.Add("picture", icon);
		
		Debug.Log("StartDialog222");
	}
}
