using UnityEngine;

public class csSendLine : MonoBehaviour {

	public static void SendLine( string bodyStr, string storeUrlStr,string appVer,string appId ){
		
		string lineUrl = createLineUrl( bodyStr, storeUrlStr,appVer,appId );
		Application.OpenURL (lineUrl);
	}

	private static string createLineUrl( string message,string url,string appVer,string appId ){
		string feed = "\n";
		// Message, URL and the newline are each escaped, so LINE gets the text and the link on
		// separate lines.
		message = WWW.EscapeURL( message );
		url = WWW.EscapeURL( url );
		feed = WWW.EscapeURL( feed );
	return "http://line.naver.jp/R/msg/text/?"+message+feed+url;
	}

}
