/*
 * Builds mailto, Twitter, LINE and store URLs, choosing the encoding or target by the device key
 * from C.getDevice(), which is compared with I, A and P.
 */
using UnityEngine;
using System;
using System.Text;

public class csSchemeCreater : MonoBehaviour
{
	private const string KEY_IOS = "I";
	private const string KEY_ANDROID = "A";
	private const string KEY_PC = "P";


	/// <summary>
	/// Round-trips the string through UTF-8 bytes and back.
	/// </summary>
	private static string stringEncodeUTF8(string str){

		UTF8Encoding utf8 = new UTF8Encoding ();
		byte[] buf = utf8.GetBytes(str);
		return utf8.GetString(buf);
	}

	/// <summary>
	/// メール を送信
	/// </summary>
	/// <returns>The mail URL.</returns>
	/// <param name="title">Title.</param>
	/// <param name="body">Body.</param>
	public static string createMailUrl(string title,string body)
	{

		string key = C.getDevice();
		string strURL = string.Empty;
		// The iOS and PC keys split on spaces, escape each word and join with %20, which also
		// leaves a trailing %20; e.g. "a b" becomes "a%20b%20".
		if( key.Equals(KEY_IOS) || key.Equals(KEY_PC) ){
			// -- iphone
			string[] strBody = body.Split(new char[]{' '});
			
			body = string.Empty;
			foreach( string str in strBody ){
				body += WWW.EscapeURL (str);
				body += "%20";
			}
			
			string[] strTitle = title.Split(new char[]{' '});
			title = string.Empty;
			foreach( string str in strTitle ){
				title += WWW.EscapeURL (str);
				title += "%20";
			}

			strURL += "mailto:?subject="+ title +"&body="+ body;

		// -- android
		}else if( key.Equals(KEY_ANDROID) ){
			// Android splits the body on '|' and appends an escaped CRLF after each part, so '|'
			// marks a line break.
			string[] strBody = body.Split(new char[]{'|'});
			
			body = string.Empty;
			foreach( string str in strBody ){
				body += WWW.EscapeURL (str);
				body += WWW.EscapeURL ("\r\n");
			}

			strURL += "mailto:?subject="+ WWW.EscapeURL( title ) +"&body="+ body;
		}

		// Any other key leaves strURL empty.
		return strURL;
	}

	/// <summary>
	/// ツイッター
	/// </summary>
	/// <returns>The twitter URL.</returns>
	/// <param name="message">Message.</param>
	public static string createTwitterUrl(string message)
	{
		string key = C.getDevice();
		// Both iOS and Android escape the message; any other key appends it unescaped.
		if( key.Equals(KEY_IOS) ){
			message = WWW.EscapeURL (message);
		}else if( key.Equals(KEY_ANDROID) ){
			message = WWW.EscapeURL (message);
		}

		return "https://twitter.com/intent/tweet?text=" + message;
	}

	/// <summary>
	/// ライン
	/// </summary>
	/// <returns>The line URL.</returns>
	/// <param name="message">Message.</param>
	public static string createLineUrl(string message)
	{
		string key = C.getDevice();
		if( key.Equals(KEY_IOS) ){
			message = WWW.EscapeURL (message);
		}else if( key.Equals(KEY_ANDROID) ){
			message = WWW.EscapeURL (message);
		}

		return "http://line.naver.jp/R/msg/text/?" + message;
	}

	/// <summary>
	/// しのびの里 　開く
	/// </summary>
	/// <returns>The store URL.</returns>
	public static string createShinobiUrl()
	{
		string strURL = string.Empty;
		string key = C.getDevice();
		// Any key other than A gets the iOS store link.
		if( key.Equals(KEY_IOS) ){
			strURL = "https://apps.example/ios/app/id000000000";
		}else if( key.Equals(KEY_ANDROID) ){
			strURL = "https://apps.example/android/details?id=com.example.game";
		}else{
			strURL = "https://apps.example/ios/app/id000000000";
		}
		
		return strURL;
	}
	
}
