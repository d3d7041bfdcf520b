/*
 * Opens a kakaolink URL built from the message, URL, app ID and version, in which only the message
 * is escaped.
 */
using UnityEngine;

public class csSendKaKao : MonoBehaviour {

	public static void SendKakao( string bodyStr, string storeUrlStr,string appVer,string appId ) {
		
		// アプリへのディープリンク(カスタムURLスキーム)を作成
		
		string kakaoUrl = createKakaoUrl ( bodyStr, storeUrlStr,appVer,appId );
		
		Application.OpenURL (kakaoUrl);
	}

	private static string createKakaoUrl(string message, string url ,string appVer,string appId){
			
		message = stringEncodeUTF8 (message);
		
		return "kakaolink://sendurl?msg=" + message + "&url=" + url +"&appid=" + appId + "&appver=" + appVer;
	}
	
	private static string stringEncodeUTF8(string str){
		System.Text.UTF8Encoding utf8Enc = new System.Text.UTF8Encoding ();
		byte[] data = utf8Enc.GetBytes( str );
		// The message is UTF-8 encoded and decoded, then escaped with Uri.EscapeDataString, so
		// spaces and '&' are percent-encoded.
		return System.Uri.EscapeDataString( utf8Enc.GetString( data ) );
	}

}
